/*
 * Runs an eight-round count-up game, turning each board hit into a stored key, a mark count and
 * points on the current player's CricketCountUpGBPlayer. OnBoardHit filters the key through
 * CricketCountUpJudge so that only the round's target scores, then calls SetHitArea and
 * SetPlayerScore. OnPlayerChange closes the outgoing turn by topping up throw counts and filling
 * untaken darts with MISS@, and only then switches mPlayerIndex and mRoundIndex. OnGameOver
 * computes marks per round, packs each player's awards and hands a result entity to the network
 * layer.
 */
using System.Collections.Generic;
using DRAVOVIA;
using TeldaDor;
using UnityEngine;
using static GBEntities;
using static TeldaDor.GameJudge;
using DRAVOVIA.Game.UI.CricketCountUp;

namespace DRAVOVIA.Game.CricketCountUp
{
  public class CricketCountUpGameController : BaseGameControllor
  {
    #region Private Members
    #region GamePlay
    private int mPlayerIndex;
    private int mRoundIndex;
    public int mThrowCount;

    // the count each player used throw darts
    private int[] mPlayerThrowCount;

    #endregion
    #endregion
    #region Constructor
    #endregion
    #region Protected Properties

    // Score Award
    protected string mScoreType = "202";
    #endregion
    #region Public Properties
    public CricketCountUpGBPlayer[] cricketCountUpGBplayer;
    #region GamePlay
    public int ThrowCount
    {
      get { return mThrowCount; }
      set { mThrowCount = value; }
    }
    public int[] ClosedMark
    {
      get;
      set;
    }
    public bool IsClosed
    {
      get;
      set;
    }
    //是否點擊到已結束的面板
    public bool IsHitClosedArea
    {
      get;
      set;
    }
    public bool ChangeKey
    {
      get;
      set;
    }
    public bool IsOverKill
    {
      get;
      set;
    }
    //0是一般擊中MARK，1是亮MPR，2是做MPR
    public int IsMPR
    {
      get;
      set;
    }
    public bool SetMPR
    {
      get;
      set;
    }
    public bool ChangeDownKey
    {
      get;
      set;
    }
    public bool IsHitMissArea
    {
      get;
      set;
    }
    public bool IsEndFlag
    {
      get;
      set;
    }
    public int _Winner
    {
      get;
      set;
    }
    public bool _TieScore
    {
      get;
      set;
    }
    #endregion
    #endregion
    #region Member Functions
    public CricketCountUpGBPlayer GetCricketCountUpGBPlayer(int index)
    {
      return cricketCountUpGBplayer[index - 1];
    }

    protected override void Start()
    {

      // MaxRound has to be set before Init, because each new player object sizes its round lists
      // from it in Reset.
      GM.GJ.MaxRound = 8;

      GM.GJ.OnPlayerChange += OnPlayerChange;

      base.Start();
      Init();
    }

    protected override void OnGameStart()
    {
      base.OnGameStart();
      Init();
    }

    protected override void OnGameRestart()
    {
      base.OnGameRestart();
      Init();
    }

    private void Init()
    {
      // Player and round indexes are 1-based throughout, and arrays are read with index - 1.
      mPlayerThrowCount = new int[GM.GJ.PlayerCount];
      mThrowCount = 0;
      mPlayerIndex = 1;
      mRoundIndex = 1;
      IsHitMissArea = false;
      InitScore();
    }

    public void InitScore()
    {
      cricketCountUpGBplayer = new CricketCountUpGBPlayer[GM.GJ.PlayerCount];
      for (int i = 0; i < cricketCountUpGBplayer.Length; i++)
      {
        cricketCountUpGBplayer[i] = new CricketCountUpGBPlayer();
      }
    }

    protected override void OnBoardHit(int round, int gThrow, string key)
    {
      base.OnBoardHit(round, gThrow, key);
      mThrowCount = gThrow;

      // On the first dart of any round after the first, the player's total before this dart is
      // saved as that round's reverse score.
      if (mThrowCount == 1 && round != 1)
      {
        cricketCountUpGBplayer[GM.GJ.CurrentPlayerIndex - 1].AddReverseScoreList(round, cricketCountUpGBplayer[GM.GJ.CurrentPlayerIndex - 1].Score);
      }

      // The throw count goes to mPlayerIndex, which moves to the current player only in
      // OnPlayerChange.
      ++mPlayerThrowCount[mPlayerIndex - 1];
      // The judged key is stored first, and the score is then looked up from the stored key. An
      // off-target hit therefore scores as MISS@ rather than as the board area actually hit.
      SetHitArea(round, gThrow, CricketCountUpJudge(key, round));
      int hitScore = GM.GJ.GetScore(GetHitArea_CRCUP(round, gThrow));
      SetPlayerScore(hitScore, cricketCountUpGBplayer[GM.GJ.CurrentPlayerIndex - 1].Score, GetHitArea_CRCUP(round, gThrow));
    }

    protected override void OnTurnFinish()
    {
      GUI.Award.RecordAward(cricketCountUpGBplayer[GM.GJ.CurrentPlayerIndex - 1].GetKeys(GM.GJ.CurrentRound));
    }

    private void OnPlayerChange()
    {
      IsHitMissArea = false;
      if (GM.GJ.ClickReverse == false)
      {
        // Unless the turn was reversed, darts not thrown still count as used. For example, a turn
        // ended after 1 throw adds 2 to that player's count.
        if (ThrowCount < 3)
        {
          int throwLeft = 3;
          throwLeft -= ThrowCount;
          Log.i(throwLeft + "= ThrowCount(" + ThrowCount + ")-3 playernumber:" + mPlayerIndex);
          mPlayerThrowCount[mPlayerIndex - 1] += throwLeft;
        }
        ThrowCount = 0;
      }
      else
      {
        ThrowCount = 3;
      }

      // This runs before the indexes move, so misses are filled into the outgoing player's round.
      // The new player's marks are then carried into their round.
      AddMissMark(mPlayerIndex, mRoundIndex);

      mPlayerIndex = GM.GJ.CurrentPlayerIndex;

      mRoundIndex = GM.GJ.CurrentRound;
      cricketCountUpGBplayer[GM.GJ.CurrentPlayerIndex - 1].SetTargetMark(mRoundIndex);

    }

    protected override void OnRoundReverse(List<string> keys)
    {
      base.OnRoundReverse(keys);
      ResetRound(GM.GJ.CurrentPlayerIndex);

      // The reversed turn's darts are taken back from the count, which is clamped at zero.
      mPlayerThrowCount[GM.GJ.CurrentPlayerIndex - 1] -= mThrowCount;
      if (mPlayerThrowCount[GM.GJ.CurrentPlayerIndex - 1] < 0)
      {
        mPlayerThrowCount[GM.GJ.CurrentPlayerIndex - 1] = 0;
      }
    }

    protected override void OnGameOver()
    {
      base.OnGameOver();

      SetCRCUP_MPR();

      mGameCode = 402;
      for (int i = 1; i <= GM.GJ.PlayerCount; i++)
      {
        GBPlayer gbPlayer = GM.GJ.GetPlayer(i);
        string awards = string.Empty;

        // Awards are joined as id,count pairs separated by semicolons, and the trailing semicolon
        // is removed. For example, award 5 once and award 7 twice give 5,1;7,2.
        foreach (KeyValuePair<int, int> award in GUI.Award.GetAllAwardCounts(i))
        {
          string singleAward = award.Key.ToString() + "," + award.Value.ToString() + ";";
          awards = awards + singleAward;
          Log.i("award id " + award.Key);
          Log.i("award count " + award.Value);
          Log.i("awards.Length:" + awards.Length);
        }
        awards = awards == string.Empty ? awards : awards.Remove(awards.Length - 1, 1);
        Log.i(i + "Playerscore" + GetPlayerScore(i));
        // A result is sent only for players with a non-empty dranetecId, and not while _FakeTest is
        // set.
        if (!_FakeTest && gbPlayer.PlayerEntiy.dranetecId != string.Empty)
        {
          GBResultEntity result = new GBResultEntity(
              0,
              gbPlayer.PlayerEntiy.dranetecId,
              mGameCode,
              GM.GJ.PlayerCount,
              mScoreType,
              GetPlayerScore(i).ToString("F"),
              string.Empty,
              awards,
              "0",
              "0",
              "0",
              string.Empty,
              0,
              100
              );
          GM.GJ.GetPlayer(i).PrepareRusult(result);
          GM.NM.GameNet.PrepareResult(gbPlayer);
        }
      }
    }
    public void SetCRCUP_MPR()
    {
      for (int i = 0; i < GM.GJ.PlayerCount; i++)
      {
        int _AllSetMark = 0;
        _AllSetMark = cricketCountUpGBplayer[i].GetAllMark();
        // The cumulative mark total is divided by 8, the value Start sets as MaxRound, giving
        // marks per round; for example, 20 marks give 2.5.
        cricketCountUpGBplayer[i].MPRPersent = (float)_AllSetMark / (float)8;
      }
    }

    public int GetPlayerScore(int index)
    {
      return cricketCountUpGBplayer[index - 1].Score;
    }

    /// <summary>
    /// Returns the same player object as GetCricketCountUpGBPlayer.
    /// </summary>
    public CricketCountUpGBPlayer GetHalfItGBPlayer(int index)
    {
      return cricketCountUpGBplayer[index - 1];
    }

    public string GetHitArea_CricketCountUp(int round, int throwCount)
    {
      return cricketCountUpGBplayer[GM.GJ.CurrentPlayerIndex - 1].GetKey(round, throwCount);
    }

    public void ResetRound(int index)
    {
      cricketCountUpGBplayer[index - 1].ResetRound(GM.GJ.CurrentRound);
    }

    public string CricketCountUpJudge(string hitName, int round)
    {
      // OUT@ passes through unchanged. Rounds 1 to 6 accept only darts whose name contains 20, 19,
      // 18, 17, 16 or 15 respectively, round 7 accepts only BULL, round 8 accepts any of these,
      // and any other round number accepts everything. Rejected hits become MISS@, and each test
      // is a substring match on the name from GetDart.
      if (hitName == "OUT@")
      {
        return "OUT@";
      }
      Log.i("hitarea:" + hitName + " round:" + round);
      string dartName = GM.GJ.GetDart(hitName);
      if (round.Equals(1))
      {
        if (dartName.Contains("20"))
        {
          return hitName;
        }
        else
        {
          return "MISS@";
        }
      }
      else if (round.Equals(2))
      {
        if (dartName.Contains("19"))
        {
          return hitName;
        }
        else
        {
          return "MISS@";
        }
      }
      else if (round.Equals(3))
      {
        if (dartName.Contains("18"))
        {
          return hitName;
        }
        else
        {
          return "MISS@";
        }
      }
      else if (round.Equals(4))
      {
        if (dartName.Contains("17"))
        {
          return hitName;
        }
        else
        {
          return "MISS@";
        }
      }
      else if (round.Equals(5))
      {
        if (dartName.Contains("16"))
        {
          return hitName;
        }
        else
        {
          return "MISS@";
        }
      }
      else if (round.Equals(6))
      {
        if (dartName.Contains("15"))
        {
          return hitName;
        }
        else
        {
          return "MISS@";
        }
      }
      else if (round.Equals(7))
      {
        if (dartName.Contains("BULL"))
        {
          return hitName;
        }
        else
        {
          return "MISS@";
        }
      }
      else if (round.Equals(8))
      {
        if (dartName.Contains("20") || dartName.Contains("19") || dartName.Contains("18") || dartName.Contains("17") || dartName.Contains("16") || dartName.Contains("15") || dartName.Contains("BULL"))
        {
          return hitName;
        }
        else
        {
          return "MISS@";
        }
      }
      else
      {
        return hitName;
      }
    }

    public void AddMissMark(int index, int round)
    {
      bool _Haveadd = false;
      // When ClickReverse is set, no slots are filled and no award check runs.
      if (GM.GJ.ClickReverse == true)
      {
        return;
      }
      for (int i = 1; i <= GM.GJ.MaxThrow; i++)
      {
        if (cricketCountUpGBplayer[index - 1].GetKey(round, i) == null)
        {
          cricketCountUpGBplayer[index - 1].AddKeyList(round, i, "MISS@");

          _Haveadd = true;
        }
      }

      if (_Haveadd == true)
      {
        // CheckAward runs only when at least one slot was filled. Its result is discarded here,
        // whereas GameEndAwardCheck returns it.
        _Haveadd = GM.GJ.GameCtl.GUI.GetComponent<CricketCountUpGUIController>().CheckAward(index, round);
      }
    }

    public bool GameEndAwardCheck(int index, int round)
    {
      // Fills slots the same way as AddMissMark but without the ClickReverse check, and returns
      // false when every throw slot was already set.
      bool _Haveadd = false;
      for (int i = 1; i <= GM.GJ.MaxThrow; i++)
      {
        if (cricketCountUpGBplayer[index - 1].GetKey(round, i) == null)
        {
          cricketCountUpGBplayer[index - 1].AddKeyList(round, i, "MISS@");

          _Haveadd = true;
        }
      }

      if (_Haveadd == true)
      {
        _Haveadd = GM.GJ.GameCtl.GUI.GetComponent<CricketCountUpGUIController>().CheckAward(index, round);
      }

      return _Haveadd;
    }

    public void SetHitArea(int round, int throwCount, string key)
    {
      cricketCountUpGBplayer[GM.GJ.CurrentPlayerIndex - 1].AddKeyList(round, throwCount, key);

      Log.i(round + "round " + throwCount + "s " + key + " key");

      string dartArea = GM.GJ.GetDart(key);
      int markCount = 0;
      // The order of tests matters: a name containing T is tested first, with OUT excluded only by
      // exact match, then D, then S. A name matching none of them counts 0 marks and sets
      // IsHitMissArea.
      if (dartArea.Contains("T") && !dartArea.Equals("OUT"))
      {
        markCount = 3;
      }
      else if (dartArea.Contains("D"))
      {
        markCount = 2;
      }
      else if (dartArea.Contains("S"))
      {
        markCount = 1;
      }
      if (markCount == 0)
      {
        IsHitMissArea = true;
      }

      cricketCountUpGBplayer[GM.GJ.CurrentPlayerIndex - 1].AddMarkCountList(round, markCount);

    }

    public string GetHitArea_CRCUP(int round, int throwCount)
    {
      return cricketCountUpGBplayer[GM.GJ.CurrentPlayerIndex - 1].GetKey(round, throwCount);
    }

    public void CalculateRank()
    {
      // Each rank starts at 1 and grows by one for every player with a higher score, so ties share
      // a rank; for example, scores 100, 80, 80 give ranks 1, 2, 2. A lone player is given rank 0.
      for (int i = 0; i < GM.GJ.PlayerCount; i++)
      {
        GM.GJ.GetPlayer(i + 1).GBResult.Rank = 1;
      }
      if (GM.GJ.PlayerCount == 1)
      {
        GM.GJ.GetPlayer(1).GBResult.Rank = 0;
      }
      else
      {
        for (int i = 0; i < GM.GJ.PlayerCount; i++)
        {
          for (int j = 0; j < GM.GJ.PlayerCount; j++)
          {
            GBPlayer _TPlayer = GM.GJ.GetPlayer(j + 1);
            if (cricketCountUpGBplayer[i].Score > cricketCountUpGBplayer[j].Score)
            {
              _TPlayer.GBResult.Rank += 1;
            }
          }
        }
        for (int k = 0; k < GM.GJ.PlayerCount; k++)
        {
          Log.i(GM.GJ.GetPlayer(k + 1).GBResult.Rank);
        }
      }
    }

    public void SetPlayerScore(int score, int tCurrentScore, string key)
    {

      // Single bull counts as 25. The total is written here, while AddScoreList works out the same
      // points again from the key for the round list, so the two stay in step.
      if (GM.GJ.GetAreaName(key) == DartsAreaNames.Single_Bull)
      {
        score = 25;
      }

      tCurrentScore += score;
      cricketCountUpGBplayer[GM.GJ.CurrentPlayerIndex - 1].Score = tCurrentScore;
      cricketCountUpGBplayer[GM.GJ.CurrentPlayerIndex - 1].AddScoreList(GM.GJ.CurrentRound, key, 0, true);
    }
    #endregion
  }
}
