/*
 * Grid builder whose MakeGrid logs an error when the point type is not PointyHexPoint, and still
 * returns the base builder's grid.
 */
using UnityEngine;
using Gamelogic.Grids;

public class TrapGridBuilder : CustomGridBuilder {
    public int startWidth;
    public int rows;

    public override IGrid<TCell, TPoint> MakeGrid<TCell, TPoint>() {
        if (typeof(TPoint) != typeof(PointyHexPoint)) {
            Debug.LogError("You can only use this GridBuilder with pointy hex grids", this);
        }

        return base.MakeGrid<TCell, TPoint>();
    }
}
