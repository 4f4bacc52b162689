/*
 * Shield pool that recharges by rechargeRate per second up to maxStrength. Discharge subtracts
 * damage through the clamping Strength setter and tells the forcefield how full the shield is.
 * Start takes a Forcefield from the same object if none is assigned.
 */
using UnityEngine;

public class Shields : MonoBehaviour {
    public float maxStrength;

    public float rechargeRate;
	
    private float currentStrength;

    public Forcefield forcefield;
    public Health health;
	
    public float Strength {
        get {
            return currentStrength;
        }
        set {
            currentStrength = value;
            if (currentStrength < 0) { currentStrength = 0; }
            if (currentStrength > maxStrength) { currentStrength = maxStrength; }
        }
    }

	// Use this for initialization
	void Start () {
        if (forcefield == null)
        {
            forcefield = GetComponent<Forcefield>();
        }
		
        currentStrength = maxStrength;
	}
	
	// Update is called once per frame
	void Update () {
        currentStrength += rechargeRate * Time.deltaTime;
        if (currentStrength > maxStrength)
        {
            currentStrength = maxStrength;
        }
	}
	
	public void Discharge(float damage, Vector3 location) {
		Strength = Strength - damage;
		// The fraction is limited to 0.2 through 1. With maxStrength 100, 30 remaining gives 0.3,
		// while 10 or 0 gives 0.2.
		float strengthAbsorb = Mathf.Clamp(currentStrength / maxStrength, 0.2f, 1);
		forcefield.OnHit(location, 1, strengthAbsorb);
	}
}
