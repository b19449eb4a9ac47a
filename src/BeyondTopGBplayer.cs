/*
 * Tracks one player's state in a round-based mode where each turn must reach a target score. It
 * holds the running Score, the target OverCountScore, the accumulated Point, the hearts, and a
 * per-round clear record. SetResetScore copies the live values into the *Cache fields at the start
 * of a turn, so ReverseValues can roll a round back to that point. GamePlay has its own cache
 * pair, driven by ReverseGamePlayFlag and ResetGamePlayFlag. At the end, CreateTotalPoint combines
 * Point with a bonus for the hearts left.
 */
using System.Collections.Generic;
using TeldaDor;

public class BeyondTopGBplayer
{
    public int Score;
    public int Point;
    /// <summary>
    /// Snapshot of Point taken by SetResetScore; ReverseValues restores Point from it.
    /// </summary>
    private int PointCache;
    public int OverCountScore;
    private int OverCountScoreCache;
    public int HeartCount;
    private int HeartCountCache;
    public bool GamePlay;
    private bool GamePlayCache;
    public int TotalPoint;
    /// <summary>
    /// One slot per round, indexed round - 1: null means undecided, true means cleared (AddPoint),
    /// false means missed (DownHeartCount).
    /// </summary>
    private List<object> mClearRecord = new List<object>();

    public BeyondTopGBplayer()
    {
        Init();
    }

    private void Init()
    {
        this.PointCache = this.Point = this.Score = 0;
        this.OverCountScore = this.OverCountScoreCache = 0;
        SetHeartCount(6);
        this.GamePlay = this.GamePlayCache = true;
        this.TotalPoint = 0;
        this.mClearRecord.Clear();
        // The list is sized from GM.GJ.MaxRound at construction, so MaxRound must already be set;
        // the controller sets it to 10 before creating players.
        for (int i = 0; i < GM.GJ.MaxRound; i++)
        {
            this.mClearRecord.Add(null);
        }
    }

    public void FristPlayerStart(int OverCount)
    {
        this.OverCountScoreCache = this.OverCountScore = OverCount;
        this.StartRound(OverCount);
    }

    public void SetHeartCount(int life)
    {
        HeartCount = HeartCountCache = life;
    }

    public void StartRound(int OverCount)
    {
        // The target for this turn is whatever the caller passes; the controller passes the
        // previous player's Score for the turn.
        this.OverCountScore = OverCount;
        this.Score = 0;
    }

    public void SetResetScore()
    {
        this.OverCountScoreCache = this.OverCountScore;
        this.PointCache = this.Point;
        this.HeartCountCache = this.HeartCount;
    }

    public void AddScore(int score)
    {
        this.Score += score;
    }

    public void AddPoint(int round)
    {
        // Only the excess over the target earns points, in whole tens, e.g. Score 57, target 30:
        // 27 over, 27 / 10 = 2 points (integer division drops the 7).
        int point = this.Score - this.OverCountScore;
        Log.i(point + "= Score(" + Score + ") - OverCountScore(" + OverCountScore + ")");
        if (point <= 0)
        {
            point = 0;
        }
        int calc = point / 10;
        Log.i(calc + "= calc(" + point + ") / 10");
        this.Point += calc;
        Log.i("Point:" + Point);
        mClearRecord[round - 1] = true;
    }

    public void DownHeartCount(int round)
    {
        // Losing the last heart, or going below zero, takes the player out of play, which
        // GetNextActivePlayerIndex then respects.
        this.HeartCount--;
        if (HeartCount <= 0)
        {
            GamePlay = false;
        }
        mClearRecord[round - 1] = false;
    }

    public void ReverseValues(int round)
    {
        this.OverCountScore = OverCountScoreCache;
        // Score is zeroed rather than restored, and the round's record slot goes back to
        // undecided.
        this.Score = 0;
        this.Point = PointCache;
        this.HeartCount = HeartCountCache;
        mClearRecord[round - 1] = null;
    }

    public void ReverseGamePlayFlag()
    {
        GamePlay = GamePlayCache;
    }

    public void ResetGamePlayFlag()
    {
        GamePlayCache = GamePlay;
    }

    public void CreateTotalPoint()
    {
        // Each remaining heart is worth 3, e.g. Point 12 with 4 hearts gives TotalPoint 24.
        int heartBonus = this.HeartCount * 3;
        this.TotalPoint = Point + heartBonus;
        Log.i(TotalPoint + "= Point(" + Point + ") + ClearBonus(" + heartBonus + ")");
    }

    public object ClearRecord(int round)
    {
        return mClearRecord[round - 1];
    }
}
