/*
 * Uses the default trigger. The help stays up until an ion cannon exists, or until one is being
 * built on some structure's cell.
 */
using UnityEngine;

public class IonHelp : HelpEvent
{
    public override bool IsSatisfied()
    {
        foreach (Structure structure in Planet.Instance.structures)
        {
            if (structure is IonCannon)
                return true;
            if (structure.cell.CurrentBuild is IonCannon)
                return true;
        }
        return base.IsSatisfied();
    }
}
