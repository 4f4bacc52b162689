/*
 * Shows an unbuilt structure's name with its cost, description and icon; a null Structure is
 * stored but leaves the fields unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class StructurePrefabDetails : MonoBehaviour {
	public Text nameField;
	public Text description;
	public Image image;

	private Structure structure;
	public Structure Structure {
		get { return structure; }
		set {
			structure = value;
			if (structure != null) {
				nameField.text = structure.itemName + " : $" + structure.cost + " M";
				description.text = structure.description;
				image.sprite = structure.icon;
			}
		}
	}
}
