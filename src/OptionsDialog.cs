/*
 * Options dialog that, when a mission exists, pauses it and disables grid input while the dialog
 * is open. Close undoes both and destroys the dialog, and Reset, Restart and Quit all close it
 * before loading a scene.
 */
using UnityEngine;

public class OptionsDialog : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if (Mission.Instance != null) {
			Mission.Instance.Paused = true;
			Planet.Instance.planetGrid.interactive = false;
		}
	}

	public void Reset() {
		PlayerPrefs.DeleteAll ();
		Close ();
		Application.LoadLevel("Title");
	}

	public void Close() {
		if (Mission.Instance != null) {
			Mission.Instance.Paused = false;
			Planet.Instance.planetGrid.interactive = true;
		}
		Destroy (gameObject);
	}
	
	public void Restart() {
		Close ();
		Application.LoadLevel (Application.loadedLevel);
	}
	
	public void Quit() {
		Close ();
		Application.LoadLevel ("Title");
	}
}
