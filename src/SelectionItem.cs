/*
 * Base for one entry of a SelectionList: subclasses show the data given to SetData, and Selected
 * makes this entry the list's selection.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class SelectionItem<T> : MonoBehaviour {
	
	protected Button button;

	public abstract void SetData (T data);
	
	public SelectionList<T> selectionList;
	
	// Use this for initialization
	void Start () {
		button = GetComponent<Button>();
	}
	
	public void Selected() {
		selectionList.Selection = this;
	}
	
	public void Deselect() {
	}
}
