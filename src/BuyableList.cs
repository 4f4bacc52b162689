/*
 * Keeps one selection button per Buyable as children of this object, sorted by item name, and
 * tracks which button is selected. Assigning Selection calls Deselected on the previous button,
 * sends a SelectionChange message with the new button to each notification target, and then stores
 * it. BuyableSelection.Selected is what assigns it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BuyableList : MonoBehaviour {

	public GameObject selectionButtonPrefab;
	public Color selectionColor;
	public List<GameObject> notificationTargets;
	public List<Buyable> startingItems;

	private Dictionary<Buyable, GameObject> entries = new Dictionary<Buyable, GameObject>();
	protected BuyableSelection selection;
	public BuyableSelection Selection {
		get {
			return selection;	
		}
		set {
			if (selection != null) {
				selection.Deselected();
			}
			foreach (GameObject target in notificationTargets) {
				target.SendMessage("SelectionChange", value);	
			}
			selection = value;	
		}
	}

		
	private void Start() {
		foreach (Buyable b in startingItems) {
			b.prefab = b.gameObject;
			AddEntry(b);
		}
	}
	

	public void AddEntry(Buyable buyable) {
		if (entries.ContainsKey(buyable)) {
			Debug.LogWarning("Already entry for " + buyable);
			return;
		}
		GameObject instance = Instantiate(selectionButtonPrefab) as GameObject;
		BuyableSelection button = instance.GetComponent<BuyableSelection>();
        button.Buyable = buyable;
        instance.transform.SetParent(transform, false);

		entries[buyable] = instance;
		// Counts the leading children whose item name sorts before the new one and stops at the
		// first that does not. For existing entries Alpha and Delta plus a new Beta, the index is
		// 1. The new instance is already the last child, so if every earlier name sorts lower,
		// comparing it with itself gives 0 and ends the count.
		int i = 0;
		foreach (Transform child in transform) {
			BuyableSelection selection = child.GetComponent<BuyableSelection>();
			if (string.Compare(selection.Buyable.itemName, buyable.itemName) < 0) {
				i++;
			}  else {
				break;
			}
		}
		instance.transform.SetSiblingIndex(i);
	}
	
	private void SetNormalColor(Button button, Color color) {
		ColorBlock block = button.colors;
		block.normalColor = color;
		button.colors = block;
	}
}
