/*
 * Keeps cut-throat cricket scores for every player: a thrower's points are added to the opponents
 * who are still open to them, and lower totals rank better. UpdateScore runs for each dart, adding
 * points, counting marks, re-ranking players and flagging an overkill. ChangePlayer commits a turn
 * and ResetRound undoes it using the per-turn totals GotScore, gotCount and minusCount, so nothing
 * may clear those between the two calls. The spoiler checks mark players in SkipSpoilerPlayer, and
 * NextPlayer, FirstPlayerCheck and the rank scans skip them. GameEndJudge decides whether the game
 * is over, and SetResult turns marks into marks per round and writes final orders into the shared
 * player info.
 */
using VELVATOR = GBB; // GBB holds player_num, the count these arrays are sized by
public class CutThroatScoreManager : MonoSingleton<CutThroatScoreManager>
{
    /// <summary>
    /// Per-player flag, set for the rank-1 (lowest score) player when an overkill is found; the
    /// whole array is cleared whenever none is found.
    /// </summary>
    public bool[] OverKillFlag { get; set; }
    /// <summary>
    /// Raised once a turn reaches 5 marks; cleared by ChangePlayer and ResetRound.
    /// </summary>
    public bool countAwardFlag { get; set; }
    /// <summary>
    /// Lowest index still in play, set by FirstPlayerCheck; the rank scans start here, so players
    /// before it are never read as 1st or 2nd.
    /// </summary>
    public int FirstPlayer { get; set; }
    /// <summary>
    /// Rank per player: 1 plus the number of active players with a strictly lower score, rebuilt on
    /// each dart and on ResetRound.
    /// </summary>
    private int[] ranking { get; set; }
    /// <summary>
    /// When true, both spoiler checks return at once; DethPlayerCount sets it when ClosePlayer_Num
    /// reaches 2, and ResetRound clears it when the count is back above 2.
    /// </summary>
    public bool NotCheckSpoiler { get; set; }
    /// <summary>
    /// 0 = still in play, 1 = marked as spoiler during this turn (ResetRound can undo it), 2 = made
    /// final by ChangePlayer.
    /// </summary>
    public int[] SkipSpoilerPlayer { get; set; }
    /// <summary>プレイヤー毎の判定</summary>
    private StandardCRResult[] cutThroatResultArray;
    /// <summary>一度に獲得したスコア</summary>
    public int[] GotScore;
    /// <summary>何ラウンドやったか</summary>
    private int[] mprRound;
    /// <summary>獲得マーク数</summary>
    private int[] mprCount;
    /// <summary>MPR用のフラグ</summary>
    public int MPRFlag = 0;
    /// <summary>ActivePlayer用</summary>
    private int minusCount;
    /// <summary>一度に取ったマーク数</summary>
    private int gotCount;
    /// <summary>before Active\Close</summary>
    private int beforeClosePlayer_Num;
    /// <summary>全員クローズ</summary>
    public bool GameSetFlag = false;
    /// <summary>オーバーキルされた人</summary>
    private int overKillPlayer = 5;
    /// <summary>全員同点か</summary>
    private bool tieScore = false;
    /// <summary>勝者</summary>
    private int winner;

    /// <summary>
    /// The handler is added here and removed in OnDisable, so awards are only recorded while this
    /// component is enabled.
    /// </summary>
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
        // Every array is sized by player_num and indexed by 0-based player number; the score
        // window and DethPlayerCount take 1-based numbers instead.
        GotScore = new int[VELVATOR.player_num];
        mprRound = new int[VELVATOR.player_num];
        mprCount = new int[VELVATOR.player_num];
        ranking = new int[VELVATOR.player_num];
        OverKillFlag = new bool[VELVATOR.player_num];
        countAwardFlag = false;
        NotCheckSpoiler = false;
        MPRFlag = 0;
        SkipSpoilerPlayer = new int[VELVATOR.player_num];
        cutThroatResultArray = new StandardCRResult[VELVATOR.player_num];
        FirstPlayer = 0;
    }

    private void Start()
    {
        // Uses the arrays OnInitialize allocates, so OnInitialize must run first; each player gets
        // a fresh result, and its starting score is shown in window slot i+1.
        for (int i = 0; i < cutThroatResultArray.Length; i++)
        {
            cutThroatResultArray[i] = new StandardCRResult();
            ranking[i] = 1;
            MonoSingleton<PlayerScoreWindowGrid>.instance.SetPlayerScoreText(i + 1, "" + cutThroatResultArray[i].Score);
        }
        // mprRound is the divisor in MPR80Persent and SetResult, so the opening turn of player 0
        // is counted here.
        mprRound[0]++;
    }
    /// <summary>
    /// スコア更新
    /// </summary>
    /// <param name="hitScore">獲得スコア</param>
    public void UpdateScore(int hitScore, StandardCricket.Target target, int markCount, int shotMarkCount)
    {
        //何投目か
        int tDartCount = MonoSingleton<CutThroatSceneManager>.instance.ThrewDartsCount;

        // Darts past the third of a turn change nothing.
        if (tDartCount > 3)
        {
            return;
        }

        //獲得スコア
        int score = hitScore;

        Log.i("スコア " + score);

        // The thrower's own record; only the mark total is written to it here, while points go to
        // the players chosen in the loop below.
        StandardCRResult standardCRResult = cutThroatResultArray[MonoSingleton<CutThroatSceneManager>.instance.CurrentPlayerNumber];

        //現在のプレイヤー
        int nowPlayNumber = MonoSingleton<CutThroatSceneManager>.instance.CurrentPlayerNumber;


        // Points go only to players below ActivePlayer_Num whose IncrimentPlayer entry is 0 and
        // who are not marked as spoilers. GotScore keeps each player's share for this turn so
        // ResetRound can subtract it. Example: a dart worth 40 with players 1 and 2 open adds 40
        // to both.
        for (int i = 0; i < CutThroatUIManager.GetInstance.ActivePlayer_Num; i++)
        {
            StandardCRResult result = cutThroatResultArray[i];
            Log.i("IncrimentPlayer " + i + " :" + MonoSingleton<CutThroatTargetManager>.instance.IncrimentPlayer[i]);
            if (MonoSingleton<CutThroatTargetManager>.instance.IncrimentPlayer[i] == 0 && SkipSpoilerPlayer[i] == 0)
            {
                result.Score += score;
                GotScore[i] += score;
                MonoSingleton<PlayerScoreWindowGrid>.instance.SetPlayerScoreText(i+1,""+result.Score);
            }
        }

        //取ったマークを加算
        gotCount += shotMarkCount;
        
        
        // gotCount now holds the marks of the whole turn so far; only ChangePlayer and ResetRound
        // clear it.
        Log.i("チェックメイトフラグ " + MonoSingleton<CutThroatTargetManager>.instance.CheckMateFlag);
        //もしチェックメイトしていたらスポイラーチェック
        if (MonoSingleton<CutThroatTargetManager>.instance.CheckMateFlag == 2)
        {
            // The spoiler check runs before the ranks are read, so any player it marks is skipped
            // by the scan from FirstPlayer below.
            SpoilerCheck(MonoSingleton<CutThroatTargetManager>.instance.CheckMatePlayer);

        }

        // Each player starts at rank 1 and gains one for every active player with a strictly lower
        // score, so ties share a rank. Example: scores 0, 20, 60 give 1, 2, 3, and 0, 60, 60 give
        // 1, 2, 2. Players at or beyond ActivePlayer_Num stay at 1.
        int[] scoreArray = new int[VELVATOR.player_num];

        for (int i = 0; i < VELVATOR.player_num; i++)
        {
            ranking[i] = 1;
            scoreArray[i] = cutThroatResultArray[i].Score;
        }

        // These defaults from players 0 and 1 need at least two players; they stay in place when
        // the scan finds no rank 1 or rank 2.
        int gotScore1stPlace = cutThroatResultArray[0].Score;
        int gotScore2ndPlace = cutThroatResultArray[1].Score;
        
        for (int i = 0; i < CutThroatUIManager.GetInstance.ActivePlayer_Num; i++)
        {
            for (int k = 0; k < CutThroatUIManager.GetInstance.ActivePlayer_Num; k++)
            {
                Log.i("スコア" + scoreArray[i] + " VS " + scoreArray[k]);
                if (scoreArray[i] < scoreArray[k])
                {
                    Log.i(scoreArray[i] + " の方が " + scoreArray[k] + "より大きい");
                    ranking[k]++;
                    Log.i(i + "番目は現在" + ranking[k] + "位です");
                }

            }
            
        }

        // Picks the rank-1 and rank-2 scores among players still in play. When players tie for
        // rank 1, the last one scanned becomes overKillPlayer. When two players share the lowest
        // score, nobody is rank 2 and the default stays.
        for (int i = FirstPlayer; i < CutThroatUIManager.GetInstance.ActivePlayer_Num; i++)
        {
            if (SkipSpoilerPlayer[i] >= 1)
            {
                continue;
            }

            switch (ranking[i])
            {
                case 1:
                    gotScore1stPlace = scoreArray[i];
                    overKillPlayer = i;
                    break;
                case 2:
                    gotScore2ndPlace = scoreArray[i];
                    break;
                default:

                    break;
            }
        }
        Log.i("1位は" + gotScore1stPlace + "点　2位は" + gotScore2ndPlace + "点");

        // An overkill means second place is 200 or more above the lowest score. For example, 40
        // and 260 differ by 220, so overKillPlayer is flagged; otherwise all flags clear and
        // overKillPlayer goes back to 5.
        if (gotScore2ndPlace - gotScore1stPlace >= 200)
        {
            Log.i("オーバキル発生");
            OverKillFlag[overKillPlayer] = true;
        }
        else
        {
            System.Array.Clear(OverKillFlag, 0, OverKillFlag.Length);
            overKillPlayer = 5;
        }
        Log.i("overkillPlayer :" + overKillPlayer + " この人と2位の差" + (gotScore2ndPlace - gotScore1stPlace));

        //プレイヤーが何マークとったか計算
        mprCount[nowPlayNumber] += shotMarkCount;
        // MPR100Persent holds the raw mark total until SetResult divides it by rounds.
        standardCRResult.MPR100Persent = mprCount[nowPlayNumber];

        //5マーク以上した時の処理
        if (gotCount >= 5)
        {
            // The flag is raised as soon as 5 marks are reached, but the award is only sent on the
            // third dart, with the turn's final total.
            countAwardFlag = true;
            if(tDartCount == 3)
            {
            CountAward(nowPlayNumber, gotCount);
            }
        }
        
    }
    /// <summary>
    /// 80%stats計算
    /// </summary>
    public void MPR80Persent()
    {
        for (int i = 0; i < VELVATOR.player_num; i++)
        {
            // MPR100Persent still holds the raw mark total here, so this divides it by each
            // player's rounds so far. ChangePlayer calls this when MPRFlag is 1; the flag then
            // becomes 2, so it does not run again.
            cutThroatResultArray[i].MPR80Persent = cutThroatResultArray[i].MPR100Persent / mprRound[i];
            Log.i(i+"番目の人は"+mprRound[i]+"Round目 獲得マーク数" + cutThroatResultArray[i].MPR100Persent);
            Log.i(i + "番目の人の80%Statsは->" + cutThroatResultArray[i].MPR80Persent);
        }
        MPRFlag = 2;
    }

    public void CountAward(int playerIndex, int Count)
    {
        // Only totals of 5 to 9 raise an event, each with its own name; any other total returns
        // without one.
        switch (Count)
        {
            case 5:
                MonoSingleton<StandardCRAwardManager>.instance.NotifyPlayCountAwardEvent("5Count");
                break;
            case 6:
                MonoSingleton<StandardCRAwardManager>.instance.NotifyPlayCountAwardEvent("6Count");
                break;
            case 7:
                MonoSingleton<StandardCRAwardManager>.instance.NotifyPlayCountAwardEvent("7Count");
                break;
            case 8:
                MonoSingleton<StandardCRAwardManager>.instance.NotifyPlayCountAwardEvent("8Count");
                break;
            case 9:
                MonoSingleton<StandardCRAwardManager>.instance.NotifyPlayCountAwardEvent("9Count");
                break;
            default:
                return;
        }
    }

    public void AchieveAwardEvent(Award.Type award, string movieName)
    {
        // HighTon and LowTon are not recorded. Every other award is appended to the current
        // player's AwardList, and ResetRound trims that list from the end.
        switch (award)
        {
            case Award.Type.HighTon:
            case Award.Type.LowTon:
                return;
            default:
                Log.i("Award" + award.ToString());
                cutThroatResultArray[MonoSingleton<CutThroatSceneManager>.instance.CurrentPlayerNumber].AwardList.Add(award);
                break;
        }
    }

    public void ChangePlayer(int currentPlayerNumber)
    {
        Log.i("MPRFLAG "+MPRFlag);
        //Statsへの格納
        if (MPRFlag == 1)
        {
            MPR80Persent();
        }
        //変数の初期化
        for (int i = 0; i < VELVATOR.player_num; i++)
        {
            // A spoiler marked this turn becomes final (2), and its IncrimentPlayer becomes 2.
            // UpdateScore then gives it no more points, and ResetRound no longer counts it back
            // in.
            if(SkipSpoilerPlayer[i] == 1)
            {
                SkipSpoilerPlayer[i] = 2;
                MonoSingleton<CutThroatTargetManager>.instance.IncrimentPlayer[i] = 2;
            }
            GotScore[i] = 0;
            // The per-turn totals are cleared only here and in ResetRound, so a later undo cannot
            // reach a finished turn.
            gotCount = 0;
        }

        minusCount = 0;
        beforeClosePlayer_Num = 0;
        countAwardFlag = false;
        //ラウンド数上昇
        Log.i(currentPlayerNumber+"番目のプレイヤーのマーク数" + mprCount[currentPlayerNumber]);

        // The player whose turn now starts gains a round (Start counted the first player's first),
        // so mprRound counts each player's own turns, the one in play included.
        mprRound[currentPlayerNumber]++;
    }

    /// <summary>
    /// すべてのプレイヤーのスコア表記からマーク表記に変更する
    /// </summary>
    /// <param name="Target">クローズした番号</param>
    /// <param name="ResetPlayer">クローズしたプレイヤー</param>
    public void ClearMark(StandardCricket.Target Target, int ResetPlayer)
    {
        // Every player except ResetPlayer has Target shown in the triple score style.
        for (int i = 0; i < VELVATOR.player_num; i++)
        {
            if (i == ResetPlayer)
            {
                continue;
            }
            MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(i, StandardCricket.ScoreStyle.Triple, Target);


        }
    }

    //ラウンドをリセットしたときにそのラウンド（投目の）変更したことを戻す
    public void ResetRound()
    {

        countAwardFlag = false;
        //フラグを戻す
        if (MPRFlag == 1)
        {
            // A pending 1 drops back to 0, so the stats due from this turn are not computed; a 2
            // is left as it is.
            MPRFlag = 0;
        }

        beforeClosePlayer_Num = 0;

        Log.i("戻す前 ActivePlayer " + CutThroatUIManager.GetInstance.ActivePlayer_Num);
        Log.i("ClosePlayer " + CutThroatUIManager.GetInstance.ClosePlayer_Num);
        //アクティブなプレイヤー数を戻す
        if (minusCount > 0)
        {
            // ActivePlayer_Num gets back the players that DethPlayerCount removed during this
            // turn.
            CutThroatUIManager.GetInstance.ActivePlayer_Num += minusCount;
        }

        Log.i("ActivePlayer " + CutThroatUIManager.GetInstance.ActivePlayer_Num);
        Log.i("ClosePlayer " + CutThroatUIManager.GetInstance.ClosePlayer_Num);
        //現在のプレイヤー
        int nowPlayNumber = MonoSingleton<CutThroatSceneManager>.instance.CurrentPlayerNumber;

        StandardCRResult standardCRResult = cutThroatResultArray[nowPlayNumber];

        Log.i("現在のプレイヤー" + nowPlayNumber);
        Log.i("このラウンドでの取得カウント"+gotCount+"- 今持っているカウント" + mprCount[nowPlayNumber]);

        //得点を戻す
        for (int i = 0; i < VELVATOR.player_num; i++)
        {
            StandardCRResult result = cutThroatResultArray[i];
            // Points are taken back only from players whose IncrimentPlayer is still 0, and only
            // if a dart was thrown. This test must come before IncrimentPlayer is zeroed later in
            // the same pass.
            if (MonoSingleton<CutThroatTargetManager>.instance.IncrimentPlayer[i] == 0 && MonoSingleton<CutThroatSceneManager>.instance.ThrewDartsCount > 0)
            {
            Log.i("このラウンドでの" + i + "の取得スコア" + GotScore[i] + "- " + i + "番目の今持っているスコア" + result.Score);
            result.Score -= GotScore[i];
            MonoSingleton<PlayerScoreWindowGrid>.instance.SetPlayerScoreText(i+1,""+result.Score);
            }

            // Spoilers marked during this turn are unmarked and hidden; players already made final
            // (2) stay out.
            if (SkipSpoilerPlayer[i] == 1)
            {
                SkipSpoilerPlayer[i] = 0;
                CutThroatUIManager.GetInstance.HideSpoiler(i);
            }
            
            // Each player still in play is counted back into ClosePlayer_Num and opened to points
            // again.
            if(SkipSpoilerPlayer[i] == 0)
            {
            beforeClosePlayer_Num++;
            MonoSingleton<CutThroatTargetManager>.instance.IncrimentPlayer[i] = 0;
            }

            GotScore[i] = 0;

            Log.i("spoilerPlayer " + i + "番目 " + SkipSpoilerPlayer[i] + "インクリメントプレイヤー " + MonoSingleton<CutThroatTargetManager>.instance.IncrimentPlayer[i]);

        }
        CutThroatUIManager.GetInstance.ClosePlayer_Num = beforeClosePlayer_Num;

        //マーク数を戻す
        mprCount[nowPlayNumber] -= gotCount;

        // mprCount loses this turn's marks, and MPR100Persent follows it.
        standardCRResult.MPR100Persent = mprCount[nowPlayNumber];

        //スポイラー処理用
        if (CutThroatUIManager.GetInstance.ClosePlayer_Num > 2)
        {
            // With more than 2 players in play, spoiler checks are turned back on, matching the
            // limit in DethPlayerCount.
            NotCheckSpoiler = false;
        }

        Log.i("リセットカウント->" + mprCount[nowPlayNumber]);

        //オーバーキル関連もリセット
        // Ranked again even with no overkill left (5): the turn taken back may have ended one.
        {
            // Same rank and overkill rule as UpdateScore, applied to the restored scores.
            int[] scoreArray = new int[VELVATOR.player_num];

            for (int i = 0; i < VELVATOR.player_num; i++)
            {
                ranking[i] = 1;
                scoreArray[i] = cutThroatResultArray[i].Score;
            }

            int gotScore1stPlace = cutThroatResultArray[0].Score;
            int gotScore2ndPlace = cutThroatResultArray[1].Score;
        
            for (int i = 0; i < CutThroatUIManager.GetInstance.ActivePlayer_Num; i++)
            {
                for (int k = 0; k < CutThroatUIManager.GetInstance.ActivePlayer_Num; k++)
                {
                    Log.i("スコア" + scoreArray[i] + " VS " + scoreArray[k]);
                    if (scoreArray[i] < scoreArray[k])
                    {
                        Log.i(scoreArray[i] + " の方が " + scoreArray[k] + "より大きい");
                        ranking[k]++;
                        Log.i(i + "番目は現在" + ranking[k] + "位です");
                    }

                }
            
            }

            for (int i = FirstPlayer; i < CutThroatUIManager.GetInstance.ActivePlayer_Num; i++)
            {
                if (SkipSpoilerPlayer[i] >= 1)
                {
                    continue;
                }

                switch (ranking[i])
                {
                    case 1:
                        gotScore1stPlace = scoreArray[i];
                        overKillPlayer = i;
                        break;
                    case 2:
                        gotScore2ndPlace = scoreArray[i];
                        break;
                    default:

                        break;
                }
            }
            Log.i("1位は" + gotScore1stPlace + "点　2位は" + gotScore2ndPlace + "点");

            if (gotScore2ndPlace - gotScore1stPlace >= 200)
            {
                Log.i("オーバキル発生");
                OverKillFlag[overKillPlayer] = true;
            }
            else
            {
                System.Array.Clear(OverKillFlag, 0, OverKillFlag.Length);
                overKillPlayer = 5;
            }
            Log.i("overkillPlayer :" + overKillPlayer + " この人と2位の差" + (gotScore2ndPlace - gotScore1stPlace));

        }

        // Awards are removed from the end of the current player's list, newest first: one extra
        // entry when Ton80Flag is set, then the award itself, then a count award when the turn had
        // 5 or more marks and reached the third dart. This only works while those are the latest
        // entries appended.
        if (MonoSingleton<StandardCRRoundReverseManager>.instance.IsPlayedAward)
        {
            Log.i("アワード削除");
            if (MonoSingleton<StandardCRAwardManager>.instance.Ton80Flag)
            {
                Log.i("Ton80なのでBEDも削除");
                standardCRResult.AwardList.RemoveAt(standardCRResult.AwardList.Count - 1);
            }
            
            standardCRResult.AwardList.RemoveAt(standardCRResult.AwardList.Count - 1);
        }
        if(gotCount >= 5 && MonoSingleton<CutThroatSceneManager>.instance.ThrewDartsCount >= 3){
            Log.i("5Count以上なのでCountAward削除");
            standardCRResult.AwardList.RemoveAt(standardCRResult.AwardList.Count - 1);
        }
        // The turn totals are cleared last, because the award removal above still reads gotCount.
        gotCount = 0;
        minusCount = 0;
    }

    /// <summary>
    /// 一番点数の低い人が2人以上 もしくは 一番点数の低い人が Close済みならゲームエンド
    /// </summary>
    /// <returns> 0 =End 1 = Not End </returns>
    public int GameEndJudge()
    {
        //現在のプレイヤー
        int nowPlayNumber = MonoSingleton<CutThroatSceneManager>.instance.CurrentPlayerNumber;

        // length starts at 1 and grows for each neighbour pair with equal scores: 40, 40, 40 gives
        // 3, but 40, 0, 40 gives 1. lowPoint ends as the lowest score over all player_num slots.
        int[] compareArray = new int[VELVATOR.player_num];
        int length = 1;
        int lowPoint = cutThroatResultArray[0].Score;

        for(int i = 0; i < VELVATOR.player_num; i++)
        {
            compareArray[i] = cutThroatResultArray[i].Score;
            if(i > 0)
            {
                if(compareArray[i] == compareArray[i - 1])
                {
                    length++;
                }
                if(lowPoint >= compareArray[i])
                {
                    lowPoint = compareArray[i];
                }
            }
        }

        // A count equal to the active players is a tie: the current player is kept as winner for
        // SetResult, and 0 ends the game.
        if(length == CutThroatUIManager.GetInstance.ActivePlayer_Num)
        {
            tieScore = true;
            winner = nowPlayNumber;
            return 0;
        }

        // Otherwise the game ends only when the current player holds the lowest score, ties
        // included.
        if(lowPoint == compareArray[nowPlayNumber])
        {
            return 0;
        }

        return 1;

    }

    /// <summary>
    /// スポイラー判定
    /// </summary>
    public void SpoilerJudge()
    {
        if (NotCheckSpoiler)
        {
            return;
        }
        //現在のプレイヤー
        int nowPlayNumber = MonoSingleton<CutThroatSceneManager>.instance.CurrentPlayerNumber;

        // Each active player still in play whose score is above the current player's is marked 1,
        // counted out through DethPlayerCount with its 1-based number, and shown as a spoiler.
        // CloseCheck then runs on the new counts.
        int[] spoiler = new int[CutThroatUIManager.GetInstance.ActivePlayer_Num];
        Log.i("spoiler発生、spoilerjudge");
        for (int i = 0; i < CutThroatUIManager.GetInstance.ActivePlayer_Num; i++)
        {
            if(SkipSpoilerPlayer[i] >= 1)
            {
                continue;
            }
            spoiler[i] = cutThroatResultArray[i].Score;
            if (cutThroatResultArray[nowPlayNumber].Score < spoiler[i])
            {
                SkipSpoilerPlayer[i] = 1;
            }

            Log.i("プレイヤー" + (i + 1) + " [0,継続 1,失格]:" + SkipSpoilerPlayer[i]);
            
            if(SkipSpoilerPlayer[i] == 1)
            {
                DethPlayerCount(i+1);
                CutThroatUIManager.GetInstance.ShowSpoiler(i);
            }
            
        }

        Log.i("ジャッジ クローズプレイヤー" + CutThroatUIManager.GetInstance.ClosePlayer_Num);
        MonoSingleton<CutThroatTargetManager>.instance.CloseCheck();
    }

    /// <summary>
    /// スポイラー判定（スポイラーしている人目線）
    /// </summary>
    /// <param name="checkPlayer">スポイラーしているプレイヤー</param>
    public void SpoilerCheck(int checkPlayer)
    {
        if(NotCheckSpoiler)
        {
            return;
        }
        // Same as SpoilerJudge but measured against checkPlayer's score, and players at or below
        // that score are explicitly set back to 0.
        int[] spoiler = new int[CutThroatUIManager.GetInstance.ActivePlayer_Num];
        Log.i("spoiler発生、spoilerチェック");
        for (int i = 0; i < CutThroatUIManager.GetInstance.ActivePlayer_Num; i++)
        {
            if (SkipSpoilerPlayer[i] >= 1)
            {
                continue;
            }

            spoiler[i] = cutThroatResultArray[i].Score;

            Log.i("チェックプレイヤー" + (checkPlayer+1));

            if (spoiler[i] <= cutThroatResultArray[checkPlayer].Score)
            {
                Log.i("チェックプレイヤー" + (checkPlayer + 1) + "より点数が低いのでスポイラーではない");
                SkipSpoilerPlayer[i] = 0;
            }
            if (spoiler[i] > cutThroatResultArray[checkPlayer].Score)
            {
                Log.i("チェックプレイヤー" + (checkPlayer + 1) + "より点数が高いのでスポイラー");
                SkipSpoilerPlayer[i] = 1;
            }

            Log.i("プレイヤー" + (i + 1) + " [0,継続 1,失格]:" + SkipSpoilerPlayer[i]);

            if (SkipSpoilerPlayer[i] == 1)
            {
                DethPlayerCount(i+1);
                CutThroatUIManager.GetInstance.ShowSpoiler(i);
            }
        }

        Log.i("check クローズプレイヤー" + CutThroatUIManager.GetInstance.ClosePlayer_Num);
        MonoSingleton<CutThroatTargetManager>.instance.CloseCheck();
    }
    /// <summary>
    /// デスとした時のカウント
    /// </summary>
    /// <param name="number">プレイヤー番号</param>
    private void DethPlayerCount(int number)
    {
        // ClosePlayer_Num drops for every player counted out. ActivePlayer_Num drops only when the
        // number is the last active slot, and minusCount records this so ResetRound can add it
        // back. Example: with 3 active, number 3 leaves 2.
        CutThroatUIManager.GetInstance.ClosePlayer_Num--;
        //アクティブなプレイヤー数
        if (number == CutThroatUIManager.GetInstance.ActivePlayer_Num)
        {
            CutThroatUIManager.GetInstance.ActivePlayer_Num--;
            minusCount++;
        }

        // With exactly 2 left, spoiler checks stop.
        if (CutThroatUIManager.GetInstance.ClosePlayer_Num == 2)
        {
            NotCheckSpoiler = true;
        }
    }
    /// <summary>
    /// 記録
    /// </summary>
    public void SetResult()
    {
        int[] scoreArray = new int[VELVATOR.player_num];

        for (int i = 0; i < VELVATOR.player_num; i++)
        {
            StandardCRResult result = cutThroatResultArray[i];
            // Final marks per round, rounded to two places: 7 marks over 3 rounds is 2.333…, times
            // 100 rounds to 233, giving 2.33.
            result.MPR100Persent = mprCount[i] / (float)mprRound[i];

            result.MPR100Persent = UnityEngine.Mathf.Round(result.MPR100Persent * 100) / 100f;
            scoreArray[i] = cutThroatResultArray[i].Score;
            Log.i(i + "番目は" + scoreArray[i] + "点");
            Log.i(i + "番目のMPR100 " + result.MPR100Persent);
            Log.i(i + "番目の獲得Count " + mprCount[i]);
            Log.i(i + "番目のRound数 " + mprRound[i]);
            
        }

        MonoSingleton<ResultManager>.instance.StandardCRResultArray = cutThroatResultArray;

        // Four player_info entries are reset to order 1, whatever player_num is.
        for (int i = 0; i < 4; i++)
        {
            VELVATOR.player_info[i].result_order = 1;
        }

        for (int i = 0; i < VELVATOR.player_num; i++)
        {
            for (int k = 0; k < VELVATOR.player_num; k++)
            {
                // After a tie from GameEndJudge, every player gets order 2 and winner gets 1.
                // Otherwise the order is 1 plus the number of players with a strictly lower score,
                // so 0, 20, 20 give 1, 2, 2.
                if (tieScore)
                {
                    VELVATOR.player_info[i].result_order = 2;
                    VELVATOR.player_info[winner].result_order = 1;
                }
                else
                {
                    Log.i("スコア" + scoreArray[i] + " VS " + scoreArray[k]);
                    if (scoreArray[i] < scoreArray[k])
                    {
                        Log.i(scoreArray[i] + " の方が " + scoreArray[k] + "より大きい");
                        VELVATOR.player_info[k].result_order++;
                        Log.i(i + "番目は現在" + VELVATOR.player_info[k].result_order + "位です");
                    }
                }

            }
        }
    }
    /// <summary>
    /// 次のプレイヤーを決める
    /// </summary>
    public int NextPlayer(int currentActivePlayer,int nowNumber)
    {
        // Takes the first index after nowNumber that is still in play. If there is none, it wraps
        // to the first such index from 0 other than nowNumber, and failing that returns
        // currentActivePlayer. Example: 4 players, nowNumber 3, skips 2, 0, 0, 0 gives 1.
        bool f1 = false;
        int next = currentActivePlayer;
        for (int i = nowNumber; i < VELVATOR.player_num; i++)
        {
            if (i == nowNumber)
            {
                continue;
            }

            if (SkipSpoilerPlayer[i] == 0 && !f1)
            {
                f1 = true;
                next = i;
            }
        }

        if (f1)
        {
            return next;
        }
        for (int i = 0; i < VELVATOR.player_num; i++)
        {
            if (i == nowNumber)
            {
                continue;
            }

            if (SkipSpoilerPlayer[i] == 0)
            {
                next = i;
                break;
            }
        }
        return next;
    }

    /// <summary>
    /// 最初のプレイヤーをチェック
    /// </summary>
    public void FirstPlayerCheck()
    {
        // FirstPlayer becomes the lowest index with SkipSpoilerPlayer 0; if every player is
        // marked, it keeps its old value.
        if(SkipSpoilerPlayer[0] == 0)
        {
            FirstPlayer = 0;
            return;
        }
        for(int i = 1; i < VELVATOR.player_num; i++)
        {
            if(SkipSpoilerPlayer[i] == 0)
            {
                FirstPlayer = i;
                break;
            }
        }
    }
}
