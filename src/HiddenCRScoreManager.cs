/*
 * Keeps each player's score, mark totals, awards and the two-player over-kill state, and computes
 * final placings. UpdateScore adds each dart's points and marks to the current player and to the
 * turn totals GotScore and gotCount, re-checks over-kill and triggers a count award once a turn
 * reaches five marks. ChangePlayer clears those turn totals and ResetRound undoes them. At game
 * end GameEndJudge tells whether the current player leads, and SetResult turns marks per turn into
 * MPR, ranks players and hands the results to ResultManager.
 */
using UnityEngine;

public class HiddenCRScoreManager : MonoSingleton<HiddenCRScoreManager>
{

    /// <summary>
    /// One result per player; OnInitialize allocates it and Start fills it, so Start must follow
    /// OnInitialize.
    /// </summary>
    private StandardCRResult[] standardCRResultArray;
    /// <summary>
    /// Turns started per player, used as the MPR divisor; Start counts the first player's first
    /// turn and ChangePlayer counts each later one.
    /// </summary>
    private int[] mprRound;
    private int[] mprCount;
    /// <summary>
    /// Marks gained in the current turn; five or more qualifies for a count award.
    /// </summary>
    private int gotCount;
    private bool tieScore;
    private int winner;
    /// <summary>
    /// Index of the player leading by 200 or more in a two-player game; 3 stands for none.
    /// </summary>
    private int overKillPlayer = 3;
    public int GotScore { get; private set; }
    /// <summary>
    /// A value of 1 makes ChangePlayer compute MPR80Persent, which sets it to 2; ResetRound turns 1
    /// back to 0.
    /// </summary>
    public int MPRFlag { get; set; }
    public bool countAwardFlag { get; set; }
    public bool[] OverKillFlag { get; set; }

    private void OnEnable()
    {
        StandardCRAwardManager.achieveAwardEvent += this.AchieveAwardEvent;
    }

    private void OnDisable()
    {
        StandardCRAwardManager.achieveAwardEvent -= this.AchieveAwardEvent;
    }

    public override void OnInitialize()
    {
        this.mprRound = new int[GBB.player_num];
        this.mprCount = new int[GBB.player_num];
        this.OverKillFlag = new bool[GBB.player_num];
        countAwardFlag = false;
        this.MPRFlag = 0;
        this.standardCRResultArray = new StandardCRResult[GBB.player_num];

    }

    private void Start()
    {
        for (var i = 0; i < this.standardCRResultArray.Length; i++)
        {
            this.standardCRResultArray[i] = new StandardCRResult();
            PlayerScoreWindowGrid.instance.SetPlayerScoreText(i + 1, string.Empty + this.standardCRResultArray[i].Score);
        }
        mprRound[0]++;

        

    }

    public void UpdateScore(int hitScore, StandardCricket.Target target, int markCount, int shotMarkCount)
    {
        int threwCount = HiddenCRSceneManager.instance.ThrewDartsCount;
        // Hits past the third dart are ignored, matching the scene manager.
        if(threwCount > 3)
        {
            return;
        }
        int score = hitScore;
        Log.i("スコア " + score);
        var result = this.standardCRResultArray[HiddenCRSceneManager.instance.CurrentPlayerNumber];
        if (GBB.player_num == 2)
        {
            // In a two-player game the over-kill leader's further hits add no points; e.g. at 450
            // to 240 player 0 leads and scores nothing while the gap stays at 200 or more. Marks
            // are still counted.
            if (HiddenCRSceneManager.instance.CurrentPlayerNumber != overKillPlayer)
            {
                result.Score += score;
                GotScore += score;
            }
        }
        else
        {
            result.Score += score;
            GotScore += score;
        }
        gotCount += shotMarkCount;
        Log.i("Target " + target + "GotCount" + gotCount);
        int playerNumber = HiddenCRSceneManager.instance.CurrentPlayerNumber;
        int playerNum = playerNumber + 1;
        PlayerScoreWindowGrid.instance.SetPlayerScoreText(playerNum, string.Empty + result.Score);
        mprCount[playerNumber] += shotMarkCount;
        Log.i("現在のマーク数" + mprCount[playerNumber]);
        // During play MPR100Persent holds the raw mark total; SetResult later turns it into marks
        // per turn.
        result.MPR100Persent = mprCount[playerNumber];

        if (GBB.player_num == 2)
        {
            StandardCRResult p1 = standardCRResultArray[0];
            StandardCRResult p2 = standardCRResultArray[1];

            // Re-checked after every hit, so both flags clear as soon as the gap falls below 200.
            if (p1.Score - p2.Score >= 200)
            {
                Log.i("OverKill P1:" + p1.Score + "P2:" + p2.Score);
                overKillPlayer = 0;
                OverKillFlag[overKillPlayer] = true;
            }
            else if (p2.Score - p1.Score >= 200)
            {
                Log.i("OverKill P2:" + p2.Score + "P1:" + p1.Score);
                overKillPlayer = 1;
                OverKillFlag[overKillPlayer] = true;
            }
            else
            {
                overKillPlayer = 3;
                OverKillFlag[0] = false;
                OverKillFlag[1] = false;
            }
        }

        // Example: marks of 2, 2 and 1 in one turn reach five; the award fires here only on the
        // third dart, otherwise the short-turn padding in HiddenCRRoundManager triggers it.
        if(gotCount < 5)
        {
            return;
        }
        else
        {
            countAwardFlag = true;
            Log.i("CountAwardの発生条件クリア");
            if (threwCount == 3)
            {
                CountAward(playerNumber, gotCount);
            }
        }

    }

    public void MPR80Persent()
    {
        for (int i = 0; i < GBB.player_num; i++)
        {
            // Divides marks so far by turns started, e.g. 17 marks over 8 turns gives 2.125.
            standardCRResultArray[i].MPR80Persent = standardCRResultArray[i].MPR100Persent / mprRound[i];
            Log.i(i + "番目の人は" + mprRound[i] + "Round目 獲得マーク数" + standardCRResultArray[i].MPR100Persent);
            Log.i(i + "番目の人の80%Statsは->" + standardCRResultArray[i].MPR80Persent);
        }
        this.MPRFlag = 2;
    }

    /// <summary>
    /// AwardはIndex優先ではなく、Countで判定
    /// </summary>
    public void CountAward(int playerIndex, int Count)
    {
        // Only totals from 5 to 9 raise an event, named "5Count" to "9Count"; any other total does
        // nothing.
        Log.i("Award発生 " + Count + "Count");
        switch (Count)
        {
            case 5:
                StandardCRAwardManager.instance.NotifyPlayCountAwardEvent("5Count");
                break;
            case 6:
                StandardCRAwardManager.instance.NotifyPlayCountAwardEvent("6Count");
                break;
            case 7:
                StandardCRAwardManager.instance.NotifyPlayCountAwardEvent("7Count");
                break;
            case 8:
                StandardCRAwardManager.instance.NotifyPlayCountAwardEvent("8Count");
                break;
            case 9:
                StandardCRAwardManager.instance.NotifyPlayCountAwardEvent("9Count");
                break;
        }
    }

    public void AchieveAwardEvent(Award.Type award, string movieName)
    {
        // Ton awards are left out of the award list; any other achieved award is added for the
        // current player.
        switch (award)
        {
            case Award.Type.HighTon:
            case Award.Type.LowTon:
                return;
        }
        Log.i("Award" + award.ToString());
        standardCRResultArray[HiddenCRSceneManager.instance.CurrentPlayerNumber].AwardList.Add(award);
    }

    public void ChangePlayer(int currentPlayerNumber)
    {
        // Clears the turn totals and counts one more turn for the incoming player.
        GotScore = 0;
        gotCount = 0;
        Log.i("MPRFLAG " + MPRFlag);
        if (MPRFlag == 1)
        {
            MPR80Persent();
        }
        countAwardFlag = false;
        Log.i(currentPlayerNumber + "番目のプレイヤーのマーク数" + mprCount[currentPlayerNumber]);
        mprRound[currentPlayerNumber]++;
    }

    /// <summary>
    /// Sets the given target to the Triple style in every player's score container except
    /// ResetPlayer.
    /// </summary>
    public void ClearMark(StandardCricket.Target Target, int ResetPlayer)
    {
        for (int i = 0; i < GBB.player_num; i++)
        {
            if(i == ResetPlayer)
            {
                continue;
            }
            StandardCricketScoreContainerManager.instance.NewSetScore(i, StandardCricket.ScoreStyle.Triple, Target);
        }
    }

    public void ResetRound()
    {
        countAwardFlag = false;
        if (MPRFlag == 1)
        {
            MPRFlag = 0;
        }
        var currentPlayer = HiddenCRSceneManager.instance.CurrentPlayerNumber;
        var result = this.standardCRResultArray[currentPlayer];
        Log.i("現在のプレイヤー" + currentPlayer);
        Log.i("このラウンドでの取得スコア" + GotScore + "- 今持っているスコア" + result.Score);
        Log.i("このラウンドでの取得カウント" + gotCount + "- 今持っているスコア" + mprCount[currentPlayer]);
        // Removes this turn's points and marks; e.g. at 300 points after a 60-point turn, the
        // score returns to 240.
        result.Score -= GotScore;
        mprCount[currentPlayer] -= gotCount;
        result.MPR100Persent = mprCount[currentPlayer];
        Log.i("リセットスコア->" + result.Score);
        Log.i("リセットカウント->" + mprCount[currentPlayer]);
        int playerNum = currentPlayer + 1;
        PlayerScoreWindowGrid.instance.SetPlayerScoreText(playerNum, string.Empty + result.Score);

        // When the reverse manager reports a played award, the last award entry is removed, and
        // one more before it when Ton80Flag is set.
        if (StandardCRRoundReverseManager.instance.IsPlayedAward)
        {
            Log.i("アワード削除");
            if (StandardCRAwardManager.instance.Ton80Flag)
            {
                Log.i("Ton80なのでBEDも削除");
                result.AwardList.RemoveAt(result.AwardList.Count - 1);
            }
            result.AwardList.RemoveAt(result.AwardList.Count - 1);
        }

        // A three-dart turn with five or more marks had its count award fired on the third dart,
        // so one more entry is removed.
        if(gotCount >= 5 && HiddenCRSceneManager.instance.ThrewDartsCount >= 3)
        {
            Log.i("5Count以上なのでCountAward削除");
            result.AwardList.RemoveAt(result.AwardList.Count - 1);
        }
        
        gotCount = 0;
        GotScore = 0;

        // Over-kill is checked again against the restored scores.
        if (GBB.player_num == 2)
        {
            StandardCRResult p1 = standardCRResultArray[0];
            StandardCRResult p2 = standardCRResultArray[1];
            if (p1.Score - p2.Score >= 200)
            {
                Log.i("OverKill P1:" + p1.Score + "P2:" + p2.Score);
                overKillPlayer = 0;
                OverKillFlag[overKillPlayer] = true;
            }
            else if (p2.Score - p1.Score >= 200)
            {
                Log.i("OverKill P2:" + p2.Score + "P1:" + p1.Score);
                overKillPlayer = 1;
                OverKillFlag[overKillPlayer] = true;
            }
            else
            {
                overKillPlayer = 3;
                OverKillFlag[0] = false;
                OverKillFlag[1] = false;
            }
        }
    }

    public int GameEndJudge()
    {
        // Returns 0 when the current player holds the top score or every player is tied, 1
        // otherwise; a single player always gets 0.
        if (GBB.player_num == 1)
        {
            return 0;
        }
        var currentPlayer = HiddenCRSceneManager.instance.CurrentPlayerNumber;
        int[] score = new int[GBB.player_num];
        int tieScoreCount = 1;
        int highScore = standardCRResultArray[0].Score;
        for (int i = 0; i < GBB.player_num; i++)
        {
            score[i] = standardCRResultArray[i].Score;
            if (i > 0)
            {

                // Only neighbouring scores are compared, so tieScoreCount reaches player_num only
                // when every score is equal; e.g. 5, 5, 3, 3 gives 3 with four players.
                if (score[i] == score[i - 1])
                {
                    tieScoreCount++;
                }
                if (highScore <= score[i])
                {
                    highScore = score[i];
                }
            }
        }
        if (tieScoreCount == GBB.player_num)
        {
            this.tieScore = true;
            // In a full tie the current player is recorded as winner for SetResult.
            this.winner = currentPlayer;
            return 0;
        }
        if (highScore == score[currentPlayer])
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    public void SetResult()
    {
        int[] score = new int[GBB.player_num];
        for (int i = 0; i < GBB.player_num; i++)
        {
            var result = standardCRResultArray[i];
            // MPR is marks per turn rounded to two decimals with Mathf.Round; e.g. 10 marks over 3
            // turns gives 3.33.
            result.MPR100Persent = (float)mprCount[i] / (float)mprRound[i];
            result.MPR100Persent = Mathf.Round(result.MPR100Persent * 100.0f) / 100.0f;
            score[i] = standardCRResultArray[i].Score;
            Log.i(i + "番目は" + score[i] + "点");
            Log.i(i + "番目のMPR" + result.MPR100Persent);
            Log.i(i + "番目の獲得Count" + mprCount[i]);
        }
        ResultManager.instance.StandardCRResultArray = this.standardCRResultArray;
        if (GBB.player_num == 1)
        {
            return;
        }
        // All four slots start at order 1.
        for (int i = 0; i < 4; i++)
        {
            GBB.player_info[i].result_order = 1;
        }
        // Each player's order rises by one for every player with a higher score; e.g. scores 300,
        // 200, 200 give orders 1, 2, 2. In a full tie everyone gets 2 except the recorded winner,
        // who gets 1.
        for (int i = 0; i < GBB.player_num; i++)
        {
            for (int j = 0; j < GBB.player_num; j++)
            {
                if (this.tieScore)
                {
                    GBB.player_info[i].result_order = 2;
                    GBB.player_info[this.winner].result_order = 1;
                }
                else
                {
                    Log.i("スコア" + score[i] + " VS " + score[j]);

                    if (score[i] > score[j])
                    {
                        Log.i(score[i] + " の方が " + score[j] + "より大きい");
                        GBB.player_info[j].result_order += 1;
                        Log.i(i + "番目は現在" + GBB.player_info[j].result_order + "位です");
                    }
                }
            }
        }
        if (GBB.player_num == 2)
        {
            StandardCRResult p1 = standardCRResultArray[0];
            StandardCRResult p2 = standardCRResultArray[1];
            // With two players, the one ranked 1 gets "1" and the other gets "2".
            if (GBB.player_info[0].result_order == 1)
            {
                p1.ResultGame = "1";
                p2.ResultGame = "2";
            }
            else
            {
                p1.ResultGame = "2";
                p2.ResultGame = "1";
            }
        }
    }
}
