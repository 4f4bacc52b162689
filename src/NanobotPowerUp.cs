/*
 * Repairs a structure for a limited time. Activate picks the nearest non-empty Structure within 10
 * units of the chosen point and parents an effect to it. Then, for duration seconds, Update
 * repairs that structure's Health at repairRate per second, after which it stops the effect and
 * goes inactive. If no structure is found, Activate returns false, so the base Update neither
 * charges the cost nor restarts the cooldown.
 */
using UnityEngine;

public class NanobotPowerUp : PowerUp {
    public float repairRate;

    public float duration;
    public GameObject effectPrefab;

    private Structure structure;
    private GameObject effectInstance;
    private float durationTimer;

    public override void Update() {
        base.Update();
        if (active && structure != null) {
            Health health = structure.GetComponent<Health>();
            // Example: repairRate 5 over a 0.02 s frame repairs 0.1.
            float repair = repairRate * Time.deltaTime;
            health.Repair(repair);

            durationTimer += Time.deltaTime;
            // Resetting the timer gives the next activation its full duration.
            if (durationTimer >= duration) {
                active = false;
                durationTimer = 0;
                if (effectInstance != null) {
                    effectInstance.GetComponent<ParticleAutodestruct>().Stop();
                }
            }
        }
    }

    public override bool Activate(Vector3 target) {
        structure = ChooseTarget(target);
        if (structure != null) {
            if (effectPrefab != null) {
                effectInstance = Instantiate(effectPrefab) as GameObject;
                effectInstance.transform.parent = structure.transform;
                effectInstance.transform.localPosition = Vector3.zero;
            }
            active = true;
            // A structure was found, so success depends only on the base call, which plays the
            // sound and returns true.
            return base.Activate(target);
        }
        return false;
    }

    private Structure ChooseTarget(Vector3 target) {
        // Searches within 10 units of the point. The starting range of 999 lets any hit qualify,
        // the nearest wins, and ties keep the first found. EmptyStructure is skipped.
        Collider[] colliders = Physics.OverlapSphere(target, 10);
        float range = 999;
        Structure selected = null;
        foreach (Collider c in colliders) {
            Structure s = c.GetComponent<Structure>();
            if (s != null && !(s is EmptyStructure)) {
                float distance = Vector3.Distance(c.transform.position, target);
                if (distance < range) {
                    selected = s;
                    range = distance;
                }
            }
        }
        return selected;
    }
}
