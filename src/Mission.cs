using UnityEngine;
using System.Collections.Generic;
using FullInspector;

// There should be one of these per scene with enemies

// Responsible for tracking progress, determining wins / rewards
public class Mission : BaseBehavior<FullInspector.FullSerializerSerializer>
{
	public string id;
	public string missionName;
	public string description;
	public Sprite image;
	public string sceneName;

	public List<MissionRating> missionRatings;
	public List<MissionObjective> missionObjectives;

	public int startingMoney = 350;
	public float startingPopulation = 500f;

	// number of stars this mission has achieved
	public int stars;

	// count of how much time we've played this mission.
	public float gameTime;

	private bool gameOver;
	private bool isWon;

	// game speed related
	private int speedIndex;

	private bool paused;

	private static Mission _instance;

	public static Mission Instance {
		get {
			if(_instance == null)
            {
				// lazy load it on the first call
				if(FindObjectsOfType(typeof(Mission)).Length != 1)
				{
					Debug.LogWarning("There should be at most one mission in the scene.");
				}
				_instance = (Mission)FindObjectOfType(typeof(Mission));
			}
			return _instance;
		}
	}

	/// <summary>
	/// The setter clamps to the range of GameData.gameSpeeds, applies the speed and shows a
	/// notification. Pausing uses the stored index.
	/// </summary>
	public int SpeedIndex {
		get { return speedIndex; }
		set {
			// upper bound
			speedIndex = value;
			if(speedIndex > GameData.Instance.gameSpeeds.Count - 1)
				speedIndex = GameData.Instance.gameSpeeds.Count - 1;
			// lower bounds
			if(speedIndex < 0)
				speedIndex = 0;

			Time.timeScale = GameData.Instance.gameSpeeds[speedIndex];
            

            // bottom notification
		    SceneSingleton<GameUICanvas>.Instance.gameNotification.ShowNotification(Time.timeScale.ToString("F1") + "x Speed", Color.green);

        }
	}

	public MissionProgress Progress {
		get { return Player.Instance.GetProgress(id); }
	}


	public bool IsGameOver {
		get { return gameOver; }
		set { gameOver = value;  }
	}

	public bool IsWon {
		get { return isWon; }
	}

	/// <summary>
	/// Unpausing restores the current speed instead of 1x.
	/// </summary>
	public bool Paused {
		get { return paused; }
		set {
			paused = value;
			if(paused)
            {
				Time.timeScale = 0f;
			}
			else
            {
				Time.timeScale = GameData.Instance.gameSpeeds[speedIndex];
			}
		}
	}




	private void Start () {

        // This is necessary to track progress.
		if (gameObject.name != missionName)
			Debug.LogWarning ("Please name gameobject same as mission for clarity.");

        // Reset planet state
		Planet.Instance.Population = startingPopulation;
		Planet.Instance.Money = startingMoney;

		// Defaults to the 1x entry and falls back to index 0 when the list has no 1x speed.
		speedIndex = GameData.Instance.gameSpeeds.IndexOf (1f);

		if (speedIndex < 0)
			speedIndex = 0;

		Paused = false;


		StatsManager.Instance.StartMission (this);
	}

	private void Update()
    {
		// Population is clamped at 0, so equality reliably detects a wiped-out planet. GameOver
		// guards against repeated calls.
		if(Planet.Instance.Population == 0)
			GameOver(false);

        // Cycle through speeds using these arrow keys.
		if(Input.GetKeyDown(KeyCode.RightArrow)) SpeedIndex++;
		if(Input.GetKeyDown(KeyCode.LeftArrow)) SpeedIndex--;

		// Uses scaled time, so gameTime stops while paused and runs faster at higher speeds.
		gameTime += Time.deltaTime;

        // Dev controls for quickly debugging firing 
		DevControls();
	}

	private void DevControls()
    {
		if(Application.isEditor)
        {
			if(Input.GetKey(KeyCode.Escape))
            {
				Planet.Instance.Population = 0f;
			}
			if(Input.GetKeyDown(KeyCode.Alpha1))
            {
				// give all the techs
				foreach(Technology tech in GameData.Instance.technologies)
                {
					SceneSingleton<GameUICanvas>.Instance.technologyList.AddEntry(tech);
				}
			}

			if(Input.GetKeyDown(KeyCode.Alpha4))
            {
			    Planet.Instance.Money += 100;
            }

			if(Input.GetKeyDown(KeyCode.Alpha3))
            {
				Planet.Instance.Population += 100;
			}

			if(Input.GetKeyDown(KeyCode.Alpha8))
            {
				EnemyManager.Instance.CheatToWin();
			}
		}
	}

	// Next objective being next incomplete objective
	public MissionObjective GetNextObjective()
    {
		MissionProgress progress = Player.Instance.GetProgress(id);
		foreach(MissionObjective objective in progress.mission.missionObjectives)
        {
			if(!progress.objectivesCompleted.Contains(objective))
				return objective;
		}
		return null;
	}

	/// <summary>
	/// Runs only once per mission. It shows the dialog, computes stars, saves progress on a win and
	/// reports analytics.
	/// </summary>
	public void GameOver(bool win = false) {
		if(!IsGameOver) {
			// Unpausing restores timeScale before the game-over dialog appears.
			Paused = false;
			IsGameOver = true;
			isWon = win;

			GameObject instance = Instantiate(SceneSingleton<GameUICanvas>.Instance.gameOverDialog) as GameObject;
			GameOver instanceDialog = instance.GetComponent<GameOver>();
			instanceDialog.Won = win;

			// victory points = total population.
			int victoryPoints = (int)Planet.Instance.Population;


			// Calculate stars
			foreach(MissionRating rating in missionRatings)
            {
				// Stars only ever increase. The highest rating whose population threshold is met
				// wins, regardless of list order.
				if(rating.minPopulation <= victoryPoints && rating.stars > stars)
					stars = rating.stars;
			}

            // Check for objectives
            foreach(MissionObjective objective in missionObjectives) {
                objective.Evaluate();
            }

			string objectiveText = string.Empty;

			// Only persist progress; notify player upon success.
			if(win)
			{

				// if bestStars for this mission less than stars, update
				MissionProgress progress = Player.Instance.GetProgress(id);
				if(stars > progress.bestStars)
				{
					progress.bestStars = stars;
				}

				List<MissionObjective> completedObjectives = Player.Instance.SaveProgress(this);
				if(completedObjectives.Count > 0)
				{
					if(completedObjectives.Count == 1)
						objectiveText = "You've unlocked a reward:";
					else objectiveText = "You've unlocked rewards!";
					foreach(MissionObjective objective in completedObjectives)
						objectiveText += "\n" + objective.completedDescription;
				}

				Fireworks(stars);
			}

			// If nothing was unlocked, display the next objective
			MissionObjective nextObjective = GetNextObjective();
			// The next reward is shown only when nothing was unlocked this time.
			if(nextObjective != null && objectiveText == string.Empty)
			{
				objectiveText = "Next reward:\n" + nextObjective.description;
			}


			instanceDialog.VictoryPoints(victoryPoints, stars, objectiveText);

			// Track events around in cloud
			StatsManager.Instance.EndMission(this, win, victoryPoints);
		}

	}

	private void Fireworks(int stars)
    {
		int fireworks = 0;
		foreach(Structure structure in Planet.Instance.structures)
        {
			// Spawns at most two fireworks per star, one for each non-empty structure.
			if(!(structure is EmptyStructure) && fireworks < stars * 2)
            {
				Instantiate(GameData.Instance.fireworkPrefab, structure.transform.position, Quaternion.identity);
				fireworks++;
			}
		}
	}
}
