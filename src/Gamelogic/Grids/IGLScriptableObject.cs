namespace Gamelogic.Grids {
	/**
	Implemented by scriptable objects whose presentation can be updated.
	*/
	public interface IGLScriptableObject {
		/// <summary>
		/// forceUpdate asks for an update of the presentation even when nothing has changed.
		/// </summary>
		void __UpdatePresentation(bool forceUpdate);
	}
}
