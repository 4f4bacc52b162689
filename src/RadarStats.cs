/*
 * Stats panel that shows a structure's max HP and the boost it gives to cells at distance one,
 * written as a range percentage.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadarStats : StructureStats
{
    public Text defense1;
    public Text defense2;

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
            // Casting to StatBoostStructure rather than Radar lets any stat-boost structure fill
            // this panel.
            StatBoostStructure radar = structure as StatBoostStructure;
            hpField.text = health.maxHealth + " Max HP";
            defense1.text = "Blue cells: +" + radar.modifierDistances[1] + "% range";
        }
    }
}
