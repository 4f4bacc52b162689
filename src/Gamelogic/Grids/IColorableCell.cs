using UnityEngine;

namespace Gamelogic.Grids {
	/**
	A cell that has a solid color.
	
	Optional interface. This interface can be used with any grid.*/
	public interface IColorableCell : ICell {
		/// <summary>
		/// This is the color of the whole cell.
		/// </summary>
		Color Color
		{
			get;
			set;
		}
	}
}
