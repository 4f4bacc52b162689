/*
 * Stats panel for weapon structures, showing max HP, base range and a damage-per-second figure
 * taken from the weapon's settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponStats : StructureStats
{
    public Text range;
    public Text dps;
    
    public override Structure Structure
    {
        get
        {
            return structure;
        }
        set
        {
            structure = value;

            if (structure == null)
            {
                return;
            }

            Health health = structure.GetComponent<Health>();
            hpField.text = health.maxHealth + " Max HP";
            Weapon weapon = structure.GetComponent<Weapon>();
            range.text = "Range: " + weapon.baseRange.ToString("F1");
            // The figure is damage times salvo rate times salvo size, truncated to an integer;
            // damage 10 with rate 0.5 and size 3 shows 15.
            int perSecond = (int)(weapon.damage * weapon.salvoRate * weapon.salvoSize);
            dps.text = "DPS: " + perSecond;
        }
    }
}
