/*
 * Shows a power-up's name, description, cost, icon and activation text. Setting PowerUp fills
 * these fields, and Update shows the activation text only while the power-up IsSelecting.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpDetails : MonoBehaviour {
	public Text nameField;
	public Text description;
	public Text cost;
	public Image image;
	public Text activationText;
	
	private PowerUp powerup;
	public PowerUp PowerUp {
		get { return powerup; }
		set {
			powerup = value;
			nameField.text = powerup.name;
			description.text = powerup.description;
			cost.text = "Cost: $" + powerup.cost + " M";
			activationText.text = powerup.activationString;
			image.sprite = powerup.icon;
		}
	}
	
	// Update is called once per frame
	void Update () {
		activationText.gameObject.SetActive(powerup.IsSelecting);
	}
}
