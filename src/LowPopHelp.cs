/*
 * Triggers whenever the planet's population is below 100, and never satisfies itself.
 */
using UnityEngine;

public class LowPopHelp : HelpEvent
{
    public LowPopHelp()
    {
        
    }

    public override bool IsTriggered()
    {

        if (Planet.Instance.Population < 100)
            return true;
        return false;
    }
}
