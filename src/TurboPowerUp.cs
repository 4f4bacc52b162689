/*
 * Boosts a weapon structure for a limited time. Activate picks the nearest StructureWeapon within
 * 10 units of the chosen point, adds this power-up to that structure's powerUps list, and parents
 * an effect to it. While attached, GetStatModifier returns speedBonus for Stat.SPEED. After
 * duration seconds, Update removes it from the list and stops the effect. The structure and timer
 * are single fields, so one instance tracks one structure at a time.
 */
using UnityEngine;

public class TurboPowerUp : PowerUp {
    public int speedBonus;
    public GameObject effectPrefab;
    public float duration;

    private GameObject effectInstance;
    private float durationTimer;
    private Structure currentStructure;

    public override void Update() {
        base.Update();
        if (active) {
            durationTimer += Time.deltaTime;
            if (durationTimer >= duration) {
                active = false;
                durationTimer = 0;
                // Removing itself from the list detaches this power-up and its speed bonus from
                // the structure.
                currentStructure.powerUps.Remove(this);
                if (effectInstance != null) {
                    effectInstance.GetComponent<ParticleAutodestruct>().Stop();
                }
            }
        }
    }

    public override bool Activate(Vector3 target) {
        StructureWeapon weapon = ChooseTarget(target);
        if (weapon != null) {
            Debug.Log("Adding power up to " + weapon);
            // The Structure is taken from the same GameObject as the chosen weapon.
            currentStructure = weapon.GetComponent<Structure>();
            currentStructure.powerUps.Add(this);
            if (effectPrefab != null) {
                effectInstance = Instantiate(effectPrefab) as GameObject;
                effectInstance.transform.parent = currentStructure.transform;
                effectInstance.transform.localPosition = Vector3.zero;
            }
            active = true;
            return base.Activate(target);
        }
        return false;
    }

    private StructureWeapon ChooseTarget(Vector3 target) {
        // Searches within 10 units of the point. The starting range of 999 lets any hit qualify,
        // the nearest weapon wins, and ties keep the first found.
        Collider[] colliders = Physics.OverlapSphere(target, 10);
        float range = 999;
        StructureWeapon selected = null;
        foreach (Collider c in colliders) {
            StructureWeapon weapon = c.GetComponent<StructureWeapon>();
            if (weapon != null) {
                float distance = Vector3.Distance(c.transform.position, target);
                if (distance < range) {
                    selected = weapon;
                    range = distance;
                }
            }
        }
        return selected;
    }

    public override int GetStatModifier(Stat stat) {
        // Only speed is changed; other stats fall back to the base value of 0.
        if (stat == Stat.SPEED) {
            return speedBonus;
        }
        return base.GetStatModifier(stat);
    }
}
