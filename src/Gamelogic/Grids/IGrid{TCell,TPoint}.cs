using System.Collections;
using System.Collections.Generic;

namespace Gamelogic.Grids {

	/**
	All grid-like data structures are enumerable, and support the following requirements:
	
	- A grid can be addressed by its coordinate type
	- A grid has a CloneStructure method.
	*/
	public interface IGrid<TCell, TPoint> : IGrid<TPoint>
		where TPoint : IGridPoint<TPoint>
	{	
		/**
		Gets or sets the cell at a given point. 
		*/
		new TCell this[TPoint point] { get; set;	}
		
		/// <summary>
		/// This hides the untyped Values from IGrid&lt;TPoint&gt; with values of the cell type.
		/// </summary>
		new IEnumerable<TCell> Values { get; }
	}
}
