// Small replacement for the hex grid library (Gamelogic.Grids): the point types and the interfaces
// that src/Gamelogic names.
using System;

namespace Gamelogic.Grids
{
    public interface ICell { }
    public interface IGridPoint { }
    public interface IVectorPoint<TPoint> { }
    public interface ISplicedVectorPoint<TPoint, TBasePoint> { }
    public interface IVectorGrid<TCell, TPoint, TBasePoint> { }

    public interface IMap<TPoint> : IGridToWorldMap<TPoint> where TPoint : IGridPoint<TPoint>
    {
        TPoint this[UnityEngine.Vector2 point] { get; }
    }

    /// <summary>
    /// A flat-topped hex cell in axial coordinates: X runs along the columns and Y up a column,
    /// so the six neighbours differ by (1, 0), (0, 1), (-1, 1) and their negatives.
    /// </summary>
    public struct FlatHexPoint : IGridPoint<FlatHexPoint>
    {
        public static readonly FlatHexPoint[] Directions =
        {
            new FlatHexPoint(1, 0), new FlatHexPoint(0, 1), new FlatHexPoint(-1, 1),
            new FlatHexPoint(-1, 0), new FlatHexPoint(0, -1), new FlatHexPoint(1, -1)
        };

        public FlatHexPoint(int x, int y) { X = x; Y = y; }

        public int X { get; }
        public int Y { get; }

        public int DistanceFrom(FlatHexPoint other)
        {
            int dx = X - other.X, dy = Y - other.Y;
            return (Math.Abs(dx) + Math.Abs(dy) + Math.Abs(dx + dy)) / 2;
        }

        public static FlatHexPoint operator +(FlatHexPoint a, FlatHexPoint b) { return new FlatHexPoint(a.X + b.X, a.Y + b.Y); }
        public bool Equals(FlatHexPoint other) { return X == other.X && Y == other.Y; }
        public override bool Equals(object o) { return o is FlatHexPoint p && Equals(p); }
        public override int GetHashCode() { return X * 7919 + Y; }
        public override string ToString() { return "(" + X + ", " + Y + ")"; }
    }

    /// <summary>A pointy-topped hex cell in axial coordinates.</summary>
    public struct PointyHexPoint : IGridPoint<PointyHexPoint>
    {
        public PointyHexPoint(int x, int y) { X = x; Y = y; }

        public int X { get; }
        public int Y { get; }

        public int DistanceFrom(PointyHexPoint other)
        {
            int dx = X - other.X, dy = Y - other.Y;
            return (Math.Abs(dx) + Math.Abs(dy) + Math.Abs(dx + dy)) / 2;
        }

        public bool Equals(PointyHexPoint other) { return X == other.X && Y == other.Y; }
        public override bool Equals(object o) { return o is PointyHexPoint p && Equals(p); }
        public override int GetHashCode() { return X * 7919 + Y; }
    }
}
