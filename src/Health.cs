using UnityEngine;

public class Health : MonoBehaviour {
	//Funny enough, 3 ways to describe the same concept.
	public enum Owner {
		Player, //uses 0 (player owned, e.g. buildings)
		Enemy,	//uses 1 (enemy owned, e.g. enemies)
		Neutral //uses 2 (no team/coop/solo, e.g. missiles)
	}
	
	public Owner owner;

	public int maxHealth;
	public float tacticalValue;
	public GameObject deathPrefab;
	
	//If not zero, the amount of health the structure starts at.
	public int startHealth = 0;
	
	//The amount of damage that's been applied to this structure by in-flight objects.
	public float committedDamage = 0;

	public float _currentHealth;
        
	//These can be overridden by specific stats.
	//For example, monuments can't take damage.
	public bool destructible = true;
	public bool autoremove = true;
        
	public float HealthPercent {
		get {
			// Returns 0 when maxHealth is 0 or less, so there is no division by zero.
			if (maxHealth > 0) {
				return _currentHealth / maxHealth;
			}
			return 0;
		}
	}
        
	public int CurrentHealth {
		get {
			//Partial health is rounded up.
			return (int)Mathf.Ceil(_currentHealth);
		}
		set {
			// The setter clamps to 0..maxHealth.
			if (value < 0) { value = 0; }
			if (value > maxHealth) { value = maxHealth; }
			_currentHealth = value;
		}
	}
        
	// Use this for initialization
	void Start () {
		// A startHealth of 0 or less means start at full health.
		if (startHealth > 0) {
			_currentHealth = startHealth;
		} else {
			_currentHealth = maxHealth;
		}
	}
        
	// Update is called once per frame
	void Update () {
	}
        
    //Called before expected collisions resolve.
    //Only call this during update.
	public float Damage(float amount) {
		// Negative damage is clamped to 0, so this never heals.
		if (amount < 0) { amount = 0; }
		//Notify the components of the damage.
		gameObject.SendMessage("OnDamage", amount, SendMessageOptions.DontRequireReceiver);
		
		// Damage is capped at the health left, so the return value is the amount actually taken.
		if (amount > _currentHealth) amount = _currentHealth;
		
		_currentHealth -= amount;
		// Non-destructible objects can reach 0 health but never die. Only the hit that takes the
		// last health kills, so a hit on an object already at 0 (amount capped to 0) does not.
		if (amount > 0 && _currentHealth <= 0 && destructible) {
			gameObject.SendMessage("OnKilled", SendMessageOptions.DontRequireReceiver);
			if (deathPrefab != null) {
				GameObject go = Instantiate(deathPrefab) as GameObject;
				go.transform.position = transform.position;
			}
			if (autoremove) {
				Destroy(gameObject);
			}
		}
		return amount;
	}
	
	public void Repair(float amount) {
		_currentHealth += amount;
		if (_currentHealth > maxHealth) {
			_currentHealth = maxHealth;
		}
	}
}
