using System.Collections.Generic;
using UnityEngine;

/*
 * The GameData object is where static (e.g. future research) data should go.
 */
public class GameData : FullInspector.BaseBehavior {

	/// <summary>
	/// Static game data shared by the scene, found through Instance.
	/// </summary>
	public int releaseNumber;
	//Seconds that cached stat results are valid for
	public float statCacheLifetime;
	
	public List<Mission> missions;
	public List<Technology> technologies;
	public List<float> gameSpeeds;
	public Dictionary<Stat, int> statRanges;
	public Dictionary<Stat, Color> statColors;
	public Color buildColor;
	public Color buildBackgroundColor;	
	
	public GameObject rangeRingPrefab;
	public GameObject fireworkPrefab;

	protected GameData() {
	}
	
	public static GameData Instance {
		get {
			if (!_instance) {
				// Warns if zero or several exist, then keeps the first found.
				if (FindObjectsOfType(typeof(GameData)).Length != 1) {
					Debug.LogWarning("There should be exactly one object with a GameManager component " +
					                 "in the scene.");
				}
				_instance = (GameData)FindObjectOfType (typeof(GameData));
			}
			return _instance;
		}
	}
	private static GameData _instance;
	
	// Use this for initialization
	void Start () {
		// Assumes missions has been assigned; a null list would throw here.
		Debug.Log("There are " + missions.Count + " missions.");
	}
}
