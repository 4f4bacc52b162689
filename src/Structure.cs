/*
 * The base for everything built on a hex cell. It tracks health, an optional weapon, ticks alive
 * and damage dealt, and feeds per-weapon figures in StatsManager keyed by FullName. Start caches
 * components and records spending, Tick applies repairs from the cell's stat value and counts
 * time, damage taken also costs population, and EvaluateTarget scores enemies for subclasses that
 * fire at the highest-scoring target.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Health))]
public class Structure : Buyable
{
    public int level;
    public Sprite structureImageHex;
    public Health health;
    public float buildTime;
    public GameObject statsPrefab;
    public GameObject upgradePrefab;
    public HexTileCell cell;
    public Color32 color = Color.white;
    public int totalCost;
    public AudioClip buildSound;
    public List<PowerUp> powerUps;

    protected Weapon weapon;
    protected float timeInGame;
    protected float damageCaused;

    public float DebugTactical;

    public int SellPrice
    {
        get
        {
            if (health == null)
            {
                return 0;
            }

            // The price keeps 95% of cost scaled by remaining health; cost 200 at a HealthPercent
            // of 0.5 sells for 95.
            return (int)(cost * health.HealthPercent * 0.95f);
        }
    }

    public string FullName
    {
        get
        {
            return itemName + " Level " + level;
        }
    }

    public virtual string StatSummary
    {
        get
        {
            int popDefense = Planet.Instance.GetStatValue(Stat.POPULATION_DEFENSE, cell);
            string str = "Pop Defense: " + popDefense;
            return str;
        }
    }

    public Weapon Weapon
    {
        get
        {
            return weapon;
        }
    }

    public virtual float TacticalValue
    {
        get
        {
            if (health == null)
            {
                return 0.0f;
            }

            float value = health.tacticalValue;
            // Adds damage dealt per tick to the base tactical value, so structures that have dealt
            // more damage rate higher.
            value += damageCaused / timeInGame;
            DebugTactical = value;
            return value;
        }
    }

    public virtual void Start()
    {
        health = GetComponent<Health>();
        weapon = GetComponent<Weapon>();
        if (health == null)
        {
            Debug.LogWarning("Structure has no health component.");   
        }

        Vector3 position = transform.position;
        // Flattens the structure onto the z = 0 plane.
        position.z = 0.0f;
        transform.position = position;

        if (renderer != null)
        {
            renderer.enabled = false;
        }

        if (weapon != null)
        {
            WeaponStat stat = StatsManager.Instance.GetWeaponStat(FullName);
            stat.spent += totalCost;
        }
    }

    public virtual void Tick()
    {
        int repairs = Planet.Instance.GetStatValue(Stat.REPAIR_RATE, cell);

        // Repairs are the planet's REPAIR_RATE value for this cell, which RepairTech raises.
        health.CurrentHealth += repairs;

        if (weapon != null)
        {
            WeaponStat stat = StatsManager.Instance.GetWeaponStat(FullName);
            stat.seconds++;
        }

        // Each tick adds one, so damageCaused / timeInGame elsewhere is damage per tick.
        timeInGame++;
    }

    public void OnKilled()
    {
        // Replaces this structure on its cell with the cell's empty structure.
        cell.BuildStructure(cell.emptyStructure, false);
    }

    public void OnDamage(float amount)
    {
        PopulationDamage(amount);
    }

    public void PopulationDamage(float amount)
    {
        if (Planet.Instance == null)
        {
            return;
        }

        float scale = Mathf.Lerp(0.25f, 1.0f, Planet.Instance.PopulationPercent);
        int populationDefense = Planet.Instance.GetStatValue(Stat.POPULATION_DEFENSE, cell);
        float defenseScale = Mathf.Pow(0.9f, populationDefense);
        // Population loss shrinks as population falls and with each point of defense: at 50%
        // population the scale is 0.625, and defense 2 gives 0.81, so 100 damage costs about 50.6
        // population.
        float scaledAmount = amount * scale * defenseScale;
        Planet.Instance.Population -= scaledAmount;
    }

    public void OnDamageCaused(float amount)
    {
        WeaponStat stat = StatsManager.Instance.GetWeaponStat(FullName);
        stat.damage += amount;
        damageCaused += amount;
        // Rates are worked out only once spending has been recorded for this weapon name.
        if (stat.spent > 0)
        {
            stat.dps = stat.damage / stat.seconds;
            stat.efficiency = stat.dps / stat.spent;
        }
    }

    public virtual float EvaluateTarget(GameObject target)
    {
        Health targetHealth = target.GetComponent<Health>();

        if (targetHealth == null)
        {
            return 0.0f;
        }

        if (targetHealth.owner != Health.Owner.Enemy)
        {
            return 0.0f;
        }

        if (targetHealth.CurrentHealth <= 0)
        {
            return 0.0f;
        }

        float value = targetHealth.tacticalValue;

        Collider collider = target.GetComponent<Collider>();
        if (collider == null)
        {
            return 0.0f;
        }

        // Distance is measured to the nearest point of the target's bounds, so a large target
        // counts as in range once its edge is.
        Vector3 closestPoint = collider.ClosestPointOnBounds(transform.position);
        float distance = Vector3.Distance(transform.position, closestPoint);

        if (distance > weapon.Range)
        {
            return 0.0f;
        }
           
        // The score falls linearly from full at point blank to a quarter at maximum range; halfway
        // it is 0.625.
        float rangeModifier = Mathf.Lerp(1.0f, 0.25f, distance / weapon.Range);
        value *= rangeModifier;

        float weaponHitsForDeath = targetHealth.CurrentHealth / weapon.damage;
        // Targets that would die in between half a hit and five hits get a 25% bonus.
        if (weaponHitsForDeath < 5 && weaponHitsForDeath > 0.5f)
        {
            value *= 1.25f;
        }

        // Targets already facing more incoming damage than their current health drop to a tenth,
        // which spreads fire across targets.
        if (targetHealth.committedDamage > targetHealth.CurrentHealth)
        {
            value *= 0.1f;
        }
        
        return value;
    }

    /// <summary>
    /// Contributes nothing by default; StatBoostStructure overrides it.
    /// </summary>
    public virtual int GetNeighborStatModifier(Stat stat, int dist)
    {
        return 0;
    }
}
