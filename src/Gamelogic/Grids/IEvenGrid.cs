using System.Collections;
using System.Collections.Generic;

namespace Gamelogic.Grids {
	/**
	Exposes methods that make sense for grids where the faces are 
	all the same regular shape.
	*/
	public interface IEvenGrid<TCell, TPoint, TBasePoint> : 	
		IVectorGrid<TCell, TPoint, TBasePoint>
		where TPoint : ISplicedVectorPoint<TPoint, TBasePoint>
		where TBasePoint : IVectorPoint<TBasePoint>
	{	
		/// <summary>
		/// Returns the principal directions to neighbors, which are the same for every face of an
		/// even grid.
		/// </summary>
		IEnumerable<TPoint> GetPrincipleNeighborDirections();
	}
}
