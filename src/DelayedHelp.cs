/*
 * Help that stays quiet until the mission's gameTime reaches minimumTime, and after that triggers
 * every time it is checked.
 */
using UnityEngine;

public class DelayedHelp : HelpEvent {

    public float minimumTime;
    public DelayedHelp()
    {
    }

    public override bool IsTriggered()
    {
        if (Mission.Instance.gameTime < minimumTime)
            return false;
        return base.IsTriggered();
    }
}
