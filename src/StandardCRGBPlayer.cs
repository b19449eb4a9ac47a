/*
 * Holds one StandardCR side's per-round history: the key thrown at each throw, the score added in
 * each round, and a seven-slot mark count per round. Rounds and throws are 1-based in every public
 * method and index lists at value minus one. Marks are carried forward: SetTargetMark copies the
 * previous round's counts into the current round before new hits are added. Team members, a team
 * rating and rank, a handicap added to the score, and throw statistics from
 * CreateAnalysisMarkCount are kept alongside.
 */
using System.Collections.Generic;
using UnityEngine;
using DRAVOVIA.Game;
using static TeldaDor.GM;

public class StandardCRGBPlayer
{
    private List<string[]> mKeyInRound = new List<string[]>();
    private List<int> mScoreInRound = new List<int>();
    private List<int[]> mMarkInRound = new List<int[]>();

    public string[] Handicapkeys;
    public int[] HandicapCountArray = new int[7];
    public int[] RoundMarkCount = new int[9];
    public int TotalCountThrow = 0;

    /// <summary>
    /// Reset runs last and again replaces the per-round lists and the handicap arrays set above.
    /// </summary>
    public StandardCRGBPlayer()
    {
        Score = 0;
        mHandicapScore = 0;
        MPR80Persent = 0;
        MPR100Persent = 0;
        GameRank = 1;
        MarkCount = 0;
        Round = 1;
        TripleCount = KeepCount = TotalCountThrow = 0;
        RoundMarkCount = new int[9];
        _HandicapTeam = OverKill = false;
        Reset();
    }

    #region Tag property
    public int Score { get; set; }
    public int MarkCount { get; set; }
    public float MPR80Persent { get; set; }
    public float MPR100Persent { get; set; }
    public int GameRank { get; set; }
    public int Round { get; set; }//目前回合數的紀錄
    public int MPR80PersentRound { get; set; }

      
    public bool OverKill { get; set; }
    #endregion

    #region Team Parameter
    public double TeamRating { get; set; }
    public string TeamRank { get; set; }
    #endregion
    
    int mHandicapScore { get; set; }
    public bool _HandicapTeam { get; set; }
    public int TripleCount { get; set; }
    public int KeepCount { get; set; }

    private List<string[]> mRoundKeyList { get { return mKeyInRound; } }
    private List<int> mRoundScoreList { get { return mScoreInRound; } }
    private List<int[]> mRoundTargetMarkList { get { return mMarkInRound; } }
    /// <summary>
    /// Takes the tag of the first team member, so TeamList must not be empty.
    /// </summary>
    GBPlayer.TeamTagEnum TeamTag { get { return mTeamList[0].TeamTag; } }

    public bool CompareTeam(GBPlayer.TeamTagEnum Tag)
    {
        if (Tag == TeamTag)
        {
            return true;
        }
        return false;
    }

    private List<GBPlayer> mTeamList = new List<GBPlayer>();

    public List<GBPlayer> TeamList
    {
        get { return mTeamList; }
        set { mTeamList = value; }
    }

    /// <summary>
    /// Builds GJ.MaxRound empty rounds, each with GJ.MaxThrow key slots, a zero score and seven
    /// zero marks. After the lists are reassigned, the private properties return the new lists, so
    /// the Adds fill them. SetTargetMark(1) does nothing for round 1.
    /// </summary>
    private void Reset()
    {
        mRoundKeyList.Clear();
        mRoundScoreList.Clear();
        mRoundTargetMarkList.Clear();

        mKeyInRound = new List<string[]> { };
        mScoreInRound = new List<int> { };
        mMarkInRound = new List<int[]> { };

        for (int r = 0; r < GJ.MaxRound; r++)
        {
            var key_array = new string[GJ.MaxThrow];
            var score = 0;
            var mark_array = new int[7];

            mRoundScoreList.Add(score);
            mRoundKeyList.Add(key_array);
            mRoundTargetMarkList.Add(mark_array);
        }

        SetSumScore(mRoundScoreList);
        SetTargetMark(1);
        Handicapkeys = new string[3];
        HandicapCountArray = new int[7];
    }

    /// <summary>
    /// Zeroes Score and stores the handicap, which GetPlayerScore adds on top of Score.
    /// </summary>
    public int SettingHandicapScore(int score)
    {
        Score = 0;
        Log.i("mHandicapScore:" + mHandicapScore);
        mHandicapScore = score;
        return mHandicapScore;
    }

    /// <summary>
    /// The team rating is the mean of the members' ratings. For example, 12 and 15 give 13.5, which
    /// converts to "AA".
    /// </summary>
    public void CreateTeamRating()
    {
        double TeamRating = 0;
        foreach (var player in TeamList)
        {
            TeamRating += player.PlayerEntiy.rating;
        }
        TeamRating /= TeamList.Count;
        this.TeamRating = TeamRating;
        this.TeamRank = ConvertRank(TeamRating);
    }

    /// <summary>
    /// Each band includes its lower bound. Ratings below 4 keep "C".
    /// </summary>
    private string ConvertRank(double rating)
    {
        string rank = "C";
        if (rating >= 18 && rating < 100)
            rank = "SSS";
        else if (rating >= 16 && rating < 18)
            rank = "SS";
        else if (rating >= 14 && rating < 16)
            rank = "S";
        else if (rating >= 12 && rating < 14)
            rank = "AA";
        else if (rating >= 10 && rating < 12)
            rank = "A";
        else if (rating >= 8 && rating < 10)
            rank = "BB";
        else if (rating >= 6 && rating < 8)
            rank = "B";
        else if (rating >= 4 && rating < 6)
            rank = "CC";
        return rank;
    }

    /// <summary>
    /// 增加分數陣列
    /// </summary>
    /// <param name="round">回合數</param>
    /// <param name="score">計分值</param>
    public void AddScoreList(int round, int score)
    {
        // Score is recomputed as the sum of all rounds instead of being incremented, so it always
        // matches the list.
        mRoundScoreList[round - 1] += score;
        //玩家分數累加回去
        SetSumScore(mRoundScoreList);
    }

	public void AddTargetMarkList(int round , int target,int count)
	{
		mRoundTargetMarkList[round - 1][target] += count;
	}

	//將每回合每一投的Key增加到LIST
	public void AddKeyList(int round, int throwCount, string key)
	{
        Log.i(string.Format("回合{0},第{1}投插入数据{2}", round.ToString(), throwCount.ToString(), key));
		mRoundKeyList[round - 1][throwCount - 1] = key;
	}

    /// <summary>
    /// Returns GJ.MaxThrow entries, with null for throws not made yet or for rounds past the list.
    /// </summary>
    public List<string> GetKeys(int round)
    {
        List<string> keys = new List<string>();
        for (int i = 1; i <= GJ.MaxThrow; i++)
        {
            keys.Add(GetKey(round, i));
        }
        return keys;
    }
    
    public string GetKey(int round, int gThrow)
    {
        if (round <= mRoundKeyList.Count)
        {
            return mRoundKeyList[round - 1][gThrow - 1];
        }
        else
        {
            return null;
        }
    }
    
    /// <summary>
    /// Rounds past the recorded list give 0 instead of failing.
    /// </summary>
    public int GetMark(int round, int target)
    {
        if (round <= mRoundTargetMarkList.Count)
        {
            return mRoundTargetMarkList[round - 1][target];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Returns the largest count for target across all rounds, not the sum.
    /// </summary>
    public int GetTargetMark(int target)
    {
        int markCount = 0;
        for (int i = 0; i < mRoundTargetMarkList.Count; i++)
        {
            if(markCount < mRoundTargetMarkList[i][target])
            {
                markCount = mRoundTargetMarkList[i][target];
            }
        }
        return markCount;
    }

    /// <summary>
    /// Any area containing S counts 1, D counts 2, and T counts 3, except OUT. The checks run in
    /// that order, so the first match decides. Example: a triple, a double and a single give 6.
    /// </summary>
    public int GetRoundMark(int round)
    {
        int markCount = 0;
        List<string> keys = GetKeys(round);
        foreach( string key in keys)
        {
            string area = GJ.GetDart(key);
            if (area.Contains("S"))
            {
                markCount++;
            }
            else if (area.Contains("D"))
            {
                markCount += 2;
            }
            else if(area.Contains("T") && !area.Equals("OUT"))
            {
                markCount += 3;
            }
        }
        return markCount;
    }

    public void ShowMark(int index,int round)
    {
        Log.w("playerIndex:" + index);
        for(int target = 0; target < 7 ; target++ )
        {
            Log.w("mRoundTargetMarkList[round " + round + "][target " + target + "]"  + mRoundTargetMarkList[round-1][target]);
        }
    }

    /// <summary>
    /// 取得玩家分數
    /// </summary>
    public int GetPlayerScore()
    {
        var score = Score + mHandicapScore;
        return score;
    }
    //算出總投擲次數
    public int GetThrowCount()
    {
        int count = 0;
        foreach (string[] keys in mRoundKeyList)
        {
            foreach (string key in keys)
            {
                if(key != null)
                {
                    count++;
                }
            }
        }
        return count;
    }
    /// <summary>
    /// 以各回合分數加總設定玩家分數
    /// </summary>
    /// <param name="ShotScore"></param>
    private void SetSumScore(List<int> ShotScore)
    {
        Score = 0;
        foreach (int a in ShotScore)
        {
            Score += a;
        }
    }

    /// <summary>
    /// With reverse, the round's marks are cleared first; round 0 or below is treated as round 1.
    /// For a later round, the previous round's seven counts are then copied in. For example, round
    /// 3 takes its starting values from round 2.
    /// </summary>
    public void SetTargetMark(int round , bool reverse = false)
    {
        if(reverse)
        {
            var r = round-1;
            if (r <= 0) r = 0;
            mRoundTargetMarkList[r] = new int[7];  
        }
        if(round-1 == 0)
        {
            return;
        }
        else
        {
            for(int i = 0 ; i < 7 ; i ++)
            {
                mRoundTargetMarkList[round - 1][i] = mRoundTargetMarkList[round-2][i];
            }
        }
    }

    /// <summary>
    /// Clears the round's keys and score and recomputes the total. The marks are then reset through
    /// SetTargetMark.
    /// </summary>
    public void ResetRound(int round , bool reverse = false)
    {
        Score = 0;
        mRoundKeyList[round - 1] = new string[GJ.MaxThrow];
        mRoundScoreList[round - 1] = 0;
        SetSumScore(mRoundScoreList);
        SetTargetMark(round , reverse);
    }


    /// <summary>
    /// Walks rounds from startRound to Round and stops at the first round with no first key.
    /// TripleCount and KeepCount add to earlier totals, while RoundMarkCount is replaced.
    /// </summary>
    public void CreateAnalysisMarkCount(int startRound)
    {
        int[] RoundMark = new int[9];

        for (int i = startRound; i <= Round; i++)
        {
            var keys = GetKeys(i);
            var TripleKeyCount = 0;
            if (keys[0] == null)
                break;

            foreach (var key in keys)
            {
                if (key != null)
                {
                    var area = GJ.GetDart(key);
                    if (area.Contains("T") && !area.Equals("OUT"))
                    {
                        TripleKeyCount++;
                    }
                }
            }

            TripleCount += TripleKeyCount;

            // A round counts for KeepCount only when its first three keys are all present and none
            // is "MISS@" or "OUT@"; this needs GJ.MaxThrow of at least 3.
            if(CheckAllKeys(keys[0]) && CheckAllKeys(keys[1]) && CheckAllKeys(keys[2]))
            {
                KeepCount++;
            }

            var RoundMarkCount = GetRoundMark(i);
            if (RoundMarkCount > 0)
            {
                // Slot n-1 counts rounds with n marks. Example: a 6-mark round adds one to slot 5.
                // Rounds with no marks are not counted.
                RoundMark[RoundMarkCount - 1]++;
            }
        }

        RoundMarkCount = RoundMark;
        TotalCountThrow = GetThrowCount();

        Log.i("TripleCount:" + TripleCount);
        Log.i("KeepCount:" + KeepCount);
        Log.i("TotalCountThrow:" + TotalCountThrow);
        var num = 1;
        foreach (var n in RoundMarkCount)
        {
            Log.i(num + "MarkCount:" + n);
            num++;
        }
    }

    /// <summary>
    /// True for any key that exists and is neither "MISS@" nor "OUT@".
    /// </summary>
    bool CheckAllKeys(string key)
    {
        if (key == null)
        {
            return false;
        }
            
        if(key.Equals("MISS@") || key.Equals("OUT@"))
        {
            return false;
        }
        return true;
    }
}
