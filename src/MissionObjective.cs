/*
 * Represents one mission objective. The base Evaluate marks it satisfied once the current Mission
 * is won with at least minimumStars, and subclasses replace that test. Player reads IsSatisfied in
 * SaveProgress, stores completion under PrefsId, and grants missionUnlocked and techUnlocked the
 * first time.
 */
using UnityEngine;

public class MissionObjective : MonoBehaviour {
    public string id;
    public string description;
    public string completedDescription;
    public int minimumStars;
    private Mission mission;
    
    public Mission missionUnlocked;
    public Technology techUnlocked;

    public bool isSatisfied = false;

    public string PrefsId {
        get {
            // PlayerPrefs key for completion; for example, id "a" gives "a_complete".
            return id + "_complete";
        }
    }

    public virtual bool IsSatisfied {
        get {
            return isSatisfied;
        }
    }

    public virtual void Evaluate() {
        if (Mission.Instance != null && Mission.Instance.IsWon && Mission.Instance.stars >= minimumStars) {
            // Evaluate only ever sets the flag, so once satisfied the objective stays satisfied
            // for the life of this object.
            isSatisfied = true;
        }
    }

    virtual protected void Start() {
        if (Mission.Instance != null) {
            mission = Mission.Instance;
        }
    }
}
