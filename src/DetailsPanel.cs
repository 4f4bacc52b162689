/*
 * Holds six detail views and keeps one of them showing at a time. Awake hides them all, and each
 * Show method activates its own view, hides the other five, then hands the view its data so that
 * the view's property setter fills in the fields. SelectionChange routes a list selection to the
 * prefab view or the technology view by the runtime type of the selected buyable.
 */
using UnityEngine;

public class DetailsPanel : MonoBehaviour {
	public TerrainDetails terrainDetails;
	public ConstructionDetails constructionDetails;
	public StructureInstanceDetails structureInstanceDetails;
	public StructurePrefabDetails structurePrefabDetails;
	public ResearchDetails researchDetails;
	public PowerUpDetails powerUpDetails;

	/// <summary>
	/// Its name matches the SelectionChange message that SelectionList sends to its notification
	/// targets. A null selection, or a buyable that is neither a Structure nor a Technology, leaves
	/// the panel as it was.
	/// </summary>
	public void SelectionChange (BuyableSelection selection) {
		if (selection == null) {
			return;
		}
		// A Structure arriving here is an unbuilt entry from a list, so it goes to the prefab view
		// rather than the instance view.
		if (selection.Buyable is Structure) {
			ShowPrefab ((Structure)selection.Buyable);
		} else if (selection.Buyable is Technology) {
			ShowTechnology ((Technology)selection.Buyable);
		}
	}

	// Use this for initialization
	void Awake () {
		// With every view hidden at start, nothing shows until one of the Show methods runs.
		terrainDetails.gameObject.SetActive (false);
		constructionDetails.gameObject.SetActive (false);
		structureInstanceDetails.gameObject.SetActive (false);
		researchDetails.gameObject.SetActive (false);
		structurePrefabDetails.gameObject.SetActive (false);
		powerUpDetails.gameObject.SetActive (false);
	}
	
	public void ShowTerrain (TerrainStructure terrain) {
		terrainDetails.gameObject.SetActive (true);
		constructionDetails.gameObject.SetActive (false);
		structureInstanceDetails.gameObject.SetActive (false);
		researchDetails.gameObject.SetActive (false);
		structurePrefabDetails.gameObject.SetActive (false);
		powerUpDetails.gameObject.SetActive (false);
		terrainDetails.Terrain = terrain;
	}
	
	public void ShowConstruction (HexTileCell cell) {
		terrainDetails.gameObject.SetActive (false);
		constructionDetails.gameObject.SetActive (true);
		structureInstanceDetails.gameObject.SetActive (false);
		researchDetails.gameObject.SetActive (false);
		structurePrefabDetails.gameObject.SetActive (false);
		powerUpDetails.gameObject.SetActive (false);
		// Setting Cell makes ConstructionDetails show the cell's current build, and its Update
		// later calls ShowInstance when the build completes.
		constructionDetails.Cell = cell;
	}

	public void ShowInstance (Structure structure) {
		terrainDetails.gameObject.SetActive (false);
		constructionDetails.gameObject.SetActive (false);
		structureInstanceDetails.gameObject.SetActive (true);
		researchDetails.gameObject.SetActive (false);
		structurePrefabDetails.gameObject.SetActive (false);
		powerUpDetails.gameObject.SetActive (false);
		// The StructureInstance setter rebuilds the current and upgrade stat columns for this
		// built structure.
		structureInstanceDetails.StructureInstance = structure;
	}

	public void ShowPrefab (Structure structure) {
		terrainDetails.gameObject.SetActive (false);
		constructionDetails.gameObject.SetActive (false);
		structureInstanceDetails.gameObject.SetActive (false);
		researchDetails.gameObject.SetActive (false);
		structurePrefabDetails.gameObject.SetActive (true);
		powerUpDetails.gameObject.SetActive (false);
		structurePrefabDetails.Structure = structure;
	}
	
	public void ShowTechnology (Technology technology) {
		terrainDetails.gameObject.SetActive (false);
		constructionDetails.gameObject.SetActive (false);
		structureInstanceDetails.gameObject.SetActive (false);
		researchDetails.gameObject.SetActive (true);
		structurePrefabDetails.gameObject.SetActive (false);
		powerUpDetails.gameObject.SetActive (false);
		// The research view is given the technology's prefab, not the Technology itself, and it
		// reads the Technology component back from that prefab.
		researchDetails.TechnologyPrefab = technology.prefab;
	}
	
	public void ShowPowerUp (PowerUp powerUp) {
		terrainDetails.gameObject.SetActive (false);
		constructionDetails.gameObject.SetActive (false);
		structureInstanceDetails.gameObject.SetActive (false);
		researchDetails.gameObject.SetActive (false);
		structurePrefabDetails.gameObject.SetActive (false);
		powerUpDetails.gameObject.SetActive (true);
		// PowerUpDetails fills its fields from the power-up and shows its activation text only
		// while IsSelecting is true.
		powerUpDetails.PowerUp = powerUp;
	}
}
