/*
 * Detail view for a built structure, with current stats, next-upgrade stats, and sell and upgrade
 * actions. Setting StructureInstance rebuilds both stat columns and shows the upgrade controls
 * only when an upgrade prefab exists. Update refreshes the sell price, gates the upgrade button,
 * and follows the cell to its new structure when the shown one is gone. Sell and Upgrade change
 * money and rebuild the cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class StructureInstanceDetails : MonoBehaviour {
	// Column containing information about current upgrade level.
	public Text currentName;
	public Transform currentStatsContainer;

	// Column containing information about next upgrade.
	public Text upgradeName;
	public Transform upgradeStatsContainer;

	public Text sellPrice;
	public Text upgradePrice;

	public Button sellButton;
	public Button upgradeButton;

	/// <summary>
	/// Kept separately so Update can still find the cell after the structure itself is gone.
	/// </summary>
	private HexTileCell currentCell;
	
	private Structure structure;
	public Structure StructureInstance {
		get { return structure; }
		set {
			structure = value;
			// A null value only clears the reference, and the view keeps its previous contents.
			if (structure != null) {
				currentCell = structure.cell;
				currentName.text = structure.itemName + " " + structure.level;
				// Old stat views are destroyed before new ones are added, so the columns do not
				// stack.
				foreach (Transform child in currentStatsContainer.transform) {
					Destroy (child.gameObject);
				}
				foreach (Transform child in upgradeStatsContainer.transform) {
					Destroy (child.gameObject);
				}

				// Current stats
				if (structure.statsPrefab != null) {
					var stats = Instantiate(structure.statsPrefab) as GameObject;
					stats.GetComponent<StructureStats>().Structure = structure;
					stats.transform.SetParent(currentStatsContainer, false);
				}

				sellPrice.text = "Sell: $" + structure.SellPrice + " M";

				if (structure.upgradePrefab != null) {
					upgradeName.gameObject.SetActive (true);
					upgradeButton.gameObject.SetActive (true);
					upgradePrice.gameObject.SetActive(true);

					var upgrade = structure.upgradePrefab.GetComponent<Structure>();
					upgradeName.text = "Next Upgrade:";
					upgradePrice.text = "Upgrade: $" + upgrade.cost + " M";
					upgradeButton.gameObject.SetActive(true);
					var stats = Instantiate(upgrade.statsPrefab) as GameObject;
					stats.GetComponent<StructureStats>().Structure = upgrade;
					stats.transform.SetParent(upgradeStatsContainer, false);
				} else {
					upgradeName.gameObject.SetActive (false);
					upgradeButton.gameObject.SetActive (false);
					upgradePrice.gameObject.SetActive(false);
				}
			}
		}
	}
	
	void Update () {
		// The null check also catches a destroyed Unity object, because Unity's overloaded
		// equality treats a destroyed object as null.
		if (structure == null || structure.cell == null) {
			// Occurs if instance destroyed: show active structure in cell.
			if (currentCell != null && currentCell.Structure != null) {
				StructureInstance = currentCell.Structure;
			}
			return;
		}

		sellPrice.text = "Sell: $" + structure.SellPrice + " M";

		bool isActive = true;

		if (structure.upgradePrefab == null) {
				isActive = false;
		}
		if (structure.cell.IsBuilding) {
			isActive = false;
		}

		// Check if player has enough money for the upgrade prefab.
		if (structure.upgradePrefab != null) {	
			var upgrade = structure.upgradePrefab.GetComponent<Structure>();
			// For example, an upgrade cost of 50 with 40 money disables the button.
			if (upgrade.cost > Planet.Instance.Money) {
				isActive = false;
			}
		}

		upgradeButton.interactable = isActive;
	}

	public void Sell() {
		if (StructureInstance != null && (!(StructureInstance is EmptyStructure))) {
			Planet.Instance.Money += StructureInstance.SellPrice;
			// Selling replaces the structure with the cell's empty structure, and an
			// EmptyStructure itself cannot be sold.
			structure.cell.BuildStructure(structure.cell.emptyStructure, false);
		}
	}

	public void Upgrade() {
		var upgrade = structure.upgradePrefab.GetComponent<Structure>();
		Planet.Instance.Money -= upgrade.cost;
		structure.cell.BuildStructure(structure.upgradePrefab, false);
	}
}
