/*
 * Generic UI list that creates one entry button for each AddEntry call and tracks the selected
 * entry. Setting Selection deselects the old entry and sends a SelectionChange message carrying
 * the new one to each notification target.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SelectionList<T> : MonoBehaviour {
	public GameObject selectionButtonPrefab;

	#region Notifications
	
	public List<GameObject> notificationTargets;
	
	#endregion Notifications
	
	private void SetNormalColor(Button button, Color color) {
		ColorBlock cb = button.colors;
		cb.normalColor = color;
		button.colors = cb;
	}
	
	protected SelectionItem<T> selection;
	public virtual SelectionItem<T> Selection {
		get { return selection; }
		set {
			if (selection != null) {
				selection.Deselect();
			}
			selection = value;
			// Notify UI of change.
			foreach (var item in notificationTargets) {
				item.SendMessage("SelectionChange", selection);
			}
		}
	}
	
	protected virtual void Start() {
		// Removes every child present when Start runs, including any entries added before then.
		foreach (Transform child in transform) {
			Destroy (child.gameObject);
		}
	}
	
	public virtual void AddEntry(T entry) {
		// Create a button for construction selection.
		var button = Instantiate(selectionButtonPrefab) as GameObject;
		var item = button.GetComponent<SelectionItem<T>>();
		item.SetData(entry);
		item.selectionList = this;
		// Passing false for worldPositionStays keeps the prefab's local layout under the list.
		button.transform.SetParent(transform, false);
	}
}
