/*
 * Runs one timed round. It counts down remainingTime, spawns targets around this object's position
 * in three distance bands and keeps a count per band. It also scores hits through GameStatistics
 * and owns the paused and game-over flags that GUIScript and KeyControl read. Pausing sets
 * Time.timeScale to 0. When time runs out it sets gameOver and toggles the pause, after which
 * Update does nothing more.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelLogic : MonoBehaviour {
    // User configurable:
    public Transform targetPrefab;

    public int roundTime = 300;

    public int targetsLimit = 10;

    public float targetSpawnSpeed = 0.2f;

    /// <summary>
    /// Minimum and maximum spawn distance for each band; the row index is the band number stored as
    /// each target's dictionary value.
    /// </summary>
    float[,] RANGE_DISTANCES = new float[,] { {10, 20 }, { 20, 50 }, { 50, 80 } };
    const int RANGE_COUNT = 3;

    /// <summary>
    /// Maps each live target to its band; GUIScript reads it to draw the radar.
    /// </summary>
    Dictionary<GameObject, int> targets;

    int[] targetRangeCount = new int[RANGE_COUNT];

    float remainingTime;

    AudioSource movingAudio;
	
	GameStatistics statistics;
	
	bool cursorLocked = true;
	
    bool paused;
    bool gameOver;

    // Initialization			
    void Start() {
        // Time.timeScale is global and survives a scene load, so it is reset here in case the
        // level was reloaded from a paused menu.
        Time.timeScale = 1.0f;
        remainingTime = roundTime;
        targets = new Dictionary<GameObject, int>();

        for (int i = 0; i < RANGE_COUNT; i++) {
            targetRangeCount[i] = 0;
        }

        if (movingAudio == null) {
            movingAudio = GameObject.Find("MovingObject").AddComponent("AudioSource") as AudioSource;
        }

		if (statistics == null) {
			statistics = ScriptableObject.CreateInstance<GameStatistics>();
		}
    }

    public Dictionary<GameObject,int> GetTargets() {
        return targets;
    }

    void OnGUI() {
    }
	
	// Update:
	void Update() {
        if (gameOver) {
            return;
        }
        // Decrement remaining time
		remainingTime -= Time.deltaTime;

        if (remainingTime <= 0) {
            gameOver = true;
            // Pausing here also unlocks and shows the cursor for the game-over menu.
            TogglePause();
        }

		// Target generation
		if (ShouldSpawnTarget()) {
            // Scan for the range with smallest amount of targets
		    int rangeSelect = 0;

            // Picks the band with the fewest targets, and ties keep the lowest index; for example,
            // counts {2, 1, 1} choose band 1.
            for (int i = 0; i < RANGE_COUNT; i++) {
                if (targetRangeCount[i] < targetRangeCount[rangeSelect]) {
                    rangeSelect = i;
                }
            }

			GameObject newTarget = SpawnNewTarget(rangeSelect);
			// The handler passes no ball, so a state change removes the target from tracking
			// without adding score.
			newTarget.GetComponent<TargetSpawnScript>().StateChange += 
                delegate(GameObject tgt) { TargetDestroyed(tgt, null); };
			targets.Add(newTarget, rangeSelect);
            targetRangeCount[rangeSelect]++;
		}
	}

    
    bool ShouldSpawnTarget() {
        if (targets == null) {
            return false;
        }

        // There must be at least one target at all times
        if (targets.Count == 0) {
            return true;
        }

        if (targets.Count < targetsLimit) {
            // Below the limit, a spawn happens with probability targetSpawnSpeed times deltaTime
            // per frame, which is about 0.2 spawns per second by default.
            return Random.value < (targetSpawnSpeed * Time.deltaTime);
        }
        
        return false;
    }

    float GetRandomRangeDistance(int rangeNum) {
        float minDist = RANGE_DISTANCES[rangeNum, 0];
        float maxDist = RANGE_DISTANCES[rangeNum, 1]; 
        return Random.Range(minDist, maxDist);
    }

    GameObject SpawnNewTarget(int rangeNum) {
        float targetSize = targetPrefab.localScale.y;
        float range = GetRandomRangeDistance(rangeNum);

        // Calculate random position as an offset from the level logic center
        float angle = Random.value * 2 * Mathf.PI;
        float x = transform.position.x + range * Mathf.Cos(angle);
        float z = transform.position.z + range * Mathf.Sin(angle);
        Vector3 position = new Vector3(x, targetSize / 2f, z);

        // Calculate facing direction relative to the level logic center and construct the
        // actual target
        float facingDir = Mathf.Atan2(position.x-transform.position.x, position.z-transform.position.z) / Mathf.PI * 180 + 180;
        // The heading is the bearing from the centre to the target plus 180 degrees, so each
        // target faces the centre.
        return ((Transform)Instantiate(targetPrefab, position, Quaternion.Euler(0f, facingDir, 0.0f))).gameObject;
    }

    public int GetRemainingTime() {
        // Truncates to whole seconds and never returns less than 0.
        return remainingTime > 0 ? (int)remainingTime : 0;
    }

	// Target has been destroyed
	public void TargetDestroyed(GameObject target, GameObject ball) {
        int rangeNum = targets[target];

		if (targets.Remove(target)) {
            // The band count is decremented only when the target was actually removed.
            targetRangeCount[rangeNum]--;
        }

        // Increment score if a ball was involved
		if (ball) {
            // Score grows with the distance from this object at 5 points per unit; for example, 30
            // units gives 150.
            float distance = (target.transform.position - transform.position).magnitude;
            float multiplier = 1;
            int score = (int)(distance * 5 * multiplier);
			statistics.HitTarget(distance, score, rangeNum);
		}
	}

    public bool PlayDistantSound(AudioClip clip, Transform audioTransform) {
        if (!movingAudio) {
            return false;
        }
        Transform t = movingAudio.transform;
        // One shared source is moved to the given position before playing, so the clip is heard
        // from there.
        t.position = audioTransform.position;
        movingAudio.PlayOneShot(clip);
        return true;
    }

	public GameStatistics GetStatistics() {
		return statistics;
	}

    public void ShotMade() {
        statistics.ShotMade();
    }

    public void ResumeGame() {
        // Forcing paused to true before toggling makes the result unpaused whatever the previous
        // state.
        paused = true;
        TogglePause();
    }

    public void PauseGame() {
        // Ignored when already paused or over, so this call can never unpause.
        if (!paused && !gameOver) {
            TogglePause();
        }
    }

    public void TogglePause() {
        paused = !paused;
        Screen.lockCursor = !paused;
        Screen.showCursor = paused;
        // A timeScale of 0 freezes Time.time and physics while paused; the main camera's depth is
        // raised to 2 at the same time.
        Time.timeScale = paused ? 0 : 1;
        Camera.main.depth = paused ? 2 : 0;
    }

    public bool IsPaused() {
        return paused;
    }

    public bool IsOver() {
        return gameOver;
    }
	
	void OnMouseDown() {
		Screen.lockCursor = true;
	}
}
