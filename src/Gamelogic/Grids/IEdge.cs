using System.Collections.Generic;

namespace Gamelogic.Grids
{
	/**	
		Cells that have obvious edges can implement this interface 
		to indicate what the edges are.
	*/
	public interface IEdge<TPoint>
	{
		/// <summary>
		/// Returns the points of the faces that border this cell.
		/// </summary>
		IEnumerable<TPoint> GetEdgeFaces();
	}
}
