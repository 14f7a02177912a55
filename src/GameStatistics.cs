/*
 * Holds one level's running score, the number of balls fired and one CannonShot per hit. Accuracy
 * is hits divided by balls fired, so 3 hits from 4 shots gives 0.75, and it is 0 before any shot.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStatistics : ScriptableObject {
    List<CannonShot> shots;
    int score;
    int ballsFired;

    public GameStatistics() {
        shots = new List<CannonShot>();
    }

    public void Reset() {
        shots.Clear();
        score = 0;
        ballsFired = 0;
    }

    public int GetScore() {
        return score;
    }

    public float GetAccuracy() {
        return ballsFired > 0 ? (float)shots.Count / (float)ballsFired : 0;
    }

    public void ShotMade() {
        ballsFired++;
    }

    public void HitTarget(float distance, int score, int category) {
        this.score += score;
        shots.Add(new CannonShot(true, distance, score, category));
    }
}
