/*
 * Holds one player's state in the rotation game: the 20-entry target order, the 1-based position
 * in it, bull mode and bull hit count, the score with its per-round totals, and the bonus and
 * round at clearing. The controller moves the position and score as darts hit and calls
 * SetCacheScore before a turn, so ResetScore can restore score, bull state, target position,
 * extra-turn and playing flags and bonus when a round is reversed. Per-round lists are sized from
 * GJ.MaxRound and GJ.MaxThrow when the object is built or Reset.
 */
using System.Collections.Generic;
using UnityEngine;
using static TeldaDor.GM;
public class RotationGBplayer
{
    private int mCacheScore;

    /// <summary>
    /// Per-round dart keys, score totals and reverse scores, each with GJ.MaxRound entries indexed
    /// by round minus 1.
    /// </summary>
    private List<string[]> mKeyInRound = new List<string[]>();
    private List<int> mScoreInRound = new List<int>();

    private int mCurrentTargetIndexcache;
    private bool mGamePlayCache;
    private bool mContinuationRoundCache;
    private bool mBullModeCache;
    private int mBullHitCountCache;
    private List<int> mReverseScore = new List<int>();
    private int mBonusScoreCache;
    public int mClearRoundChache;

    public int Score { get; set; }
    /// <summary>
    /// 1-based position in TargetList; values above 20 mean the last target has been passed.
    /// </summary>
    public int CurrentTargetIndex { get; set; }
    /// <summary>
    /// Number of targets the last hit advanced by, used for the animation list.
    /// </summary>
    public int TargetCount { get; set; }
    public bool GamePlay { get; set; }
    public bool ContinuationRound { get; set; }
    public bool BullMode { get; set; }
    public int BullHitCount { get; set; }
    public int BonusScore { get; set; }
    public int ClearRound { get; set; }
    public string[] TargetList;

    private bool mNomalMode;

    /// <summary>
    /// Bonus for clearing, indexed by the clear round: round 1 gives 300, round 8 gives 0; there
    /// are eight entries, so rounds beyond 8 are out of range.
    /// </summary>
    private int[] BonusScoreList = { 300, 200, 100, 50, 30, 20, 10, 0 };

    public RotationGBplayer(bool nomalMode)
    {
        Score = BullHitCount = BonusScore = mBonusScoreCache = mBullHitCountCache = TargetCount = ClearRound = 0;
        CurrentTargetIndex = mCurrentTargetIndexcache = mClearRoundChache = 1;
        GamePlay = mGamePlayCache = true;
        ContinuationRound = mContinuationRoundCache = BullMode = mBullModeCache = false;
        mNomalMode = nomalMode;

        // Reset builds the round lists and TargetList, which need GJ.MaxRound and GJ.MaxThrow
        // already set.
        Reset();
    }
    private List<string[]> mRoundKeyList
    {
        get { return mKeyInRound; }
    }
    private List<int> mRoundScoreList
    {
        get { return mScoreInRound; }
    }

    public List<int> mReverseScoreList
    {
        get { return mReverseScore; }
    }
    /// <summary>
    /// The stored round total includes BonusScore on every addition, and round is 1-based.
    /// </summary>
    public void AddScoreList(int round, int hitscore)
    {
        int newscore = hitscore + BonusScore;
        mRoundScoreList[round - 1] += newscore;
    }
    public int GetRoundScore(int round)
    {
        return mRoundScoreList[round - 1];
    }
    /// <summary>
    /// Empties one round's keys and score, then rebuilds Score as the sum of all round totals.
    /// </summary>
    public void ResetRound(int round)
    {
        Score = 0;
        mRoundKeyList[round - 1] = new string[GJ.MaxThrow];
        mRoundScoreList[round - 1] = 0;
        SetSumScore(mRoundScoreList);
    }


    /// <summary>
    /// スコアをリストで受けて合計をScoreにセットするメソッド
    /// </summary>


    public void SetSumScore(List<int> ShotScore)
    {
        Score = 0;
        foreach (int score in ShotScore)
        {
            Score += score;
        }
    }
    public void AddReverseScoreList(int round, int score)
    {
        mReverseScoreList[round - 1] = score;
    }
    /// <summary>
    /// NomalMode gives 1 to 20 in numeric order; otherwise a fixed order whose last entry is 20.
    /// </summary>
    private string[] CreateTargetList()
    {
        string[] list = new string[20];
        if (mNomalMode)
        {
            for (int i = 1; i <= 20; ++i)
            {
                list[i - 1] = i + "";
            }
        }
        else
        {
            string[] normal = {"1","18","4","13","6","10","15","2","17","3","19","7","16","8","11","14","9","12","5","20"};
            list = normal;
        }
        
        return list;


        
    }
    /// <summary>
    /// Returns the targets before the current one. If the current target is BULL nothing matches,
    /// so the list is empty.
    /// </summary>
    public List<string> CreateOpendList()
    {
        int index = 0;
        for (int i = 0; i < 20; i++)
        {
            if (TargetList[i].Equals(GetCurrentTarget())) index = i;
        }
    
        List<string> opend = new List<string>();
        for (int i = 0; i < index; i++)
        {
            opend.Add(TargetList[i]);
        }

        foreach(string str in opend) Log.i("opendList:"+str);

        return opend;
    }


    /// <summary>
    /// Past index 20 the target is BULL in bull mode and stays the last entry otherwise.
    /// </summary>
    public string GetCurrentTarget()
    {
        
        if (20 < CurrentTargetIndex)
        {
            if (BullMode) return "BULL";

            return TargetList[TargetList.Length - 1];
        }
        return TargetList[CurrentTargetIndex - 1];
    }

    /// <summary>
    /// Lists the targets covered by the last hit, from CurrentTargetIndex - TargetCount + 1 up to
    /// the current index, clamped below at 1 and without duplicates. Example in NomalMode: index
    /// 22, TargetCount 3, no bull mode gives positions 20, 21, 22, all mapping to 20, so the list
    /// is just 20.
    /// </summary>
    public List<string> GetAnimationTargetList()
    {
        List<string> animationTarget = new List<string>();

        if(TargetCount <= 1)
        {
            animationTarget.Add(GetCurrentTarget());
            return animationTarget;
        }

        int firstIndex = CurrentTargetIndex - TargetCount + 1;

        if (firstIndex <= 0)
        {
            firstIndex = 1;
        }


        for(int i = firstIndex; i <= CurrentTargetIndex; ++i)
        {
            string target = string.Empty;

            if (20 < i)
            {
                if (BullMode) target = "BULL";
                else target = TargetList[TargetList.Length - 1];
            }
            else
            {
                target = TargetList[i - 1];
            }

            bool judge = true;
            foreach(string str in animationTarget) if (str == target) judge = false;

            if (judge) animationTarget.Add(target);
        }

        foreach (string str in animationTarget) Log.i(str);

        return animationTarget;
    }

    /// <summary>
    /// Marks the player as finished and records the bonus and clear round for GJ.CurrentRound.
    /// </summary>
    public void GameClear()
    {
        GamePlay = false;
        SetBonusScore();
        SetClearRound();

    }

    public void SetBonusScore()
    {
        if (mNomalMode)
        {
            return;
        }

        BonusScore = BonusScoreList[GJ.CurrentRound - 1];
        Log.i("BonusScore:" + BonusScore);
    }

    public void SetClearRound()
    {
        ClearRound = GJ.CurrentRound;
        Log.i("ClearRound:" + ClearRound);

    }

    /// <summary>
    /// Clear empties the old lists before new ones replace them; each new list gets GJ.MaxRound
    /// entries.
    /// </summary>
    public void Reset()
    {
        mRoundKeyList.Clear();
        mRoundScoreList.Clear();
        mReverseScoreList.Clear();
        mKeyInRound = new List<string[]>();
        mScoreInRound = new List<int>();
        mReverseScore = new List<int>();
        for (int i = 0; i < GJ.MaxRound; ++i)
        {
            string[] list = new string[GJ.MaxThrow];
            int score = 0;
            mRoundScoreList.Add(score);
            mRoundKeyList.Add(list);
            mReverseScoreList.Add(score);
            
        }
        // The first round's reverse score starts at 0, and the target order is rebuilt for the
        // current mode.
        AddReverseScoreList(1, 0);
        TargetList = CreateTargetList();
    }

    /// <summary>
    /// Sets the live and cached index together so a round reverse keeps the chosen start.
    /// </summary>
    public void FakeGameTargetIndex(int fakeindex)
    {
        mCurrentTargetIndexcache = CurrentTargetIndex = fakeindex;
    }






    #region Chace



    public void SetChaceGamePlay()
    {
        mGamePlayCache = GamePlay;
    }
    public void ResetChaceGamePlay()
    {
        GamePlay = mGamePlayCache;
    }

    public void SetContinuationRound()
    {
        mContinuationRoundCache = ContinuationRound;
    }
    public void ResetContinuationRound()
    {
        ContinuationRound = mContinuationRoundCache;
    }



    public void SetTargetIndexChace()
    {
        mCurrentTargetIndexcache = CurrentTargetIndex;
    }
    public void ResetTargetIndex()
    {
        CurrentTargetIndex = mCurrentTargetIndexcache;
    }

    public void SetBullModeChace()
    {
        mBullModeCache = BullMode;
    }

    public void ResetBullMode()
    {
        BullMode = mBullModeCache;
    }

    public void SetBonusScoreChace()
    {
        mBonusScoreCache = BonusScore;
    }

    public void ResetBonusScore()
    {
        BonusScore = mBonusScoreCache;
    }

    public void SetClearRoundChace()
    {
        mClearRoundChache = ClearRound;
    }

    public void ResetClearRound()
    {
        ClearRound = mClearRoundChache;
    }

    /// <summary>
    /// Saves every field that ResetScore restores; ClearRound is not part of this pair.
    /// </summary>
    public void SetCacheScore()
    {
        mCacheScore = Score;
        mBullHitCountCache = BullHitCount;
        SetBullModeChace();
        SetTargetIndexChace();
        SetContinuationRound();
        SetChaceGamePlay();
        SetBonusScoreChace();
    }
    /// <summary>
    /// Undoes everything since the last SetCacheScore, including a clear, because GamePlay and
    /// BonusScore come back too.
    /// </summary>
    public void ResetScore()
    {
        Score = mCacheScore;
        BullHitCount = mBullHitCountCache;
        ResetChaceGamePlay();
        ResetContinuationRound();
        ResetTargetIndex();
        ResetBullMode();
        ResetBonusScore();
    }

    #endregion
}
