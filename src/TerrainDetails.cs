/*
 * Shows a terrain's icon, name and description, and setting Terrain fills all three at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TerrainDetails : MonoBehaviour {
	public Image icon;
	public Text name;
	public Text description;
	
	private TerrainStructure terrain;
	public TerrainStructure Terrain {
		get { return terrain; }
		set {
			terrain = value;
			icon.sprite = terrain.icon;
			name.text = terrain.itemName;
			description.text = terrain.description;
		}
	}
}
