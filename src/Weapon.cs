using UnityEngine;
using System.Collections.Generic;

/***
 * This component will simply track timing logic for weapons - as well as spawn projectiles.
 * 
 * This allows reusing projectiles for enemies and structures, as well as abstracting the reload
 * logic (e.g. burst fire).
 */
public class Weapon : MonoBehaviour {


    // audio/visual
    public AudioClip fireSound;
	public GameObject projectilePrefab;

    // actual weapon attributes
	public int damage;
	public float baseRange; // in blocks
	public float salvoRate; // shots per second
	public int salvoSize;
	public float shotDelay;         // in seconds,

    public List<Transform> locations;

	private int locationIndex = 0;

	private float _salvoCharge;
	private float _salvoCount;
	private float _shotCharge;

	protected bool ready = false;

	// ally / enemy
	public Health.Owner owner;

    public virtual float Range
    {
        get
        {
            return baseRange;
        }
    }

    public virtual float FireRate
    {
        get
        {
            return salvoRate;
        }
    }

	protected virtual void Start()
    {
        // to avoid any divide by 0 errors
        if (salvoRate <= 0)
            salvoRate = 1;

        // this is done after awake
		owner = GetComponent<Health>().owner;

	}

	public bool IsReady()
    {
		return ready;
	}

	/// <summary>
	/// State machine: charge for 1/FireRate seconds, then release salvoSize shots spaced shotDelay
	/// apart, then start over. Ready stays true until Fire is called, so an unfired shot blocks the
	/// rest of the salvo.
	/// </summary>
	protected virtual void Update() {

		// If FireRate is 0 this becomes infinity and the weapon never leaves the charging state.
		// Start only guards salvoRate itself.
		if (_salvoCharge < 1.0f / FireRate)
        {
			_salvoCharge += Time.deltaTime;
		}
        else if(_salvoCount > 0)
        {
			if(_shotCharge < shotDelay)
            {
				_shotCharge += Time.deltaTime;
			}
			else
            {
				ready = true;
			}
        }
        else
        {
            // Reached once the salvo count hits zero. The next frame begins recharging.
            _salvoCharge = 0f;
            _salvoCount = salvoSize;
        }

	}

    // Firing logic, creates a bullet game object and sets up its parameters

	public virtual GameObject Fire(GameObject target)
    {
		if (projectilePrefab == null)
			return null;

        // used to offset projectile so that towers can fire from multiple locations
		Vector3 spawnPosition = this.transform.position;

		// Spawn points rotate round-robin, and the index wraps back to 0 before it is used.
		if(locations.Count > 0) {
			if(locationIndex >= locations.Count)
				locationIndex = 0;
			spawnPosition = locations[locationIndex].position;
			locationIndex++;
		}

        // Instantiate the bullet prefab, and cast as game object. This is our bullet.
		GameObject bullet = Instantiate(projectilePrefab, spawnPosition, Quaternion.identity) as GameObject;

		Vector3 targetPosition = target.transform.position;
		// Random.Range with int arguments excludes the upper bound, so the x offset is -2, -1, 0
		// or 1.
		targetPosition.x += Random.Range(-2, 2);
		bullet.transform.LookAt(targetPosition);

        // get the projectile component
		Projectile projectile = bullet.GetComponent<Projectile>();

        // pass stats to this projectile
		projectile.firingWeapon = this;
		projectile.maxRange = Range;        // How far can this projectile travel before exploding?
		projectile.damage = damage;         // how much damage does this bullet have?
        projectile.target = target;
        projectile.owner = owner;

        // reset charges
		_shotCharge = 0f;
		// Fire does not check ready, so it can be called at any time. Calling it decrements the
		// salvo count regardless.
		_salvoCount--;
		ready = false;

        // play audio if a fire sound is set.
		if(fireSound != null) {
			AudioSource.PlayClipAtPoint(fireSound, transform.position);
		}

		return bullet;
	}
}
