/*
 * Holds one score object per player, addressed by player number minus one, so player 1 is index 0.
 * The judge adds round scores and halves through it and bumps counters that come in pairs: a
 * per-turn count, which ChangePlayer clears for the incoming player, and a game total.
 */
using UnityEngine;

public class HideAndSeekScoreManager : MonoBehaviour
{
    private HideAndSeekScore[] mScoreArray;

    public void Init() {
        this.mScoreArray = new HideAndSeekScore[GBB.player_num];
        for (int i = 0; i < this.mScoreArray.Length; i++) {
            var score = new HideAndSeekScore();
            this.mScoreArray[i] = score;
        }
    }

    public HideAndSeekScore[] GetScoreArray() {
        return this.mScoreArray;
    }

    public HideAndSeekScore GetPlayerScore(int playerNumber) {
        var playerIndex = playerNumber - 1;
        return this.mScoreArray[playerIndex];
    }

    /// <summary>
    /// This overload returns the player's per-round scores, not the player array.
    /// </summary>
    public int[] GetScoreArray(int playerNumber) {
        var score = this.GetPlayerScore(playerNumber);
        return score.RoundScoreArray;
    }

    public void AddScore(int playerNumber, int roundCount, int score) {
        var hideAndSeekScore = this.GetPlayerScore(playerNumber);
        hideAndSeekScore.AddScore(score, roundCount);
    }

    public void AddHalf(int playerNumber, int roundCount) {
        var hideAndSeekScore = this.GetPlayerScore(playerNumber);
        hideAndSeekScore.AddHalf(roundCount);
    }

    public void IncrementFindAnimalCount(int playerNumber) {
        var score = this.GetPlayerScore(playerNumber);
        score.FindAnimalCount++;
        score.FindAnimalTotalCount++;
    }

    public void IncrementHitTargetCount(int playerNumber) {
        var score = this.GetPlayerScore(playerNumber);
        score.HitTargetCount++;
        score.HitTargetTotalCount++;
    }

    public void IncrementPenaltyCount(int playerNumber) {
        var score = this.GetPlayerScore(playerNumber);
        // PenaltyCount has no per-turn partner and is never reset here.
        score.PenaltyCount++;
    }

    public void ChangePlayer(int changedPlayerNumber) {
        var score =
            this.GetPlayerScore(changedPlayerNumber);
        score.FindAnimalCount = 0;
        score.HitTargetCount = 0;
    }

    /// <summary>
    /// Replaces each entry, by index, with the Clone result from the reverse snapshot; the input
    /// must not be longer than the array made in Init.
    /// </summary>
    public void RoundReverse(HideAndSeekScore[] scoreArray) {
        for (int i = 0; i < scoreArray.Length; i++) {
            this.mScoreArray[i] = scoreArray[i].Clone();
        }
    }
}
