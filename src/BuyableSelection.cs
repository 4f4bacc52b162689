/*
 * Shows one Buyable in a BuyableList. Assigning Buyable fills the icon, the name, and a cost label
 * such as "$50 B", and each frame the cost label is colored by whether Planet money covers the
 * cost. Selected makes this entry the parent list's Selection, which first deselects the previous
 * entry, and then paints the button with selectedColor. Deselected restores the normal color
 * captured at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyableSelection : MonoBehaviour {

	protected Buyable buyable;
	public Image image;
	public Text name;
	public Text cost;

	public Color selectedColor;
	public Color affordableColor;
	public Color unaffordableColor;

	private BuyableList list;
	private Button button;
	private Color normalColor;

	public virtual Buyable Buyable {
		get {
			return buyable;	
		}
		set {
			buyable = value;
			image.sprite = buyable.icon;
			name.text = buyable.itemName;
			cost.text = "$" + buyable.cost + " B";
		}
	}

	private void Start() {
		list = transform.parent.GetComponent<BuyableList>();
		button = GetComponent<Button>();
		ColorBlock block = button.colors;
		normalColor = block.normalColor;
	}



	protected virtual void Update() {
		if (buyable == null) {
			return;
		}
		if (Planet.Instance.Money < buyable.cost) {
			cost.color = unaffordableColor;
		} else {
			cost.color = affordableColor;	
		}
	}

	public void Selected() {
		list.Selection = this;
        ColorBlock block = button.colors;
		block.normalColor = selectedColor;
        block.highlightedColor = selectedColor;
		button.colors = block;
	}

	public void Deselected() {
        ColorBlock block = button.colors;
        block.normalColor = normalColor;
        block.highlightedColor = normalColor;
        button.colors = block;
    }
}
