/*
 * Runs an antimatter explosion that grows over time. Each frame the damage sphere widens linearly
 * from zero to blastRadius across lifetime, while the damage per hit drops linearly from maxDamage
 * to zero, so enemies reached early take more. Each enemy is hit at most once, and the total dealt
 * each frame is added to the "Antimatter" weapon stat. The flare scale follows flareCurve
 * multiplied by the flare's authored scale. Once lifetime has passed, the object stops and
 * detaches its child particles, then destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class AntimatterBlast : MonoBehaviour {
    public AnimationCurve flareCurve;
    public float lifetime;
    public float blastRadius;
    public float maxDamage;

    private float timer;
    private ProFlare flare;
    private float peakFlare;

    /// <summary>
    /// Holds the GameObjects already damaged, so an enemy that stays inside the growing sphere is
    /// not hit again on later frames.
    /// </summary>
    private HashSet<GameObject> damaged = new HashSet<GameObject>();

    void Start() {
        flare = GetComponent<ProFlare>();
        if (flare != null) {
            // Saves the scale set on the flare as the peak, then starts the flare at zero so the
            // curve can grow it.
            peakFlare = flare.GlobalScale;
            flare.GlobalScale = 0;
        }
    }
    
    void Update() {
        timer += Time.deltaTime;

        Damage();

        if (flare != null) {
            flare.GlobalScale = flareCurve.Evaluate(timer / lifetime) * peakFlare;
        }
        if (timer > lifetime) {
            Remove();
        }
    }

    private void Damage() {
        float sum = 0;
        // Example: at timer = lifetime / 2, the radius is half of blastRadius and the damage is
        // half of maxDamage.
        float r = blastRadius * (timer / lifetime);
        float damage = maxDamage * (1 - timer / lifetime);
        Collider[] colliders = Physics.OverlapSphere(transform.position, r);
        foreach (Collider c in colliders) {
            if (!damaged.Contains(c.gameObject)) {
                Health h = c.GetComponent<Health>();
                if (h != null && h.owner == Health.Owner.Enemy) {
                    // Adds up the value that h.Damage returns, not the requested damage, so the
                    // stat records what Health reports.
                    sum += h.Damage(damage);
                    damaged.Add(h.gameObject);
                }
            }
        }

        WeaponStat amStat = StatsManager.Instance.GetWeaponStat("Antimatter");
        amStat.damage += sum;
        // Total damage divided by total cost spent, which AntimatterPowerUp raises by the power-up
        // cost on each launch.
        amStat.efficiency = amStat.damage / amStat.spent;
    }

    protected void Remove() {
        // We send the particles off to die on their own while the projectile is destroyed
        ParticleSystem[] childEffects = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in childEffects) {
            ps.Stop();
            ps.transform.parent = null;
            Destroy(ps.gameObject, 8);    // Deparented particle effects are automatically destroyed after 8 seconds
        }
        Destroy(gameObject);
        return;
    }
}
