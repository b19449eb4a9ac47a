/*
 * Holds one player's state: a running total that starts at 40, plus per-round lists of round
 * score, thrown keys, round-start score and mark count. Each list has MaxRound slots, and each
 * round's key array has MaxThrow entries. The constructor calls Reset to build these lists, so
 * GM.GJ.MaxRound and MaxThrow must already be set when a player is created. Rounds and throws are
 * 1-based in every method, and out-of-range values throw except in GetKey and GetRoundMark, which
 * guard only the round.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;

public class HalfItGBPlayer
{
    // HalfIt用オリジナル
    private List<int> mScoreInRound = new List<int>();
    // ダーツしたキーの記録
    private List<String[]> mKeyInRound = new List<string[]>();
    public int Score { get; set; }
    // MPR
    public float MPRPersent { get; set; }
    public int GameRank { get; set; }
    //Round
    public int Round { get; set; }
    // リバース時のスコア記録
    private List<int> mReverseScore = new List<int>();
    // 的の記録
    private List<int> mMarkInRound = new List<int>();

    public HalfItGBPlayer()
    {
        // Every player opens at 40 points.
        Score = 40;
        MPRPersent = 0;
        GameRank = 1;
        Round = 1;
        Reset();
    }



    /// <summary>
    /// ラウンド中のスコア記録
    /// </summary>
    public List<int> mRoundScoreList
    {
        get
        {
            return mScoreInRound;
        }
    }
    /// <summary>
    /// なげたキー記録
    /// </summary>
    public List<String[]> mRoundKeyList
    {
        get
        {
            return mKeyInRound;
        }
    }
    /// <summary>
    /// リバース時の記録スコア
    /// </summary>
    public List<int> mReverseScoreList
    {
        get { return mReverseScore; }
    }
    /// <summary>
    /// 的の記録
    /// </summary>
    public List<int> mMarkCountList
    {
        get
        {
            return mMarkInRound;
        }
    }
    /// <summary>
    /// キーリストにスコアを加える
    /// </summary>
    /// <param name="round"></param>
    /// <param name="key"></param>
    public void AddScoreList(int round, String key)
    {
        int score = GM.GJ.GetScore(key);
        if (GM.GJ.GetAreaName(key) == GameJudge.DartsAreaNames.Single_Bull)
        {
            score = 25;
        }

        // Adds the dart to the round's total, counting a single bull as 25 to match the
        // controller's running total.
        mRoundScoreList[round - 1] += score;

    }
    /// <summary>
    /// キーリストにキーとスコアを加える。
    /// </summary>
    /// <param name="round"></param>
    /// <param name="throwCount"></param>
    /// <param name="key"></param>
    public void AddKeyList(int round, int throwCount, String key)
    {

        mRoundKeyList[round - 1][throwCount - 1] = key;

    }
    /// <summary>
    /// ラウンド開始時のスコアを記録
    /// </summary>
    /// <param name="round"></param>
    /// <param name="score"></param>
    public void AddReverseScoreList(int round, int score)
    {
        //一度記録したら上書きを許さない
        if (mReverseScoreList[round - 1] != 0)
        {
            return;

        }
        mReverseScoreList[round - 1] = score;
        Log.i(round + "round score" + mReverseScoreList[round - 1]);
    }

    public void AddMarkCountList(int round, int count)
    {
        mMarkCountList[round - 1] += count;
    }

    public int GetRoundScore(int round)
    {
        return mRoundScoreList[round - 1];
    }
    public int GetReverseScore(int round)
    {
        Log.i(round + "round score (get:reverse)" + mReverseScoreList[round - 1]);

        return mReverseScoreList[round - 1];

    }

    public List<String> GetKeys(int round)
    {
        List<String> keys = new List<string>();
        // Throws not yet made come back as null entries, one per MaxThrow.
        for (int i = 1; i <= GM.GJ.MaxThrow; i++)
        {
            keys.Add(GetKey(round, i));
        }

        return keys;

    }
    public string GetKey(int round, int gThrow)
    {
        // listの長さを調べて、範囲外の時はとりあえずnullを返す
        if (round <= mRoundKeyList.Count)
        {
            return mRoundKeyList[round - 1][gThrow - 1];
        }
        return null;
    }

    public int GetRoundMark(int round)
    {
        // listの長さを調べて、範囲外の時はとりあえず0を返す
        if (round <= mMarkCountList.Count)
        {
            return mMarkCountList[round - 1];
        }
        return 0;

    }

    /// <summary>
    ///MPRパーセント割り出しの為、立った的を調べる
    /// </summary>
    /// <returns></returns>
    public int GetAllMark()
    {
        int checkMark = 0;

        // The largest entry equals the latest round's running total, since each round starts from
        // the previous round's count and hits only add to it.
        for (int i = 0; i < mMarkCountList.Count; i++)
        {
            if (checkMark < mMarkCountList[i])
            {
                checkMark = mMarkCountList[i];
            }
        }
        return checkMark;
    }

    public void SetTargetMark(int round)
    {
        //最初のラウンドは0で塗りつぶす
        if (round - 1 == 0)
        {

            mMarkCountList[round - 1] = 0;

        }
        else
        {
            // Copies the previous round's mark total into this round, so marks keep accumulating
            // across rounds.
            for (int i = 0; i < 7; i++)
            {
                mMarkCountList[round - 1] = mMarkCountList[round - 2];
            }
        }
    }

    /// <summary>
    /// リバースの時に、ラウンド開始時のスコアを反映
    /// </summary>
    /// <param name="round"></param>
    public void ResetRound(int round)
    {
        // For example, a round started at 80 and raised to 110 goes back to 80, with its round
        // score at 0.
        mRoundScoreList[round - 1] = 0;
        Score = GetReverseScore(round);

        SetTargetMark(round);
    }
    public void Reset()
    {
        mRoundKeyList.Clear();
        mRoundScoreList.Clear();
        mReverseScoreList.Clear();
        mMarkCountList.Clear();

        mKeyInRound = new List<string[]>();
        mScoreInRound = new List<int>();
        mReverseScore = new List<int>();

        for (int i = 0; i < GM.GJ.MaxRound; i++)
        {
            String[] keys = new String[GM.GJ.MaxThrow];
            mRoundScoreList.Add(0);
            mRoundKeyList.Add(keys);
            mReverseScoreList.Add(0);
            mMarkCountList.Add(0);
        }
        // Round 1's start score is set to the opening 40, and its mark count to 0.
        AddReverseScoreList(1, 40);
        SetTargetMark(1);
    }
}
