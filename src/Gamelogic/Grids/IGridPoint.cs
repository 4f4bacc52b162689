/*
 * A grid point type that compares for equality and measures integer distance.
 */
using System;

namespace Gamelogic.Grids {
	public interface IGridPoint<TPoint> : IGridPoint, IEquatable<TPoint> 
		where TPoint : IGridPoint<TPoint>
	{
		int DistanceFrom(TPoint other);		
	}
}
