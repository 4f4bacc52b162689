using UnityEngine;

namespace Gamelogic.Grids {
	/**
	This interface allows you to get Unity vectors from points.
	@ingroup Maps
	*/

	public interface IGridToWorldMap<TPoint>
		where TPoint : IGridPoint<TPoint>
	{
		/// <summary>
		/// Gives the 2D world position of a grid point.
		/// </summary>
		Vector2 this[TPoint point]
		{
			get;
		}
	}
}
