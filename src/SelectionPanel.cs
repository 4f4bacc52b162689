/*
 * Toggles between the structure and technology containers so that only one shows, with structures
 * shown on Start.
 */
using UnityEngine;

public class SelectionPanel : MonoBehaviour {
	public GameObject structureContainer;
	public GameObject technologyContainer;

	// Use this for initialization
	void Start () {
		ShowStructures();
	}

	public void ShowStructures() {
		structureContainer.SetActive(true);
		technologyContainer.SetActive(false);
	}

	public void ShowResearch() {
		structureContainer.SetActive(false);
		technologyContainer.SetActive(true);
	}
}
