/*
 * Sends enemy waves in list order and ends the mission as won once all are out and cleared. Update
 * adds frame time to waveTimer until it reaches the current wave's delay. It then starts one
 * SpawnEnemy coroutine per enemy in the wave, each after a random wait, and resets the timer.
 * queuedCount and the children of enemySpawn together tell Update when nothing is left, so spawned
 * enemies must stay parented there. Enemies register themselves in the enemies list, and Update
 * drops the ones that have been destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class EnemyManager : FullInspector.BaseBehavior {
	public Transform enemySpawn;
	public float spread;
	public float delaySpread;
	
	//How close two units can be to spawn in the same place.
	public float overlapDistance = 1;

	/// <summary>
	/// waveTimer restarts when each wave is sent, so a wave's delay counts from the previous wave.
	/// For example, delays 5 and 10 send the first wave at 5 seconds and the second at 15.
	/// </summary>
	public List<EnemyWave> waves = new List<EnemyWave>();
	
	public List<Enemy> enemies;

	protected EnemyManager() {
	}
	
	public static EnemyManager Instance {
		get {
			// Finds the manager on first use and caches it. If the scene holds zero or several
			// managers, it logs a warning and keeps whichever one FindObjectOfType returns.
			if (!_instance) {
				if (FindObjectsOfType(typeof(EnemyManager)).Length != 1) {
					Debug.LogWarning("There should be exactly one object with a EnemyManager component " +
					                 "in the scene.");
				}
				_instance = (EnemyManager)FindObjectOfType (typeof(EnemyManager));
			}
			return _instance;
		}
	}
	static EnemyManager _instance;
	
	// Use this for initialization
	void Start () {
		mission = GetComponent<Mission>();
		if (mission == null) {
			Debug.LogWarning("Enemies aren't attached to an object with a mission component.");
		}
	}

	public void CheatToWin() {
		// Putting currentWave past the end stops any further waves. Update then calls GameOver
		// once the spawn children are gone and no spawns are still queued.
		currentWave = waves.Count;
		foreach(Transform t in enemySpawn) {
			Destroy(t.gameObject);
		}
	}
	
	private Mission mission;
	private int currentWave = 0;
	private float waveTimer = 0;
	private int queuedCount = 0;
	
	// Update is called once per frame
	void Update () {
		if (currentWave < waves.Count) {
			EnemyWave wave = waves[currentWave];
			if (waveTimer >= wave.delay) {
				for (int i = 0; i < wave.count; i++) {
					float d = Random.Range(0, delaySpread);
					StartCoroutine(SpawnEnemy(wave.enemy, d));
				}
				Debug.Log("Sending wave " + currentWave);
				
				// This is counted before currentWave is incremented. With 3 waves the notices read
				// "3 Waves Left", then "2 Waves Left", then "Last Wave".
				int wavesRemaining = waves.Count - currentWave;
				if (wavesRemaining == 1) {
					SceneSingleton<GameUICanvas>.Instance.gameNotification.ShowNotification("Last Wave", Color.green);
				} else {
					SceneSingleton<GameUICanvas>.Instance.gameNotification.ShowNotification(wavesRemaining + " Waves Left", Color.red);
				}
				
				currentWave++;
				waveTimer = 0;
			}
		} else if (enemySpawn.childCount == 0 && queuedCount == 0) {
			mission.GameOver(true);
		}
		
		
		
		for(int i = enemies.Count-1; i >= 0; i--) {
			// Unity objects compare equal to null once destroyed, so this removes enemies that
			// have been killed.
			if(enemies[i] == null || enemies[i].gameObject == null) {
				enemies.RemoveAt(i);
			}
		}
		
		waveTimer += Time.deltaTime;
	}
	
	IEnumerator SpawnEnemy(GameObject prefab, float delay) {
		// The counter goes up before the wait, so the game-over check cannot fire while a spawn is
		// still pending.
		queuedCount++;
		yield return new WaitForSeconds(delay);
		
		//Try to spawn the new enemy somewhere where it won't overlap with others.
		Vector3 spawnPoint = enemySpawn.position;
		bool valid = false;
		int attempts = 0;
		// Tries up to three random x offsets within spread and accepts the first one with no Enemy
		// collider within overlapDistance. If all three fail, the last offset is used anyway.
		while(!valid && attempts < 3) {
			spawnPoint = enemySpawn.position;
			spawnPoint.x += Random.Range(-spread, spread);
			
			Collider[] candidates = Physics.OverlapSphere(spawnPoint, overlapDistance);
			valid = true;
			foreach(Collider candidate in candidates) {
				if (candidate.GetComponent<Enemy>() != null) {
					valid = false;
				}
			}
			attempts++;	
		}
		if (attempts > 1) {
			Debug.Log("Took " + attempts + " attempts to place " + prefab);
		}
		//Spawn in any warp in effect, if given.
		Enemy e = prefab.GetComponent<Enemy>();
		if (e.warpInEffect != null) {
			Instantiate(e.warpInEffect, spawnPoint, Quaternion.identity);
			// The enemy appears 0.2 seconds after its warp effect starts.
			yield return new WaitForSeconds(0.2f);
		}

		GameObject go = Instantiate(prefab) as GameObject;
		go.transform.parent = enemySpawn;
		go.transform.localPosition = Vector3.zero ;
		go.transform.position = spawnPoint;
		
		queuedCount--;
	}
}

[System.Serializable]
public class EnemyWave {
	public GameObject enemy;
	public int count;
	public int delay;
}
