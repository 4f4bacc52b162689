/*
 * A stat-boost structure whose summary text adds a note that the highlighted cells show the
 * population defense bonus it gives.
 */
using UnityEngine;

public class Bunker : StatBoostStructure
{
    public override string StatSummary
    {
        get
        {
            string str = base.StatSummary;
            str += "\nHighlighted cells show";
            str += "\npopulation defense bonus";
            str += "\nfrom this bunker";
            return str;
        }
    }
}
