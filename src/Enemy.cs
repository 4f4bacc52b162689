using UnityEngine;
using System.Collections.Generic;

public class Enemy : MonoBehaviour {
	public float startSpeed;
	public float currentSpeed;
	
	public float slowRange;
	
	//Effect to play when this enemy flies in.
	public GameObject warpInEffect;

	//Particle systems to disable when slowing.
	public List<ParticleSystem> engines;
	
	protected GameObject target;
	
	protected List<Weapon> weapons = new List<Weapon>();
	
	// Use this for initialization
	void Start () {
		currentSpeed = startSpeed;
		// Up to 10% slower at random, so ships in a wave spread out.
		currentSpeed = currentSpeed * Random.Range(0.9f, 1.0f);
		rigidbody.velocity = transform.forward * currentSpeed;
		//Collect all the weapons we're equipped with.
		foreach (Weapon w in GetComponents<Weapon>()) {
			weapons.Add(w);
		}
		
		// Registers with the manager, which removes destroyed enemies from the list itself.
		EnemyManager.Instance.enemies.Add(this);
	}
	
	// Update is called once per frame
	void Update () {
		if (Mission.Instance.IsGameOver) {
			return;
		}

		//Move down
		Vector3 position = transform.position;
		// Descent is done by moving the position; the rigidbody velocity is set as well.
		position.y -= currentSpeed * Time.deltaTime;
		transform.position = position;

		//Slow near the bottom of the planet
		float dy = transform.position.y - Planet.Instance.planetGrid.TopRowY;
		// Decelerates at a tenth of startSpeed per second, so from full speed it stops in about 10
		// seconds.
		if (dy < slowRange && currentSpeed > 0) {
			currentSpeed -= Time.deltaTime * startSpeed / 10;
			if (currentSpeed < 0.01f) {
				currentSpeed = 0;
			}
			
			rigidbody.velocity = transform.forward * currentSpeed;
			foreach(ParticleSystem p in engines) {
				// Engine trails switch off once braking starts and are never switched back on.
				p.enableEmission = false;
			}
		}
		
		//Fire off any available weapons.
		foreach (Weapon w in weapons) {
			//When a weapon's ready to fire, choose a target and fire at it.
			if (w.IsReady()) {
				GameObject t = ChooseTarget(w);
				if (t != null) {
					w.Fire(t);
				}
			}
		}
	}
	
	protected virtual GameObject ChooseTarget(Weapon weapon) {
		GameObject t = null;
		// Starting at 0 means a target scoring 0 or less is never chosen; null means nothing to
		// fire at.
		float best = 0;
		//Check all our structures and choose the best one
		if (weapon != null) {
			foreach(Structure s in Planet.Instance.structures) {
				//Structures here can have been removed, but not yet processed by the planet.
				//For those cases, we just discard the structures without updating the queue.
				if (s != null) {
					float v = EvaluateTarget(s.gameObject, weapon);
					if (v > best) {
						t = s.gameObject;
						best = v;
					}		
				}
			}
		}
		return t;
	}

	public virtual float EvaluateTarget(GameObject target, Weapon weapon) {
		float v = 0;
		Health health = target.GetComponent<Health>();
		Structure s = target.GetComponent<Structure>();
		if (health == null) { return 0; }
		if (s == null) { return 0; }
		// Returns 0, and so rejects, non-structures and anything not owned by the player.
		if (health.owner != Health.Owner.Player) { return 0; } //Don't target enemies/neutral
		
		//Prefer stats that are easily destroyed
		v = s.TacticalValue;
		
		//Locations that have little population are better to target
		float population = Planet.Instance.GetStatValue(Stat.POPULATION_DEFENSE, s.cell);
		// 0.9^population: no population gives 1, 10 gives about 0.35, so the bonus runs from 10
		// down to 0.
		float defenseValue = Mathf.Pow(0.9f, population);
		v += defenseValue * 10;
		
		//Repairing will rebuild over time, so we depri that
		float repair = Planet.Instance.GetStatValue(Stat.REPAIR_RATE, s.cell);
		// Repair rate lowers the score, which can go negative and so rule the target out.
		v -= repair / 2;
		
		//Range makes targeting more difficult
		float d = Vector3.Distance(transform.position, target.transform.position);
		if (d > weapon.Range) {
			return 0;
		}
		// Linear falloff: a target at the edge of range keeps half its score, one right next to
		// the ship keeps all of it.
		float distanceValue = Mathf.Lerp(1, 0.5f, d/weapon.Range);
		v *= distanceValue;
		return v;
	}
}
