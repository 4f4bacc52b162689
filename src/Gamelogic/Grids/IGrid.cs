using System.Collections;
using System.Collections.Generic;

namespace Gamelogic.Grids {
	/**
	All grid-like data structures need a minimal set of functionality.
	@ingroup Interfaces
	
	A grid can be addressed by a point type, can be enumerated, and
	its structure can be cloned.
	*/
	public interface IGrid<TPoint> : IGridSpace<TPoint>
		where TPoint : IGridPoint<TPoint>
	{		
		/**
		Gets or sets the cell at a given point. 
		*/
		object this[TPoint point] { get; set;	}
		
		/**
			Gets all the neighbors of a given point.
		*/
		IEnumerable<TPoint> GetAllNeighbors(TPoint point);
		
		/**
			Copies the structure of this grid, but fills cells with sentinel values,
			i.e. the value <c>default(TNewCell)</c>.
			@typeparam TNewCell
				The cell type of the new grid. This need not be the same as the cell type 
				of the old grid.

			@returns
				A grid where all cells are set to <c>default(TNewCell)</c>.
		*/
		IGrid<TNewCell, TPoint> CloneStructure<TNewCell>();
		

		/**
		Returns a large set of points.
		
		@param n
		the size parameter of the set.
		*/
		IEnumerable<TPoint> GetLargeSet(int n);

		/**
			Gets the points in a grid that are used to store its structure.
		*/
		IEnumerable<TPoint> GetStoragePoints();
		
		/**
			An enumeration of all values in this grid.
		*/
		IEnumerable Values { get; }
	}
}
