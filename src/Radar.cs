/*
 * A stat-boost structure whose summary explains that the highlighted cells show its percentage
 * range increase.
 */
using UnityEngine;

public class Radar : StatBoostStructure
{
    public override string StatSummary
    {
        get
        {
            string str = base.StatSummary;

            str += "\nHighlighted cells show";
            str += "\nrange % increase";
            
            return str;
        }
    }
}
