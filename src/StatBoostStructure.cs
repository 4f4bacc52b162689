/*
 * A structure that boosts one chosen stat on nearby cells by an amount that depends on cell
 * distance.
 */
using UnityEngine;

public class StatBoostStructure : Structure
{
    public Stat modifiedStat;
    public int[] modifierDistances;
    
    public override int GetNeighborStatModifier(Stat stat, int dist)
    {
        // Distances past the end of the array give zero, so the array length sets the reach; three
        // entries cover distances zero to two.
        if (dist > modifierDistances.Length - 1)
        {
            return 0;
        }
        
        if (stat == modifiedStat)
        {
            return modifierDistances[dist];
        }

        return 0;
    }
}
