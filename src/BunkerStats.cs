/*
 * Stats panel for a bunker: assigning a structure fills in its max HP and the population defense
 * bonus it gives to cells at distances one and two.
 */
using UnityEngine;
using UnityEngine.UI;

public class BunkerStats : StructureStats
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
            Bunker bunker = structure as Bunker;
            hpField.text = health.maxHealth + " Max HP";
            // Index 1 and 2 of modifierDistances are the bonuses at those cell distances; the
            // distance-zero value is not displayed.
            defense1.text = "Blue cells: +" + bunker.modifierDistances[1] + " Pop Defense";
            defense2.text = "Green cells: +" + bunker.modifierDistances[2] + " Pop Defense";
        }
    }
}
