/*
 * Holds one player's ShootForce state: per-round and total score, opened area numbers, streak and
 * throw counters, bull-challenge flag and end-of-game rank. AddScore keeps the round array and
 * total in step, and Clone rebuilds a copy through the same setters and AddScore, so the snapshot
 * used to undo a turn has its own list and array.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShootForceScore
{
    private int mConsectiveCount;
    private int mTotalScore;

    private int[] mRoundScoreArray;
    private List<int> mHitAreaNumberList;

    public ShootForceScore()
    {
        // Eight slots, one per round; AddScore and SumOfRound take 1-based rounds 1 to 8.
        mRoundScoreArray = new int[8];
        mHitAreaNumberList = new List<int>();
    }

    public int MaxConsectiveCount { get; set; }

    public int BullChallengeTryCount { get; set; }

    public int TripleBonusCount { get; set; }

    public int ConsecutiveCount
    {
        get { return mConsectiveCount; }
        set
        {
            mConsectiveCount = value;
            // A streak starts at 1, so the longest streak is stored as count minus one: setting 4
            // after three hits in a row records 3.
            if (mConsectiveCount - 1 > MaxConsectiveCount)
                MaxConsectiveCount = mConsectiveCount - 1;
        }
    }

    public int ThrowCount { get; set; }

    public int HitTripleCount { get; set; }

    public bool IsBullChallenge { get; set; }

    public int SumOfRound(int round)
    {
        return mRoundScoreArray[round - 1];
    }
    public bool IsWinner { get; set; }

    public int IsRank { get; set; }

    public bool IsExistAreaNumber(int areaNumber)
    {
        foreach (var item in mHitAreaNumberList)
        {
            if (item == areaNumber)
            {
                return true;
            }
        }
        return false;
    }

    public List<int> GetHitAreaNumberList()
    {
        return mHitAreaNumberList;
    }

    public void AddAreaNumber(int areaNumber)
    {
        mHitAreaNumberList.Add(areaNumber);
    }

    public void AddScore(int round, int score)
    {
        mRoundScoreArray[round - 1] += score;

        mTotalScore += score;
    }

    public int GetTotalScore()
    {
        return mTotalScore;
    }

    public bool IsCompleteTarget()
    {
        // Twenty recorded areas completes the targets; the GUI adds an area only if it is not
        // already present.
        if (mHitAreaNumberList.Count == 20)
            return true;

        return false;
    }

    public ShootForceScore Clone()
    {
        ShootForceScore score = new ShootForceScore();
        score.MaxConsectiveCount = MaxConsectiveCount;
        score.BullChallengeTryCount = BullChallengeTryCount;
        score.TripleBonusCount = TripleBonusCount;
        // Set after MaxConsectiveCount so the setter can raise the copied maximum but never lower
        // it.
        score.ConsecutiveCount = ConsecutiveCount;
        score.ThrowCount = ThrowCount;
        score.HitTripleCount = HitTripleCount;
        score.IsBullChallenge = IsBullChallenge;

        foreach (var areNumber in mHitAreaNumberList)
        {
            score.AddAreaNumber(areNumber);
        }
        for (int i = 0; i < this.mRoundScoreArray.Length; i++)
        {
            int sumOfRound = this.mRoundScoreArray[i];
            // Replaying each round sum through AddScore also rebuilds the total; IsWinner and
            // IsRank are not copied.
            score.AddScore(i + 1, sumOfRound);
        }
        return score;
    }
}
