/*
 * Keeps one player's per-round record for the count-up game: a running Score plus four lists sized
 * to GM.GJ.MaxRound by Reset and indexed as round - 1. The lists hold round points, the key of
 * each throw, a score snapshot, and a cumulative mark count. The game controller writes each throw
 * through AddKeyList, AddMarkCountList and AddScoreList, carries marks forward with SetTargetMark
 * when a turn starts, and rolls a round back with ResetRound. GM.GJ.MaxRound and MaxThrow must
 * already be set when the constructor runs, because Reset sizes everything from them.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;
using static TeldaDor.GameJudge;

public class CricketCountUpGBPlayer
{

  private int mCacheScore;

  private List<int> mScoreInRound = new List<int>();
  private List<string[]> mKeyInRound = new List<string[]>();
  private List<int> mReverseScore = new List<int>();
  private List<int> mMarkInRound = new List<int>();

  public CricketCountUpGBPlayer()
  {
    Score = 0;
    MPRPersent = 0;
    GameRank = 1;
    Round = 1;
    Reset();
  }

  public int Score
  {
    get;
    set;
  }

  public float MPRPersent
  {
    get;
    set;
  }

  public int GameRank
  {
    get;
    set;
  }

  public int Round
  {
    get;
    set;
  }

  public List<int> mRoundScoreList
  {
    get
    {
      return mScoreInRound;
    }
  }

  public List<string[]> mRoundKeyList
  {
    get
    {
      return mKeyInRound;
    }
  }

  public List<int> mReverseScoreList
  {
    get
    {
      return mReverseScore;
    }
  }

  public List<int> mMarkCountList
  {
    get
    {
      return mMarkInRound;
    }
  }
  //function
  public void AddScoreList(int round, string key, int bonus = 0, bool CRCU = true, int tscore = 0)
  {
    // Single bull is forced to 25 only when CRCU is true; otherwise tscore replaces the looked-up
    // score entirely. A bonus of 0 means no multiplier, so a bonus of 3 on a 20 adds 60.
    int _Score = GM.GJ.GetScore(key);

    if (CRCU == true)
    {
      if (GM.GJ.GetAreaName(key) == DartsAreaNames.Single_Bull)
      {
        _Score = 25;
      }
    }
    else
    {
      _Score = tscore;
    }

    if (bonus != 0)
    {
      _Score *= bonus;
    }

    mRoundScoreList[round - 1] += _Score;
    Log.i(round + "round score" + mRoundScoreList[round - 1]);
  }

  public void AddKeyList(int round, int throwCount, string key)
  {
    mRoundKeyList[round - 1][throwCount - 1] = key;
  }

  public void AddReverseScoreList(int round, int score)
  {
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

  public void SetDownScore(int round, int score)
  {
    mRoundScoreList[round - 1] = score;
  }

  public int GetReverseScore(int round)
  {
    return mReverseScoreList[round - 1];
  }

  public List<string> GetKeys(int round)
  {
    List<string> list = new List<string>();

    for (int i = 1; i <= GM.GJ.MaxThrow; i++)
    {
      list.Add(GetKey(round, i));
    }

    return list;
  }

  public string GetKey(int round, int gThrow)
  {
    // A round past the list size returns null instead of throwing. A slot never written is also
    // null, and AddMissMark relies on that to find untaken throws.
    if (round <= mRoundKeyList.Count)
    {
      return mRoundKeyList[round - 1][gThrow - 1];
    }
    return null;
  }

  public int GetRoundMark(int round)
  {
    if (round <= mMarkCountList.Count)
    {
      return mMarkCountList[round - 1];
    }
    return 0;
  }

  /// <summary>
  /// Returns the largest entry, not a sum. SetTargetMark copies each round's count forward, so the
  /// latest round holds the running total; for example, 3, 5, 5, 9 gives 9.
  /// </summary>
  public int GetAllMark()
  {
    int _TAllMark_ = 0;
    for (int i = 0; i < mMarkCountList.Count; i++)
    {
      if (_TAllMark_ < mMarkCountList[i])
      {
        _TAllMark_ = mMarkCountList[i];
      }
    }
    return _TAllMark_;
  }

  public void SetTargetMark(int round)
  {
    // Round 1 starts from zero, and every later round starts from the previous round's count, so
    // marks accumulate. For example, 4 marks by round 2 plus a triple in round 3 gives 7.
    if ((round - 1) == 0)
    {
      mMarkCountList[round - 1] = 0;
    }
    else
    {
      for (int i = 0; i <= 6; i++)
      {
        mMarkCountList[round - 1] = mMarkCountList[round - 2];
      }
    }
  }

  public void ResetRound(int round)
  {
    Score = 0;
    // The fresh array of nulls lets AddMissMark refill untaken throws. Score is then rebuilt from
    // the remaining round totals, and the round's marks go back to the carried-in value.
    mRoundKeyList[round - 1] = new string[GM.GJ.MaxThrow];
    mRoundScoreList[round - 1] = 0;
    SetSumScore(mRoundScoreList);
    SetTargetMark(round);
  }

  public void SetSumScore(List<int> ShotScore)
  {
    Score = 0;
    foreach (int i in ShotScore)
    {
      Score += i;
    }
  }

  public void SetCacheScore()
  {
    mCacheScore = Score;
  }

  public void ResetScore()
  {
    Score = mCacheScore;
  }

  public void Reset()
  {
    // The existing lists are emptied first, and then three of them are replaced with new lists.
    // The mark list is only cleared, so any holder of an old reference to the other three sees an
    // empty list.
    mRoundKeyList.Clear();
    mRoundScoreList.Clear();
    mReverseScoreList.Clear();
    mMarkCountList.Clear();

    mKeyInRound = new List<string[]>();
    mScoreInRound = new List<int>();
    mReverseScore = new List<int>();


    for (int i = 0; i < GM.GJ.MaxRound; i++)
    {
      string[] throwArray = new string[GM.GJ.MaxThrow];
      int score = 0;
      mRoundScoreList.Add(score);
      mRoundKeyList.Add(throwArray);
      mReverseScoreList.Add(score);
      mMarkCountList.Add(score);
    }
    AddReverseScoreList(1, 0);
    SetTargetMark(1);
  }
}
