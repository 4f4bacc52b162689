using UnityEngine;

/***
 * Base class for in-game help / notifications. Subclasses implement trigger conditions,
 *  priorities, and completion conditions.
 */
public class HelpEvent : MonoBehaviour
{
    public string id;
    public string title;
    public string text;

    /// <summary>
    /// HelpSystem starts its search at priority 0, so an event with priority 0 or below is never
    /// shown.
    /// </summary>
    public int priority = 1;      // defaults to some priority

    /// <summary>
    /// Registration happens in Start, so events are only known to HelpSystem after their first
    /// frame.
    /// </summary>
    void Start()
    {
        if (HelpSystem.Instance != null)
        {
            HelpSystem.Instance.RegisterHelp(this);
            if (id == string.Empty)
                Debug.LogWarning(this + " has no id");
        }
    }

    // return whether the conditions for this help are met.
    public virtual bool IsTriggered()
    {
        return true;
    }

    // return whether the task has been completed, and to dismiss the dialog.
    public virtual bool IsSatisfied()
    {
        return false;
    }
}
