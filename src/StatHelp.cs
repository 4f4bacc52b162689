using UnityEngine;

public class StatHelp : HelpEvent
{
    // Activate when we show stats
    public override bool IsTriggered()
    {

        if (Planet.Instance.planetGrid.showStats)
            return true;
        return false;
    }
}
