/*
 * Sends mission lifecycle events to Unity Analytics and keeps spending totals for each weapon.
 * Awake starts the SDK with the configured project id, so the CustomEvent calls in TitleScreen,
 * StartMission and EndMission depend on it having run first. Each of these calls builds a
 * dictionary tagged with the release number and logs the result it gets back. Weapon stats live in
 * a dictionary keyed by item name, and each entry is created the first time it is looked up.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;
using FullInspector;

public class StatsManager : BaseBehavior
{
    public string unityAnalyticsProjectId;
    private static StatsManager _instance;
    public Dictionary<string, WeaponStat> weaponStats = new Dictionary<string, WeaponStat>();

    public static StatsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // lazy load it on the first call
                if (FindObjectsOfType(typeof(StatsManager)).Length != 1)
                {
                    Debug.LogWarning("There should be exactly one object with this component per scene.");
                }
                // Keeps whichever instance FindObjectOfType returns, even when the count warning
                // has fired, and caches it from then on.
                _instance = (StatsManager)FindObjectOfType(typeof(StatsManager));
            }
            return _instance;
        }
    }

    /// <summary>
    /// Awake runs before Start, so StartMission, which is called from Mission.Start, finds the SDK
    /// already started.
    /// </summary>
    protected override void Awake()
    {
        Debug.Log("Starting analytic with id " + unityAnalyticsProjectId);
        UnityAnalytics.StartSDK(unityAnalyticsProjectId);
    }

    public void TitleScreen()
    {
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData["release_number"] = GameData.Instance.releaseNumber;

        AnalyticsResult result = UnityAnalytics.CustomEvent("Title Screen", eventData);
        Debug.Log(result);

    }

    public void StartMission(Mission mission)
    {
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData["mission_name"] = mission.name;
        eventData["release_number"] = GameData.Instance.releaseNumber;

        AnalyticsResult result = UnityAnalytics.CustomEvent("Start Mission", eventData);
        Debug.Log(result);

    }

    public void EndMission(Mission mission, bool win, float pop)
    {
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData["mission_name"] = mission.name;
        eventData["release_number"] = GameData.Instance.releaseNumber;
        eventData["win"] = win;
        // Mission.GameOver passes its victory points here, which is the population truncated to an
        // int, widened back to a float.
        eventData["population"] = pop;

        AnalyticsResult result = UnityAnalytics.CustomEvent("End Mission", eventData);
        Debug.Log(result);
    }

    /// <summary>
    /// Never returns null: an unknown name gets a zeroed WeaponStat added, so repeated calls share
    /// one object.
    /// </summary>
    public WeaponStat GetWeaponStat(string name)
    {
        if (!weaponStats.ContainsKey(name))
            weaponStats[name] = new WeaponStat(name);
        return weaponStats[name];
    }

    // If the structure has a weapon, update total damage.
    public void BoughtStructure(Structure structure)
    {
        Weapon weapon = structure.GetComponent<Weapon>();
        if (weapon != null)
        {
            // Only structures that carry a Weapon component add to spending, and cost builds up
            // per item name; for example, buying two towers costing 50 each gives spent 100.
            WeaponStat tstat = GetWeaponStat(structure.itemName);
            tstat.spent += structure.cost;
        }
    }

}
// simple structure to hold tower stats
[System.Serializable]
public class WeaponStat
{
    public string name;
    public int spent;
    public float seconds;
    public float damage;
    public float dps;
    public float efficiency;
    public WeaponStat(string name)
    {
        this.name = name;
        this.spent = 0;
        this.damage = 0;
    }
}
public class AnalyticsEvent
{
    public string missionName;
    public bool win;
    public int population;
}
