/*
 * Keeps the round reverse snapshot. The judge's PreCache calls copy game info, scores and targets
 * here before a turn's first throw, and the judge's RoundReverse reads them back. A reverse
 * request from the dialog is passed on to DartsManager.
 */
using UnityEngine;

public class HideAndSeekRoundReverseManager : MonoBehaviour {
    private void OnEnable() {
        RoundReverseDialog.roundReverseEvent += RoundReverseEvent;
    }

    private void OnDisable() {
        RoundReverseDialog.roundReverseEvent -= RoundReverseEvent;
    }

    private void RoundReverseEvent() {
        DartsManager.instance.RoundReverse();
    }

    public HideAndSeekScore[] ScoreArray { get; private set; }
    public HideAndSeekGameInfo GameInfo { get; private set; }
    public HideAndSeekTarget[] TargetArray { get; private set; }

    /// <summary>
    /// Must run before any PreCache call, because those fill the arrays sized here: one score per
    /// player and 12 targets, matching the target manager's layout.
    /// </summary>
    public void Init() {
        this.ScoreArray = new HideAndSeekScore[GBB.player_num];
        for (int i = 0; i < this.ScoreArray.Length; i++) {
            var score = new HideAndSeekScore();
            this.ScoreArray[i] = score;
        }
        this.TargetArray = new HideAndSeekTarget[12];
        for (int i = 0; i < this.TargetArray.Length; i++) {
            var target = new HideAndSeekTarget();
            this.TargetArray[i] = target;
        }
        this.GameInfo = new HideAndSeekGameInfo();
    }

    /// <summary>
    /// The input must not be longer than the array made in Init.
    /// </summary>
    public void PreCacheScoreArray(HideAndSeekScore[] scoreArray) {
        for (int i = 0; i < scoreArray.Length; i++) {
            this.ScoreArray[i] = scoreArray[i].Clone();
        }
    }

    public void PreCacheTargetArray(HideAndSeekTarget[] targetArray) {
        for (int i = 0; i < targetArray.Length; i++) {
            this.TargetArray[i] = targetArray[i].Clone();
        }
    }

    public void PreCacheGameInfo(HideAndSeekGameInfo gameInfo) {
        this.GameInfo = gameInfo.Clone();
    }
}
