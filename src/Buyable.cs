using UnityEngine;

/// <summary>
/// Shop entry data: name, icon, description, cost and the prefab to build.
/// </summary>
public class Buyable : MonoBehaviour {
	public string id;
	
	//Localized name for the purchase option.
	public string itemName;
	//Icon for the structure
	public Sprite icon;
	
	//Localized description of the X structure.
	public string description;
	public int cost;
	
	//Prefab associated with structure.
	public GameObject prefab;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
