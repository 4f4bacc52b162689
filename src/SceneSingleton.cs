using UnityEngine;

/***
 * Base class for a singleton component which should only exist once per scene.
 */
public class SceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;
	/// <summary>
	/// The first lookup finds and caches the scene instance. It stays null, with a warning, when
	/// none exists.
	/// </summary>
	public static T Instance {
		get {
			if(_instance == null) {
				if(FindObjectsOfType(typeof(T)).Length > 1) {
					Debug.LogWarning("There is more than one instance of " + typeof(T) + " in the scene, may cause problems.");
				}
				// When several instances exist, whichever one FindObjectOfType returns is used.
				_instance = (T)FindObjectOfType(typeof(T));
				if(_instance == null) {
					Debug.LogWarning("There is no " + typeof(T) + " in the scene, but one was asked for.");
				}
			}
			return _instance;
		}
	}
}
