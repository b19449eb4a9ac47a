/*
 * Keeps cut-throat scores, mark counts and per-turn deltas for each player, and judges spoilers,
 * overkill, game end and final ranking from them. UpdateScore adds a hit's points to every player
 * the target manager leaves at IncrimentPlayer 0 who isn't spoiled, ranks with 1 for the lowest
 * score, flags overkill and fires count awards. ResetRound subtracts the same per-turn GotScore,
 * gotCount and minusCount to undo a turn. Arrays are sized from GBB.player_num in OnInitialize and
 * filled in Start, so OnInitialize must run first. SkipSpoilerPlayer uses 0 for playing, 1 for
 * spoiled this turn and 2 for spoiled and settled by a player change.
 */
using UnityEngine;


public class HiddenCutThroatScoreManager : MonoSingleton<HiddenCutThroatScoreManager>
{
    private StandardCRResult[] cutThroatResultArray;
    /// <summary>
    /// Turns started per player, used as the MPR divisor. Start sets player 0's to 1, and
    /// ChangePlayer increments it for each incoming player.
    /// </summary>
    private int[] mprRound;
    /// <summary>
    /// Total marks per player; ResetRound subtracts gotCount from the thrower's total.
    /// </summary>
    private int[] mprCount;
    /// <summary>
    /// How many times DethPlayerCount shrank ActivePlayer_Num this turn, so that ResetRound can add
    /// them back.
    /// </summary>
    private int minusCount = 0;
    /// <summary>
    /// Marks the current thrower has scored this turn. It is cleared by ChangePlayer and
    /// ResetRound, and 5 or more enables a count award.
    /// </summary>
    private int gotCount = 0;
    /// <summary>
    /// Points each player received this turn, kept so ResetRound can take exactly those points
    /// away.
    /// </summary>
    public int[] GotScore;
    private int beforeClosePlayer_Num = 0;
    public int MPRFlag { get; set; }
    /// <summary>
    /// Index of the lowest-scoring player found by the overkill check; set to 5 whenever no
    /// overkill is found.
    /// </summary>
    private int overKillPlayer = 5;
    public bool[] OverKillFlag {get; set;}
    public bool countAwardFlag {get; set;}
    public bool GameSetFlag { get;set;}
    /// <summary>
    /// Rank per player, where 1 is the lowest score and tied players share a rank.
    /// </summary>
    private int[] ranking { get; set; }
    public int FirstPlayer { get; set; }
    /// <summary>
    /// tieScore and winner are set by GameEndJudge when every active score is equal, and read by
    /// SetResult.
    /// </summary>
    private int winner = 0;
    private bool tieScore = false;
    public bool NotCheckSpoiler { get; set; }
    public int[] SkipSpoilerPlayer { get; set; }

    private void OnEnable()
    {
        StandardCRAwardManager.achieveAwardEvent += AchieveAwardEvent;
    }

    private void OnDisable()
    {
        StandardCRAwardManager.achieveAwardEvent -= AchieveAwardEvent;
    }

    public override void OnInitialize()
    {
        this.GotScore = new int[GBB.player_num];
        this.mprRound = new int[GBB.player_num];
        this.mprCount = new int[GBB.player_num];
        this.ranking = new int[GBB.player_num];
        this.OverKillFlag = new bool[GBB.player_num];
        this.countAwardFlag = false;
        this.NotCheckSpoiler = false;
        this.MPRFlag = 0;
        this.GameSetFlag = false;
        this.SkipSpoilerPlayer = new int[GBB.player_num];
        this.cutThroatResultArray = new StandardCRResult[GBB.player_num];
        FirstPlayer = 0;
    }

    void Start()
    {
        for (int i = 0; i < this.cutThroatResultArray.Length; i++)
        {
            this.cutThroatResultArray[i] = new StandardCRResult();
            // Every player starts at rank 1, and their starting score is written to the 1-based
            // score window slot.
            this.ranking[i] = 1;
            PlayerScoreWindowGrid.instance.SetPlayerScoreText(i+1, string.Empty + this.cutThroatResultArray[i].Score.ToString());

        }

        // Player 0 throws first, so their turn count starts at 1.
        this.mprRound[0]++;
    }

    public void UpdateScore(int hitScore, StandardCricket.Target target, int markCount,int shotMarkCount)
    {
        int throwDartsCount = HiddenCutThroatSceneManager.instance.ThrewDartsCount;
        // A dart beyond the third does not score.
        if(throwDartsCount >3)
        {
            return;
        }

        int score = hitScore;

        Log.i("スコア " + score);

        StandardCRResult thrower = this.cutThroatResultArray[HiddenCutThroatSceneManager.instance.CurrentPlayerNumber];
        int CurrentPlayer = HiddenCutThroatSceneManager.instance.CurrentPlayerNumber;


        for (int i = 0; i < HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num; i++)
        {

            StandardCRResult result = this.cutThroatResultArray[i];
            Log.i("IncrimentPlayer " + i + " :" + HiddenCutThroatTargetManager.instance.IncrimentPlayer[i]);

            // A hit's points go only to players the target manager still marks with 0 and who are
            // not spoiled.
            if (HiddenCutThroatTargetManager.instance.IncrimentPlayer[i] == 0 && SkipSpoilerPlayer[i] == 0)
            {
                result.Score += score;

                GotScore[i] += score;
                PlayerScoreWindowGrid.instance.SetPlayerScoreText(i+1, string.Empty + result.Score);
                
            } 

        }

        
        gotCount += shotMarkCount;

        Log.i("チェックメイトフラグ " + HiddenCutThroatTargetManager.instance.CheckMateFlag);
        // A check-mate state of 2 judges spoilers against CheckMatePlayer before ranking.
        if(HiddenCutThroatTargetManager.instance.CheckMateFlag == 2 )
        {
           SpoilerCheck(HiddenCutThroatTargetManager.instance.CheckMatePlayer);
        }
        //スコアを比較するため、1位だけを出す
        int[] tmpscore = new int[GBB.player_num];
        // Each pair where player i scores below player j pushes j down a rank, e.g. scores {0, 40,
        // 40} give ranks {1, 2, 2}.
        for (int i=0; i < GBB.player_num; i++)
        {
            ranking[i] = 1;
            tmpscore[i] = this.cutThroatResultArray[i].Score;
        }

        // If no rank-1 or rank-2 player is found below, the comparison falls back to players 0 and
        // 1.
        int tmpfirstPlay = this.cutThroatResultArray[0].Score;
        int tmpSecondPlay = this.cutThroatResultArray[1].Score;
        for (int i=0;i< HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num; i++)
        {
            for(int j = 0; j < HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num; j++) {
                Log.i("スコア" + tmpscore[i] + " VS " + tmpscore[j]);
                if (tmpscore[i]  < tmpscore[j])
                {
                    Log.i(tmpscore[i] + " の方が " + tmpscore[j] + "より大きい");
                    ranking[j] += 1;
                    Log.i(i + "番目は現在" + ranking[j] + "位です");
                }
            }
        }

        // Spoiled players are skipped. If several players tie at rank 1, the last one scanned
        // becomes overKillPlayer.
        for(int i= this.FirstPlayer; i< HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num; i++)
        {
            if (SkipSpoilerPlayer[i] >= 1)
            {
                continue;
            }
            switch (ranking[i])
            {
                case 1:
                    tmpfirstPlay = tmpscore[i];
                    overKillPlayer = i;
                    break;
                case 2:
                    tmpSecondPlay = tmpscore[i];
                    break;
            }
        }

        Log.i("1位は" + tmpfirstPlay + "点　2位は" + tmpSecondPlay + "点");
        // A gap of at least 200 flags the leader, e.g. 20 against 220 gives a gap of 200.
        if ((tmpSecondPlay - tmpfirstPlay) >= 200)
        {
            Log.i("オーバキル発生");
            OverKillFlag[overKillPlayer] = true;
        }else
        {
            // Every flag is cleared, a former leader's too.
            System.Array.Clear(OverKillFlag, 0, OverKillFlag.Length);
            overKillPlayer = 5;
        }
        Log.i("overkillPlayer :" + overKillPlayer +" この人と2位の差" + (tmpSecondPlay - tmpfirstPlay));





        //MPR用
        this.mprCount[CurrentPlayer] += shotMarkCount;
        // MPR100Persent holds the raw mark total here; SetResult later divides it by the turn
        // count.
        thrower.MPR100Persent = this.mprCount[CurrentPlayer];

        if (gotCount < 5)
        {
            return;
        }
        countAwardFlag = true;
        // Count awards fire only on the third dart, e.g. 5 marks after three darts fires "5Count".
        if (throwDartsCount == 3)
        {
            CountAward(CurrentPlayer, gotCount);
        }
       
        
    }

    /// <summary>
    /// Divides each player's mark total by their turn count. It then sets MPRFlag to 2, so
    /// ChangePlayer does not run it again until the flag returns to 1.
    /// </summary>
    public void MPR80Persent()
    {
        for (int i = 0; i < GBB.player_num; i++)
        {
            this.cutThroatResultArray[i].MPR80Persent = this.cutThroatResultArray[i].MPR100Persent / this.mprRound[i];
            Log.i(i + "番目の人は" + this.mprRound[i] + "Round目 獲得マーク数" + this.cutThroatResultArray[i].MPR100Persent);
            Log.i(i + "番目の人の80%Statsは->" + this.cutThroatResultArray[i].MPR80Persent);
        }

        this.MPRFlag = 2;

    }

    public void CountAward(int playerIndex,int Count)
    {
        // A count outside 5–9 fires nothing.
        switch (Count)
        {
            case 5:MonoSingleton<StandardCRAwardManager>.instance.NotifyPlayCountAwardEvent("5Count");break;
            case 6: MonoSingleton<StandardCRAwardManager>.instance.NotifyPlayCountAwardEvent("6Count");break;
            case 7: MonoSingleton<StandardCRAwardManager>.instance.NotifyPlayCountAwardEvent("7Count");break;
            case 8: MonoSingleton<StandardCRAwardManager>.instance.NotifyPlayCountAwardEvent("8Count");break;
            case 9: MonoSingleton<StandardCRAwardManager>.instance.NotifyPlayCountAwardEvent("9Count");break;
        }
    }
    /// <summary>
    /// Ton awards are not recorded. Every other award is appended to the current thrower's list,
    /// and ResetRound removes awards from the end of this list.
    /// </summary>
    public void AchieveAwardEvent(Award.Type award, string movieName)
    {
        switch (award)
        {
            case Award.Type.HighTon: return;
            case Award.Type.LowTon: return;
            default:
                Log.i("Award" + award.ToString());
                cutThroatResultArray[HiddenCutThroatSceneManager.instance.CurrentPlayerNumber].AwardList.Add(award);
                return;
        }
    }

    public void ChangePlayer(int currentPlayerNumber)
    {
        Log.i("MPRFLAG " + MPRFlag);
        // An MPR flag of 1 makes the per-turn MPR values be computed before the turn changes.
        if (this.MPRFlag == 1)
        {
            MPR80Persent();
        }


        for(int i=0; i < GBB.player_num; i++)
        {
            // A player spoiled this turn is settled at 2, and their IncrimentPlayer entry is set
            // to 2 so UpdateScore's check for 0 excludes them from scoring.
            if(SkipSpoilerPlayer[i] == 1)
            {
                SkipSpoilerPlayer[i] = 2;
                HiddenCutThroatTargetManager.instance.IncrimentPlayer[i] = 2;
            }
            GotScore[i] = 0;
            gotCount = 0;
        }
        minusCount = 0;

        beforeClosePlayer_Num = 0;

        countAwardFlag = false;
        Log.i(currentPlayerNumber +"番目のプレイヤーのマーク数" + mprCount[currentPlayerNumber]);
        // The incoming player's turn count grows here, so the MPR divisors count started turns.
        mprRound[currentPlayerNumber]++;
    }

    /// <summary>
    /// Gives every player except ResetPlayer a Triple score style on the target.
    /// </summary>
    public void ClearMark(StandardCricket.Target Target,int ResetPlayer)
    {
        for(int i=0; i < GBB.player_num; i++)
        {
            if(i == ResetPlayer)
            {
                continue;
            }

            StandardCricketScoreContainerManager.instance.NewSetScore(i, StandardCricket.ScoreStyle.Triple, Target);
        }
    }

    /// <summary>
    /// Undoes the current turn using the per-turn deltas that UpdateScore and DethPlayerCount
    /// recorded. ResetRoundEvent calls it before clearing the dart count, because the score
    /// rollback depends on ThrewDartsCount &gt; 0.
    /// </summary>
    public void ResetRound()
    {
        this.countAwardFlag = false;
        if (this.MPRFlag == 1)
        {
            this.MPRFlag = 0;
        }
        this.beforeClosePlayer_Num = 0;
        Log.i("戻す前 ActivePlayer " + HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num);
        Log.i("ClosePlayer " + HiddenCutThroatUIManager.GetInstance.ClosePlayer_Num);
        // Restores the active seats that DethPlayerCount removed during this turn.
        if(minusCount > 0)
        {
            HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num += minusCount;
        }

        Log.i("ActivePlayer " + HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num);
        Log.i("ClosePlayer " + HiddenCutThroatUIManager.GetInstance.ClosePlayer_Num);
        int currentPlayerNumber = HiddenCutThroatSceneManager.instance.CurrentPlayerNumber;
        StandardCRResult thrower = this.cutThroatResultArray[currentPlayerNumber];


        Log.i("現在のプレイヤー" + currentPlayerNumber);
        Log.i("このラウンドでの取得カウント" + gotCount + "- 今持っているカウント"+this.mprCount[currentPlayerNumber]);
        
        for (int i = 0;i < GBB.player_num; i++)
        {
            StandardCRResult result = this.cutThroatResultArray[i];
            // Points are taken back only from players still scoring, and only when a dart was
            // thrown.
            if (HiddenCutThroatTargetManager.instance.IncrimentPlayer[i] == 0 && HiddenCutThroatSceneManager.instance.ThrewDartsCount >0 )
            {


                
                Log.i("このラウンドでの" + i + "の取得スコア" + this.GotScore[i]+"- " + i + "番目の今持っているスコア" + result.Score);

                result.Score -= this.GotScore[i];

                PlayerScoreWindowGrid.instance.SetPlayerScoreText(i+1, string.Empty + result.Score);
            }

            // A spoiler from this turn is revived: set back to 0 and its spoiler display hidden.
            if (this.SkipSpoilerPlayer[i] == 1)
            {
                this.SkipSpoilerPlayer[i] = 0;
                HiddenCutThroatUIManager.GetInstance.HideSpoiler(i);
            }

            
            // Players at 0 are recounted to rebuild ClosePlayer_Num and scoring is enabled for
            // them again; settled spoilers at 2 stay out.
            if (this.SkipSpoilerPlayer[i] == 0)
            {
                ++this.beforeClosePlayer_Num;
                HiddenCutThroatTargetManager.instance.IncrimentPlayer[i] = 0;
            }
            this.GotScore[i] = 0;

            
            Log.i("spoilerPlayer " + i + "番目 " + SkipSpoilerPlayer[i] + "インクリメントプレイヤー " + HiddenCutThroatTargetManager.instance.IncrimentPlayer[i]);
        }
        HiddenCutThroatUIManager.GetInstance.ClosePlayer_Num = this.beforeClosePlayer_Num;
        this.mprCount[currentPlayerNumber] -= this.gotCount;
        thrower.MPR100Persent = this.mprCount[currentPlayerNumber];
        // With more than two players left, spoiler checks are switched back on, because
        // DethPlayerCount switches them off at two.
        if (HiddenCutThroatUIManager.GetInstance.ClosePlayer_Num > 2)
        {
            this.NotCheckSpoiler = false;
        }
        Log.i("リセットカウント->" + this.mprCount[currentPlayerNumber]);

        //オーバーキルのやり直しのために用の関数
        // Ranked again even with no overkill left (5): the turn taken back may have ended one.
        {
            // Repeats the ranking and overkill check from UpdateScore on the rolled-back scores.
            int[] tmpscore = new int[GBB.player_num];
            for (int i = 0; i < GBB.player_num; i++)
            {
                ranking[i] = 1;
                tmpscore[i] = this.cutThroatResultArray[i].Score;
            }

            int tmpfirstPlay = this.cutThroatResultArray[0].Score;
            int tmpSecondPlay = this.cutThroatResultArray[1].Score;
            for (int i = 0; i < HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num; i++)
            {
                for (int j = 0; j < HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num; j++)
                {
                    Log.i("スコア" + tmpscore[i] + " VS " + tmpscore[j]);
                    if (tmpscore[i] < tmpscore[j])
                    {
                        Log.i(tmpscore[i] + " の方が " + tmpscore[j] + "より大きい");
                        ranking[j] += 1;
                        Log.i(i + "番目は現在" + ranking[j] + "位です");
                    }
                }
            }

            for (int i = this.FirstPlayer; i < HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num; i++)
            {
                if (SkipSpoilerPlayer[i] >= 1)
                {
                    continue;
                }
                switch (ranking[i])
                {
                    case 1:
                        tmpfirstPlay = tmpscore[i];
                        overKillPlayer = i;
                        break;
                    case 2:
                        tmpSecondPlay = tmpscore[i];
                        break;
                }
            }

            Log.i("1位は" + tmpfirstPlay + "点　2位は" + tmpSecondPlay + "点");
            if ((tmpSecondPlay - tmpfirstPlay) >= 200)
            {
                Log.i("オーバキル発生");
                OverKillFlag[overKillPlayer] = true;
            }
            else
            {
                System.Array.Clear(OverKillFlag, 0, OverKillFlag.Length);
                overKillPlayer = 5;
            }
            Log.i("overkillPlayer :" + overKillPlayer + " この人と2位の差" + (tmpSecondPlay - tmpfirstPlay));
        }

        // Removes the award played this turn from the end of the list, plus one more entry when
        // Ton80Flag is set.
        if (MonoSingleton<StandardCRRoundReverseManager>.instance.IsPlayedAward)
        {
            Log.i("アワード削除");
            if (MonoSingleton<StandardCRAwardManager>.instance.Ton80Flag)
            {
                Log.i("Ton80なのでBEDも削除");
                thrower.AwardList.RemoveAt(thrower.AwardList.Count - 1);
            }
            thrower.AwardList.RemoveAt(thrower.AwardList.Count - 1);
        }

        // A count award of 5 or more on the third dart also left an entry, which is removed here.
        // gotCount is cleared only after this check because the check reads it.
        if(this.gotCount >=5 && HiddenCutThroatSceneManager.instance.ThrewDartsCount == 3)
        {
            Log.i("5Count以上なのでCountAward削除");
            thrower.AwardList.RemoveAt(thrower.AwardList.Count - 1);
        }

        gotCount = 0;
        minusCount = 0;
    }

    /// <summary>
    /// Returns 0 when all active scores are tied, recording the current player as winner, or when
    /// the current player holds the lowest score; otherwise it returns 1. Ties are counted between
    /// neighbours, e.g. {30, 30, 30} with 3 active players gives bottomScore 3.
    /// </summary>
    public int GameEndJudge()
    {
        int currentPlayer = HiddenCutThroatSceneManager.instance.CurrentPlayerNumber;
        int[] playerScore = new int[GBB.player_num];
        int bottomScore = 1;
        int tmpScore = this.cutThroatResultArray[0].Score;
        for (int i=0;i< GBB.player_num; i++)
        {
            playerScore[i] = this.cutThroatResultArray[i].Score;
            if (i > 0)
            {
                if (playerScore[i] == playerScore[i - 1])
                {
                    bottomScore++;
                }

                if (tmpScore >= playerScore[i])
                {
                    tmpScore = playerScore[i];
                }
            }
        }

        if (bottomScore ==HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num)
        {
            tieScore = true;
            this.winner = currentPlayer;
            return 0;
        }
        else if (tmpScore == playerScore[currentPlayer])
        {
            return 0;
        }

        return 1;
    }

    //Play状態のものだけを比較
    public void SpoilerJudge()
    {
        // Once only two players can still close, no more spoilers are judged.
        if (this.NotCheckSpoiler)
        {
            return;
        }
        int currentPlayer = HiddenCutThroatSceneManager.instance.CurrentPlayerNumber;
        int[] playerScore = new int[HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num];
        Log.i("spoiler発生、spoilerjudge");
        for (int i = 0; i < HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num; i++)
        {
            if (this.SkipSpoilerPlayer[i] >= 1)
            {
                continue;
            }
            playerScore[i] = this.cutThroatResultArray[i].Score;

            // Every active, unspoiled player scoring above the current thrower is marked 1, e.g.
            // with the thrower on 50, players on 40 and 80 leave only the 80 marked.
            if (this.cutThroatResultArray[currentPlayer].Score < playerScore[i])
            {
                this.SkipSpoilerPlayer[i] = 1;
            }

            Log.i("プレイヤー" + (i + 1) + " [0,継続 1,失格]:" + SkipSpoilerPlayer[i]);
            if (this.SkipSpoilerPlayer[i] == 1)
            {
                // DethPlayerCount takes a 1-based number.
                this.DethPlayerCount(i+1);
                HiddenCutThroatUIManager.GetInstance.ShowSpoiler(i);
            }

        }
       
        Log.i("ジャッジ クローズプレイヤー" + HiddenCutThroatUIManager.GetInstance.ClosePlayer_Num);
        HiddenCutThroatTargetManager.instance.CloseCheck();

}

    //このままだとプレイヤーが２人になると比較ができない
    public void SpoilerCheck(int checkPlayer)
    {
        if (this.NotCheckSpoiler)
        {
            return;
        }
        int[] playerScore = new int[HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num];
        Log.i("spoiler発生、spoilerチェック");
        for (int i = 0; i < HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num; i++)
        {
            if (this.SkipSpoilerPlayer[i] >= 1)
            {
                continue;
            }
            playerScore[i] = this.cutThroatResultArray[i].Score;

            Log.i("チェックプレイヤー" + (checkPlayer + 1));
            if (playerScore[i] <= this.cutThroatResultArray[checkPlayer].Score)
            {
                Log.i("チェックプレイヤー" + (checkPlayer + 1) + "より点数が低いのでスポイラーではない");
                this.SkipSpoilerPlayer[i] = 0;
            }
            if (playerScore[i] > this.cutThroatResultArray[checkPlayer].Score)
            {
                Log.i("チェックプレイヤー" + (checkPlayer + 1) + "より点数が高いのでスポイラー");
                this.SkipSpoilerPlayer[i] = 1;
            }

            Log.i("プレイヤー" + (i + 1) + " [0,継続 1,失格]:" + SkipSpoilerPlayer[i]);

            if (this.SkipSpoilerPlayer[i] == 1)
            {
                this.DethPlayerCount(i + 1); //i＋1にしないと０になっていやだよ!
                HiddenCutThroatUIManager.GetInstance.ShowSpoiler(i);
            }
        }
        
        Log.i("check クローズプレイヤー" + HiddenCutThroatUIManager.GetInstance.ClosePlayer_Num);

        //ジャッジの前にクローズチェックを呼ぶ
        HiddenCutThroatTargetManager.instance.CloseCheck();

}

    /// <summary>
    /// Takes a 1-based number and lowers the count of players who can still close. If the player
    /// sits in the last active seat, e.g. number 3 with 3 active, the active seat count shrinks and
    /// minusCount records it for ResetRound. Once two players remain, spoiler checks stop.
    /// </summary>
    private void DethPlayerCount(int number)
    {
        HiddenCutThroatUIManager.GetInstance.ClosePlayer_Num -= 1;
        if(number == HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num)
        {
            HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num -= 1;
            this.minusCount += 1;
        }
        if(HiddenCutThroatUIManager.GetInstance.ClosePlayer_Num == 2)
        {
            this.NotCheckSpoiler = true;
        }
    }

  /// <summary>
  /// MPR is marks divided by turns, rounded to two places, e.g. 17 / 6 = 2.833… → 283 / 100 = 2.83.
  /// </summary>
  public void SetResult()
  {
        int[] tmpscore = new int[GBB.player_num];
        for (int i=0;i < GBB.player_num; i++)
        {
            StandardCRResult result = this.cutThroatResultArray[i];
            result.MPR100Persent = (float)this.mprCount[i] / (float)this.mprRound[i];

            result.MPR100Persent = Mathf.Round(result.MPR100Persent * 100f) / 100f;

            tmpscore[i] = this.cutThroatResultArray[i].Score;
            Log.i(i + "番目は" + tmpscore[i]+"点");
            Log.i(i + "番目のMPR100 " + result.MPR100Persent);
            Log.i(i + "番目の獲得Count " + this.mprCount[i]);
            Log.i(i + "番目のRound数 " + this.mprRound[i]);
        }
        
        MonoSingleton<ResultManager>.instance.StandardCRResultArray = this.cutThroatResultArray;

        // The first four player_info entries start at rank 1 before ranking.
        for(int i=0; i < 4; i++)
        {
            GBB.player_info[i].result_order = 1;
        }
        for (int i=0; i < GBB.player_num; i++)
        {
            for (int j=0; j < GBB.player_num; j++)
            {
                // On an all-tie end, every player gets order 2 and the recorded winner gets 1;
                // otherwise the pairwise ranking from UpdateScore applies.
                if (tieScore)
                {
                    GBB.player_info[i].result_order = 2;
                    GBB.player_info[this.winner].result_order = 1;
                }
                else
                {
                    Log.i("スコア" + tmpscore[i] + " VS " + tmpscore[j]);
                    if (tmpscore[i] < tmpscore[j])
                    {
                        Log.i(tmpscore[i] + " の方が " + tmpscore[j] + "より大きい");
                        GBB.player_info[j].result_order += 1;
                        Log.i(i + "番目は現在" + GBB.player_info[j].result_order + "位です");
                    }
                }

            }
        }

        
  }

    /// <summary>
    /// First looks for the first seat after nowNumber with state 0, then wraps to the lowest such
    /// seat other than nowNumber. If none exists it returns currentActivePlayer, e.g. states {0, 2,
    /// 1, 0} from nowNumber 1 give 3.
    /// </summary>
    public int NextPlayer(int currentActivePlayer,int nowNumber)
    {
        bool NextPlayFlag = false;
        int NextPlayer = currentActivePlayer;
        
        for(int i=nowNumber; i < GBB.player_num; i++)
        {
            if(i == nowNumber)
            {
                continue;
            }
            if(this.SkipSpoilerPlayer[i] == 0 && !NextPlayFlag)
            {
                NextPlayFlag = true;
                NextPlayer = i;
                
            }
        }
        if (NextPlayFlag)
        {
            return NextPlayer;
        }
        for (int i = 0; i < GBB.player_num; i++)
        {
            if (i == nowNumber)
            {
                continue;
            }
            if (this.SkipSpoilerPlayer[i] == 0)
            {
                NextPlayer = i;
                break;
            }
        }

        return NextPlayer;
    }

    /// <summary>
    /// Sets FirstPlayer to the lowest seat with state 0, and leaves it unchanged if no seat has
    /// state 0.
    /// </summary>
    public void FirstPlayerCheck()
    {
        if(this.SkipSpoilerPlayer[0] == 0)
        {
            this.FirstPlayer = 0;
            return;
        }
        for (int i=1; i< GBB.player_num; i++)
        {
            if(this.SkipSpoilerPlayer[i] == 0)
            {
                this.FirstPlayer = i;
                break; 
            }
        }
    }
}
