/*
 * Base behavior for fired projectiles: it launches along its forward direction at a fixed speed,
 * reserves its damage in the target's committed damage, expires after its maximum range, and on
 * trigger contact either detonates on active shields or damages its target. Remove releases the
 * reserved damage, detaches particle effects and destroys the object; Detonate, Impact and Damage
 * build on it.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class Projectile : MonoBehaviour
{
    public float maxRange;
    public float speed;
    public float damage;
    public Health.Owner owner;
    public GameObject explosionPrefab;
    public Weapon firingWeapon;

    protected float distanceTraveled;
    public GameObject target;

    public float DistanceTraveled
    {
        get
        {
            return distanceTraveled;
        }
    }

    protected virtual void Start()
    {
        rigidbody.velocity = transform.forward * speed;

        if (target != null)
        {
            Health targetHealth = target.GetComponent<Health>();

            if (targetHealth != null)
            {
                // committedDamage shows damage already in flight; Structure.EvaluateTarget cuts a
                // target's score when it exceeds the target's current health.
                targetHealth.committedDamage += damage;
            }
        }
    }

    public virtual void Update()
    {
        // Distance is counted from the launch speed and elapsed time, not from the rigidbody's
        // actual movement.
        distanceTraveled += speed * Time.deltaTime;

        // A maxRange of zero or less means the projectile never expires by distance.
        if (maxRange > 0.0f && distanceTraveled > maxRange)
        {
            Remove();
        }
    }

    protected virtual void OnTriggerEnter(Collider collider)
    {
        PlanetShields shields = collider.GetComponent<PlanetShields>();
        // Planet shields stop only enemy projectiles.
        if (shields != null && shields.Active && owner == Health.Owner.Enemy)
        {
            Detonate();
            shields.Discharge(damage, transform.position);
        }

        Shields ship = collider.GetComponent<Shields>();
        // Ship shields stop only projectiles of another owner and only while their strength
        // exceeds half the damage; with damage 20, a shield needs strength above 10.
        if (ship != null && ship.health.owner != owner && ship.Strength > damage * 0.5f)
        {
            Detonate();
            ship.Discharge(damage, transform.position);
        }
        // A projectile the ship's shields stopped has detonated, so it does not impact its target
        // as well.
        else if (collider.gameObject == target)
        {
            Impact(collider.gameObject);
        }
    }

    protected virtual void Impact(GameObject go)
    {
        Damage(go);
        Detonate();
    }

    public virtual void Detonate()
    {
        Remove();
        if (explosionPrefab != null)
        {
            GameObject explosion = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
            Rigidbody projRigidBody = explosion.GetComponent<Rigidbody>();
            if (projRigidBody != null)
            {
                // Destroy only takes effect at the end of the frame, so the projectile's position
                // and velocity are still readable here; the explosion drifts on at a tenth of that
                // velocity.
                projRigidBody.velocity = rigidbody.velocity * 0.1f;
            }
        }
    }

    public void Remove()
    {
        ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem particle in particles)
        {
            particle.Stop();
            // Detaching the particles keeps their trails visible after the projectile is gone, and
            // they are destroyed eight seconds later.
            particle.transform.parent = null;
            Destroy(particle.gameObject, 8.0f);
        }

        if (target != null)
        {
            Health targetHealth = target.GetComponent<Health>();

            if (targetHealth != null)
            {
                targetHealth.committedDamage -= damage;

                // Clamped so the target's committed total never goes below zero after this
                // projectile's share is released.
                if (targetHealth.committedDamage < 0.0f)
                {
                    targetHealth.committedDamage = 0.0f;
                }
            }
        }

        Destroy(gameObject);
    }

    protected virtual void Damage(GameObject go)
    {
        Health health = go.GetComponent<Health>();
        if (health != null)
        {
            float actual = health.Damage(damage);
            if (firingWeapon != null)
            {
                // The damage actually dealt, as returned by Health.Damage, is sent to the firing
                // weapon's object, where a Structure's OnDamageCaused can record it; a missing
                // receiver is not an error.
                firingWeapon.gameObject.SendMessage("OnDamageCaused", actual, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
