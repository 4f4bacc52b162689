/*
 * Detail view for a technology prefab: setting TechnologyPrefab fills the name, cost, description,
 * research time and icon from its Technology component. Update enables the button only when
 * TechnologyManager allows research, and it replaces the name with progress or completion.
 * StartResearch charges the cost and starts the research.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResearchDetails : MonoBehaviour {
	public Text nameField;
	public Text description;
	public Image image;
	public Button button;

	private GameObject technologyPrefab;
	public GameObject TechnologyPrefab {
		get { return technologyPrefab; }
		set {
			technology = value.GetComponent<Technology>();
			technologyPrefab = value;
			nameField.text = technology.itemName + " : $" + technology.cost + " M";
			description.text = technology.description + "\n\nResearch time:\n" + technology.researchTime + " seconds";
			image.sprite = technology.icon;
		}
	}

	private Technology technology;

	// Update is called once per frame
	void Update () {
		// There is nothing to show until TechnologyPrefab has been set.
		if (technology == null) { return; }
		if (TechnologyManager.Instance.CanResearch (technologyPrefab)) {
			button.interactable = true;
		} else {
			button.interactable = false;
		}
		Technology tech = TechnologyManager.Instance.GetTechnology (technology.itemName);
		if (tech == null) { return; }
		float researchPercent = tech.ResearchPercent;
		// Progress shows only when strictly between 0 and 1; for example, 0.375 becomes 37%,
		// truncated.
		if (researchPercent > 0 && researchPercent < 1) {
			int p = (int)(researchPercent * 100);
			nameField.text = technology.itemName + " " + p + "%";
		} else if (tech.IsResearched) {
			nameField.text = technology.itemName + " - Complete";
		}
	}

	public void StartResearch () {
		if (!TechnologyManager.Instance.CanResearch (technologyPrefab)) {
			return;
		}
		Planet.Instance.Money -= technology.cost;
		TechnologyManager.Instance.StartResearch (technologyPrefab);
	}
}
