using UnityEngine;

/// <summary>
/// Stat kinds a structure may display.
/// </summary>
public enum Stat { POPULATION_DEFENSE, REPAIR_RATE, FIRE_RANGE, SPEED, BUILD_BOOST }

/// <summary>
/// Has no behaviour; it only serves as a component placed in the scene.
/// </summary>
public class StatDisplayList : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
