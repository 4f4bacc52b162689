/*
 * Holds the player's saved progress. Awake builds a MissionProgress for each mission in GameData
 * from PlayerPrefs keys "<id>_stars" and "<id>_unlocked" and each objective's PrefsId, and
 * starting missions are always unlocked. When the GameUICanvas singleton exists, techs saved as
 * "tech_<id>" are added to startingTechs, and Start lists the starting structures in the UI. After
 * a mission, SaveProgress records newly satisfied objectives, applies their unlocks, writes stars,
 * and flushes PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using FullInspector;

public class Player : BaseBehavior {
    public List<Mission> startingMissions;
    public List<Technology> startingTechs;
    public List<Structure> startingStructures;

    private Dictionary<string, Mission> missionDict = new Dictionary<string, Mission>();
    private Dictionary<string, MissionProgress> missionProgressions = new Dictionary<string, MissionProgress>();

    /// <summary>
    /// Overwritten on every Instance access; it is not used to cache the lookup.
    /// </summary>
    private static Player _instance;
    
    public static Player Instance {
        get {
            // Each access scans the scene twice and warns unless exactly one Player exists. It
            // returns whichever one FindObjectOfType finds, or null if there is none.
            if (FindObjectsOfType(typeof(Player)).Length != 1) {
                Debug.LogWarning("There should be exactly one object with a Player component in the scene.");
            }
            _instance = (Player)FindObjectOfType(typeof(Player));
            return _instance;
        }
    }

    protected override void Awake() {
        base.Awake();
        foreach (Mission mission in GameData.Instance.missions) {
            MissionProgress progress = new MissionProgress();
            progress.mission = mission;
            // GetInt returns 0 for a missing key, so an unplayed mission starts at 0 best stars.
            progress.bestStars = PlayerPrefs.GetInt(mission.id + "_stars");
            if (startingMissions.Contains(mission)) {
                progress.unlocked = true;
            }
            // Either a starting mission or a saved flag unlocks the mission; nothing here locks it
            // again.
            if (PlayerPrefs.GetInt(mission.id + "_unlocked") > 0) {
                progress.unlocked = true;
            }
            foreach (MissionObjective objective in mission.missionObjectives) {
                if(PlayerPrefs.GetInt(objective.PrefsId) > 0) {
                    progress.objectivesCompleted.Add(objective);
                }
            }
            // Assigning by indexer means a repeated mission id replaces the earlier entry.
            missionProgressions[mission.id] = progress;
            missionDict[mission.id] = mission;
        }
        // Saved techs are loaded only where the GameUICanvas singleton exists.
        if (SceneSingleton<GameUICanvas>.Instance != null) {
            foreach (Technology tech in GameData.Instance.technologies) {
                if (PlayerPrefs.GetInt("tech_" + tech.id) > 0) {
                    startingTechs.Add(tech);
                }
            }
        }
    }

    void Start() {
        if (SceneSingleton<GameUICanvas>.Instance != null) {
            foreach (Structure s in startingStructures) {
                SceneSingleton<GameUICanvas>.Instance.structureList.AddEntry(s);
            }
        }
    }

    public void DismissHelp(string helpId) {
        PlayerPrefs.SetInt("helpseen_" + helpId, 1);
    }

    public bool IsHelpSeen(string helpId) {
        // Checks whether the key exists, not its value, so any stored value counts as seen.
        return PlayerPrefs.HasKey("helpseen_" + helpId);
    }

    public MissionProgress GetProgress(string missionId) {
        if (missionProgressions.ContainsKey(missionId)) {
            return missionProgressions[missionId];
        }
        // Returns null for an id not loaded in Awake.
        return null;
    }

    public void UnlockMission(Mission mission) {
        // Only missions that Awake loaded from GameData can be unlocked; others just log a
        // warning.
        if (missionProgressions.ContainsKey(mission.id)) {
            PlayerPrefs.SetInt(mission.id + "_unlocked", 1);
            missionProgressions[mission.id].unlocked = true;
            Debug.Log(mission.id + " unlocked");
        } else {
            Debug.LogWarning("No such mission '" + mission.id + "'");
        }
    }

    public void UnlockTech(Technology tech) {
        // Contains guards against adding a tech twice and against rewriting its PlayerPrefs key.
        if (startingTechs.Contains(tech)) {
            Debug.Log("Already unlocked " + tech);
            return;
        }
        PlayerPrefs.SetInt("tech_" + tech.id, 1);
        startingTechs.Add(tech);
    }

    public List<MissionRating> GetUnlockedRewards(MissionProgress progress, int stars) {
        List<MissionRating> result = new List<MissionRating>();

        foreach (MissionRating rating in progress.mission.missionRatings) {
            // A rating is included if its stars are within what was earned and above the previous
            // best. Example: best 1 and earned 3 returns the 2-star and 3-star ratings.
            if (rating.stars <= stars && rating.stars > progress.bestStars) {
                result.Add(rating);
            }
        }
        return result;
    }

    public List<MissionObjective> SaveProgress(Mission mission) {
        List<MissionObjective> completedObjectives = new List<MissionObjective>();
        int bestStars = PlayerPrefs.GetInt(mission.id + "_stars");

        // GetProgress returns null for a mission that Awake did not load.
        MissionProgress progress = GetProgress(mission.id);
        if (progress.unlocked) {
            PlayerPrefs.SetInt(progress.mission.id + "_unlocked", 1);
        }
        foreach (MissionObjective objective in mission.missionObjectives) {
            if (objective.IsSatisfied) {
                // Objectives already completed are skipped, so their rewards are granted only once
                // and they are left out of the returned list.
                if (progress.objectivesCompleted.Contains(objective)) {
                    Debug.Log("Objective already completed.");
                    continue;
                }
                progress.objectivesCompleted.Add(objective);
                completedObjectives.Add(objective);
                PlayerPrefs.SetInt(objective.PrefsId, 1);

                if (objective.missionUnlocked) {
                    UnlockMission(objective.missionUnlocked);
                }
                if (objective.techUnlocked) {
                    UnlockTech(objective.techUnlocked);
                }
            }
        }
        // Writes the bestStars held in memory; this method does not update that value itself.
        PlayerPrefs.SetInt(progress.mission.id + "_stars", progress.bestStars);
        PlayerPrefs.Save();
        // Contains only the objectives completed for the first time in this call.
        return completedObjectives;
    }
}
