using UnityEngine;
using System.Collections.Generic;

/***
 * Manager component that will trigger in-game help events at the appropriate time,
 * determine priority, when to dismiss, etc.
 */

public class HelpSystem : MonoBehaviour
{

    public HelpDialog helpDialog;

    // when false, will hide the help panel and skip help events.
    public bool helpEnabled = true;


    private List<HelpEvent> helpEvents = new List<HelpEvent>();

    private static HelpSystem _instance;

    public static HelpSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                // lazy load it on the first call
                if (FindObjectsOfType(typeof(HelpSystem)).Length != 1)
                {
                    Debug.LogWarning("There should be exactly one object with this component per scene.");
                }
                _instance = (HelpSystem)FindObjectOfType(typeof(HelpSystem));
            }
            return _instance;
        }
    }


    /// <summary>
    /// Events the player has already seen are never queued, so each one shows at most once per
    /// player.
    /// </summary>
    public void RegisterHelp(HelpEvent help)
    {
        if (Player.Instance.IsHelpSeen(help.id))
            return;
        helpEvents.Add(help);
    }

	public void DismissHelp(HelpEvent help) {
		Player.Instance.DismissHelp(help.id);
		Mission.Instance.Paused = false;
    }

    void Start()
    {
        helpDialog = (HelpDialog)FindObjectOfType(typeof(HelpDialog));
	}

    void Update()
    {

        // Only one event shows at a time. On equal priorities the first registered event wins,
        // because the comparison is strict.
        if(helpEnabled && helpDialog.HelpEvent == null)
        {

            // find a high priority event that is triggered and show it.

            int priority = 0;
            HelpEvent toTrigger = null;
            foreach(HelpEvent triggerEvent in helpEvents) {
                if(triggerEvent.IsTriggered() && triggerEvent.priority > priority)
                {
                    toTrigger = triggerEvent;
                    priority = triggerEvent.priority;
                }
            }

            if (toTrigger != null)
            {
                helpDialog.HelpEvent = toTrigger;
                // The event is removed from the queue once it is shown, so it cannot trigger again
                // this session.
                helpEvents.Remove(toTrigger);
                // The game is paused while help is open. Dismiss unpauses it.
                Mission.Instance.Paused = true;
            }

        }

        // Satisfied events close automatically, which counts as a dismissal and also unpauses the
        // game.
        if(helpDialog.HelpEvent != null && helpDialog.HelpEvent.IsSatisfied())
        {
            helpDialog.Dismiss();
        }

    }

}
