using System.Collections;
using System.Collections.Generic;

namespace Gamelogic.Grids {
	/**
	The simplest grid one can use. 
	
	The collection is the set of points that fall within the grid
	*/
	public interface IGridSpace<TPoint> : IEnumerable<TPoint> 
		where TPoint : IGridPoint<TPoint>
	{	
		/**
		Returns whether the given point falls inside the grid or not.
		*/
		bool Contains(TPoint point);
	}
}
