/*
 * A scene singleton that starts and tracks research. StartResearch instantiates a technology
 * prefab under the manager and records the copy by item name. The copy's own Update runs the timer
 * and calls CompleteResearch, which adds any unlocked structure, technology or power-up to the
 * game UI. HasTechnology reports whether a named technology has finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class TechnologyManager : MonoBehaviour 
{
    private static TechnologyManager _instance;

    private Dictionary<string, Technology> technologyDict = new Dictionary<string, Technology>();

    public static TechnologyManager Instance
    {
        get
        {
            if (_instance != null)
            {
                return _instance;
            }

            // The instance is found on first access and cached; finding zero or several managers
            // only logs a warning.
            if (FindObjectsOfType(typeof(TechnologyManager)).Length != 1)
            {
                Debug.LogWarning("There should be exactly one object with a TechnologyManager component in the scene.");
            }

            _instance = (TechnologyManager)FindObjectOfType(typeof(TechnologyManager));
            return _instance;
        }
    }

    public bool CanResearch(GameObject technologyPrefab)
    {
        if (technologyPrefab == null)
        {
            return false;
        }

        Technology tech = technologyPrefab.GetComponent<Technology>();
        // A technology already started, whether finished or not, cannot be researched again, and
        // one costing more than the planet's money is refused.
        if (technologyDict.ContainsKey(tech.itemName))
        {
            return false;
        }

        if (tech.cost > Planet.Instance.Money)
        {
            return false;
        }

        return true;
    }

    public void StartResearch(GameObject technologyPrefab)
    {
        Technology tech = technologyPrefab.GetComponent<Technology>();
        // A duplicate start only warns; it still creates a new copy and replaces the dictionary
        // entry.
        if (technologyDict.ContainsKey(tech.itemName))
        {
            Debug.LogWarning("Research already started on " + tech.itemName);
        }

        Debug.Log("Researching " + tech);

        GameObject t = Instantiate(technologyPrefab) as GameObject;
        t.transform.parent = gameObject.transform;

        // The instantiated copy, not the prefab, is stored, so its progress and IsResearched
        // reflect the running research.
        technologyDict[tech.itemName] = t.GetComponent<Technology>();
    }

    public void CompleteResearch(Technology tech)
    {
        // Each unlock is checked on its own, so a technology can unlock any mix of the three.
        if (tech.structureUnlocked != null)
        {
            SceneSingleton<GameUICanvas>.Instance.structureList.AddEntry(tech.structureUnlocked.GetComponent<Structure>());
        }

        if (tech.techologyUnlocked != null)
        {
            SceneSingleton<GameUICanvas>.Instance.technologyList.AddEntry(tech.techologyUnlocked.GetComponent<Technology>());
        }

        if (tech.powerUpUnlocked != null)
        {
            // A fresh power-up copy is made and parented to the player before it is listed.
            GameObject p = Instantiate(tech.powerUpUnlocked) as GameObject;
            p.transform.parent = Player.Instance.transform;
            PowerUp powerUp = p.GetComponent<PowerUp>();
            SceneSingleton<GameUICanvas>.Instance.powerUpList.AddEntry(powerUp);
        }
    }

    public Technology GetTechnology(string techName)
    {
        // Returns the running copy, or null for a name never started.
        if (technologyDict.ContainsKey(techName))
        {
            return technologyDict[techName];
        }

        return null;
    }

    public bool HasTechnology(string techName)
    {
        // A technology still in progress returns false, as does a name that was never started.
        if (technologyDict.ContainsKey(techName))
        {
            return technologyDict[techName].IsResearched;
        }

        return false;
    }
}
