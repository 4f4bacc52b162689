// Small replacement for the hex grid library (Gamelogic.Grids): a flat hex grid holding one cell
// per point, and its map between points and positions.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Gamelogic.Grids
{
    /// <summary>
    /// The points of a width x height rectangle on screen: columns 0 to width - 1, each with height
    /// cells, every odd column half a cell higher.
    /// </summary>
    public class FlatHexGrid<TCell> : IGrid<TCell, FlatHexPoint>
    {
        readonly List<FlatHexPoint> points;
        readonly Dictionary<FlatHexPoint, TCell> cells = new Dictionary<FlatHexPoint, TCell>();

        public FlatHexGrid(int width, int height)
        {
            points = new List<FlatHexPoint>();
            for (int x = 0; x < width; x++)
            {
                for (int row = 0; row < height; row++) points.Add(new FlatHexPoint(x, row - x / 2));
            }
        }

        FlatHexGrid(IEnumerable<FlatHexPoint> points) { this.points = points.ToList(); }

        public TCell this[FlatHexPoint point]
        {
            get { return cells.TryGetValue(point, out TCell cell) ? cell : default(TCell); }
            set { if (Contains(point)) cells[point] = value; }
        }

        object IGrid<FlatHexPoint>.this[FlatHexPoint point]
        {
            get { return this[point]; }
            set { this[point] = (TCell)value; }
        }

        public bool Contains(FlatHexPoint point) { return points.Contains(point); }

        public IEnumerable<FlatHexPoint> GetAllNeighbors(FlatHexPoint point)
        {
            return FlatHexPoint.Directions.Select(d => point + d).Where(Contains);
        }

        public IEnumerable<FlatHexPoint> GetNeighbors(FlatHexPoint point) { return GetAllNeighbors(point); }

        /// <summary>The points of the grid within rings - 1 steps of the centre, nearest first.</summary>
        public IEnumerable<FlatHexPoint> GetSpiralIterator(FlatHexPoint centre, int rings)
        {
            return points.Where(p => p.DistanceFrom(centre) < rings).OrderBy(p => p.DistanceFrom(centre));
        }

        public IGrid<TNewCell, FlatHexPoint> CloneStructure<TNewCell>() { return new FlatHexGrid<TNewCell>(points); }

        public IEnumerable<FlatHexPoint> GetLargeSet(int n)
        {
            return GetSpiralIterator(new FlatHexPoint(0, 0), n + 1);
        }

        public IEnumerable<FlatHexPoint> GetStoragePoints() { return points; }

        public IEnumerable<TCell> Values { get { return points.Select(p => this[p]); } }
        IEnumerable IGrid<FlatHexPoint>.Values { get { return Values; } }

        public IEnumerator<FlatHexPoint> GetEnumerator() { return points.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public static class GridExtensions
    {
        /// <summary>The neighbours of a point that lie inside the grid.</summary>
        public static IEnumerable<TPoint> GetNeighbors<TCell, TPoint>(this IGrid<TCell, TPoint> grid, TPoint point)
            where TPoint : IGridPoint<TPoint>
        {
            return grid.GetAllNeighbors(point);
        }
    }

    /// <summary>
    /// Places flat hex points cellSize apart in the plane of a root transform: x grows with X, y with
    /// Y and half of X.
    /// </summary>
    public class FlatHexMap : IMap3D<FlatHexPoint>, IMap<FlatHexPoint>
    {
        readonly Transform root;
        readonly float cellSize;

        public FlatHexMap(Transform root, float cellSize)
        {
            this.root = root;
            this.cellSize = cellSize;
        }

        Vector2 IGridToWorldMap<FlatHexPoint>.this[FlatHexPoint p]
        {
            get { return new Vector2(0.75f * cellSize * p.X, 0.866f * cellSize * (p.Y + p.X / 2f)); }
        }

        FlatHexPoint IMap<FlatHexPoint>.this[Vector2 v]
        {
            get
            {
                // Fractional axial coordinates, rounded to the nearest cell.
                float fx = v.x / (0.75f * cellSize);
                float fy = v.y / (0.866f * cellSize) - fx / 2;
                float fz = -fx - fy;
                int x = Mathf.RoundToInt(fx), y = Mathf.RoundToInt(fy), z = Mathf.RoundToInt(fz);
                float ex = Mathf.Abs(x - fx), ey = Mathf.Abs(y - fy), ez = Mathf.Abs(z - fz);
                if (ex > ey && ex > ez) x = -y - z;
                else if (ey > ez) y = -x - z;
                return new FlatHexPoint(x, y);
            }
        }

        public Vector3 this[FlatHexPoint point] { get { return root.TransformPoint(To2D()[point]); } }
        public FlatHexPoint this[Vector3 point] { get { return To2D()[(Vector2)root.InverseTransformPoint(point)]; } }
        public IMap<FlatHexPoint> To2D() { return this; }
    }
}
