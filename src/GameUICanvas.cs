using UnityEngine;

/// <summary>
/// Scene-wide access point for the game's UI lists, details panel, dialogs and highlight colors.
/// </summary>
public class GameUICanvas : SceneSingleton<GameUICanvas> {
	public GameObject optionsDialog;
	public GameObject gameOverDialog;

	// Show the list of buyable structures and technologies in the UI
	[Tooltip("The list of buyable structures in the UI")]
	public BuyableList structureList;

	[Tooltip("The list of buyable technologies in the UI")]
	public BuyableList technologyList;
	
	[Tooltip("The list of unlocked powerups in the UI")]
	public PowerUpList powerUpList;

	// UI element that shows details of a selection
	[Tooltip("UI element that shows details of a selection")]
	public DetailsPanel detailsPanel;

	// Colors used when highlighting tiles
	// 0 = hightlight for structure being built/mouse hovering tile
	// 1 = adjacent tiles
	// 2 = tiles at distance 2 from hightlighted tile
	[Tooltip("The color to highlight hexes for 0,1 and 2 distance away from selection")]
	public Color[] hexDistanceColors;
	
	public Color defaultHexColor;

	#region Notifications

	public GameNotification gameNotification;

	#endregion

	#region Properties
	
	private GameObject buildChoice;
	public GameObject BuildChoice {
		get { return buildChoice; }
		set { buildChoice = value; }
	}
	
	#endregion
	
	#region MonoBehaviour
	
	// Use this for initialization
	void Start () {
		// Show the player's starting technologies in the list.
		foreach (var item in Player.Instance.startingTechs) {
			// Fills the technology list with the player's starting techs when the scene begins.
			SceneSingleton<GameUICanvas>.Instance.technologyList.AddEntry(item);
		}
	}
	
	#endregion
	
	public void ShowOptions() {
		// Pausing happens here and again in OptionsDialog.Start; only OptionsDialog.Close
		// unpauses.
		Instantiate (optionsDialog);
		Mission.Instance.Paused = true;
	}

	/// <summary>
	/// SpeedIndex is changed by one step; Mission is responsible for keeping it in range.
	/// </summary>
	public void SlowDown () {
		Mission.Instance.SpeedIndex--;
	}

	public void SpeedUp () {
		Mission.Instance.SpeedIndex++;
	}

	/// <summary>
	/// Only structure selections change what will be built; technology selections keep the previous
	/// build choice.
	/// </summary>
	public void SelectionChange(BuyableSelection selection) {
		if (selection.Buyable is Structure) {
			buildChoice = ((Structure)selection.Buyable).prefab;
		}
	}
}
