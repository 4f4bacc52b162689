/*
 * Shows a cell's in-progress build: setting Cell fills name and icon, Update refreshes the percent
 * text each frame, and at 100% it switches the details panel to the finished structure.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConstructionDetails : MonoBehaviour {
	public Text name;
	public Text status;
	public Image icon;

	private HexTileCell cell;

	// Update is called once per frame
	void Update () {
		status.text = (int)(cell.BuildPercent * 100) + "% Complete";
		if (cell.BuildPercent == 1) {
			SceneSingleton<GameUICanvas>.Instance.detailsPanel.ShowInstance (cell.Structure);
		}
	}

	public HexTileCell Cell {
		get { return cell; }
		set {
			cell = value;
			icon.sprite = cell.CurrentBuild.icon;
			name.text = cell.CurrentBuild.name;
	 	}
	}

	public void Cancel () {
		cell.CancelBuild ();
	}
}
