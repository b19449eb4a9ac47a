/*
 * Turns each dart hit into marks and points on seven target slots, tracking per player how many
 * marks each slot holds and whether each slot has been revealed or closed. IsHitTarget maps the
 * hit area to a slot, adds marks, decides between close, overkill and scoring, and reports the
 * outcome through SendMessage to the score, display, sound, LED, award and round managers. Reveal
 * and close states use 1 for a change made in the current turn and 2 for a committed one:
 * ChangePlayer promotes 1 to 2 at the end of a turn, while ResetRound rolls back everything still
 * at 1 and restores the player's marks from the reverse cache that PreCacheEvent fills. AllMark
 * runs after each scored hit to detect a player holding 3 or more marks on all seven slots.
 */
using System;
using UnityEngine;

public class HiddenCutThroatTargetManager : MonoSingleton<HiddenCutThroatTargetManager>
{
    /// <summary>
    /// Area strings for the seven slots; a hit matches slot i when its area name contains
    /// RandomTargets[i] and, after dropping one character (two for BULL names), has the same
    /// length.
    /// </summary>
    public string[] RandomTargets = new string[7];
    /// <summary>
    /// Base points per slot, multiplied in IsHitTarget by the number of marks a hit adds beyond the
    /// third.
    /// </summary>
    public int[] RandomTargetsScore = new int[7]{0,0,0,0,0,0,0};
    /// <summary>
    /// 0 while a slot is still hidden, 1 when revealed during the current turn (undone by
    /// ResetRound), 2 once ChangePlayer has committed the reveal.
    /// </summary>
    private int[] randomTargetOpenFlag = new int[7]{0,0,0,0,0,0,0};

    /// <summary>
    /// Per-slot close state with the same 0/1/2 scheme: 1 means closed this turn and reopenable by
    /// ResetRound, 2 means committed by ChangePlayer; any value of 1 or more turns further hits on
    /// the slot into misses.
    /// </summary>
    private int[] closedMark = new int[7] { 0, 0, 0, 0, 0, 0, 0 };
    /// <summary>
    /// Each player's mark count on each slot as it stood before the hit being processed; the close
    /// and overkill branches use it to trim a hit down to exactly 3 marks.
    /// </summary>
    private int[,] beforeHitCount = new int[GBB.player_num, 7];
    /// <summary>
    /// Set to 1 once a player holds 3 or more marks on a slot; AllMark counts these for the current
    /// player to detect a full board.
    /// </summary>
    private int[,] allMarkCount = new int[GBB.player_num, 7];

    /// <summary>
    /// Maps slot index 0 to 6 to the target enum that the score container, close line and messages
    /// expect.
    /// </summary>
    private StandardCricket.Target[] targetStyle_val = new StandardCricket.Target[] { StandardCricket.Target.Twenty, StandardCricket.Target.NineTeen, StandardCricket.Target.Eighteen,
        StandardCricket.Target.SevenTeen, StandardCricket.Target.SixTeen, StandardCricket.Target.Fifteen, StandardCricket.Target.Bull };

    /// <summary>
    /// Indexed by a mark count from 0 to 3, so the capped ScoreStyle values stored in CRTargetMark
    /// can be used directly as indexes.
    /// </summary>
    private StandardCricket.ScoreStyle[] scoreStyle_val = new StandardCricket.ScoreStyle[] { StandardCricket.ScoreStyle.None, StandardCricket.ScoreStyle.Single, StandardCricket.ScoreStyle.Double,
        StandardCricket.ScoreStyle.Triple };
    private StandardCricket.ScoreStyle missStyle = StandardCricket.ScoreStyle.Miss;
    private StandardCricket.ScoreStyle closeStyle = StandardCricket.ScoreStyle.Close;
    /// <summary>
    /// Live marks per player and slot; ResetRound replaces the current player's row with clones
    /// from the reverse cache, and PreCacheEvent hands the whole array to that cache.
    /// </summary>
    private CRTargetMark[,] mTargetMarkArray;

    /// <summary>
    /// Mark count of the current hit after any trimming (1 to 3), used to pick the round display
    /// style passed to the round manager.
    /// </summary>
    private int roundScoreStyle;

    /// <summary>
    /// Marks gained in the current turn, reset by ClearCount and reduced again when a close or
    /// overkill trims a hit; SendMessage passes it to the score manager.
    /// </summary>
    public int RoundMarkCount
    {
        get;
        set;
    }

    private int shotMarkCount
    {
        get;
        set;
    }

    public int CheckMateFlag
    {
        get;
        set;
    }

    public int CheckMatePlayer
    {
        get;
        set;
    }

    /// <summary>
    /// Per-player flag rebuilt on each scored hit: 1 for the thrower and for anyone with 3 or more
    /// marks on the hit slot, 0 otherwise; entries already at 2 are left untouched.
    /// </summary>
    public int[] IncrimentPlayer;

    void Start ()
    {
        ClearCount();
    }

    /// <summary>
    /// Allocates the per-player arrays from GBB.player_num, so the player count must be set before
    /// this object wakes; beforeHitCount and allMarkCount are sized by the same value in their
    /// initialisers.
    /// </summary>
    void Awake()
    {
        CheckMateFlag = 0;
        MonoSingleton<DartsManager>.instance.OverKillSoundFlag = false;
        IncrimentPlayer = new int[GBB.player_num];
        mTargetMarkArray = new CRTargetMark[GBB.player_num,targetStyle_val.Length];

        for (int player = 0; player < GBB.player_num; player++)
        {
            IncrimentPlayer[player] = 0;
            for(int targetCount=0;targetCount<targetStyle_val.Length;targetCount++)
            {
                mTargetMarkArray[player, targetCount]=new CRTargetMark();
                beforeHitCount[player, targetCount] = 0;
                allMarkCount[player, targetCount] = 0;
            }
        }
    }

    /// <summary>
    /// Subscribes so the reverse cache can take a snapshot of the current marks; OnDisable removes
    /// the handler again.
    /// </summary>
    void OnEnable()
    {
        StandardCRRonudReverseCache.preCacheEvent +=  PreCacheEvent;
    }

    void OnDisable()
    {
        StandardCRRonudReverseCache.preCacheEvent -=  PreCacheEvent;
    }

    /// <summary>
    /// Handles one dart: finds the slot, reveals it, adds marks, then records them, closes the
    /// slot, scores the excess or applies overkill, and finally updates beforeHitCount and checks
    /// for a full board. Hits are ignored once the game has ended.
    /// </summary>
    public void IsHitTarget(string areaKey)
    {
        if (MonoSingleton<UIManager>.instance.GameEndFlag)
        {
            return;
        }
        MonoSingleton<DartsManager>.instance.OverKillSoundFlag = false;
        roundScoreStyle = 0;
        int shotScore = 0;
        string areaName = GBB.ble_nm_dic[areaKey];
        int score = 0;
        int nowPlayer = MonoSingleton<HiddenCutThroatSceneManager>.instance.CurrentPlayerNumber;
        int targetNum;
        int bullLength = 0;
        
        // Length of the name without its prefix, used below so a slot string cannot match a longer
        // area name that merely contains it; names containing BULL lose two characters, others
        // one.
        if(areaName.Contains("BULL"))
        {
            bullLength = areaName.Length-2;
        }else{
            
            bullLength = areaName.Length-1;
        }
         
        // Slots are tried in order 0 to 6 and the first match wins; the OUT area and misses are
        // handled only when no slot matches.
        if(areaName.Contains(RandomTargets[0])&&(bullLength==RandomTargets[0].Length))
        {
            targetNum = 0;
        }
        else if(areaName.Contains(RandomTargets[1])&&(bullLength==RandomTargets[1].Length))
        {
            targetNum = 1;
        }
        else if(areaName.Contains(RandomTargets[2])&&(bullLength==RandomTargets[2].Length))
        {
            targetNum = 2;
        }
        else if(areaName.Contains(RandomTargets[3])&&(bullLength==RandomTargets[3].Length))
        {
            targetNum = 3;
        }
        else if(areaName.Contains(RandomTargets[4])&&(bullLength==RandomTargets[4].Length))
        {
            targetNum = 4;
        }
        else if(areaName.Contains(RandomTargets[5])&&(bullLength==RandomTargets[5].Length))
        {
            targetNum = 5;
        }
        else if(areaName.Contains(RandomTargets[6])&&(bullLength==RandomTargets[6].Length))
        {
            targetNum = 6;
        }
        else if(areaName == "OUT")
        {
            // OUT and unmatched areas end the hit here without touching any marks.
            HitOutArea();
            return;
        }
        else
        {
            HitMissArea();
            return;
        }

        // Base points; they only count if the hit pushes the player's marks past 3 on an unclosed
        // slot.
        score = RandomTargetsScore[targetNum];

        //ヒドゥン解        
        if(randomTargetOpenFlag[targetNum] == 0)
        {
            // The reveal happens before the closed check, so hitting a hidden slot that is already
            // closed still reveals it but counts as a miss.
            randomTargetOpenFlag[targetNum] = 1;
            HiddenCutThroatUIManager.GetInstance.HideHiddenImage(targetNum);
        }

        // A closed slot adds no marks and no points.
        if (closedMark[targetNum] >= 1)
        {
            HitMissArea();
            return;
        }

        // Triple: 3 marks, and the base score is scaled by how many of them land beyond the third
        // mark. With 5 base points: holding 2 marks the triple reaches 5, two are surplus, giving
        // 10; holding 1 gives 5; holding 0 reaches exactly 3 and the score goes unused.
        if (areaName.Contains("T") && areaName != "OUT")
        {
            RoundMarkCount+=3;
            shotMarkCount = 3;
            Log.i("トリプルに当たったのでマークカウント、スコアを3倍");
            if (mTargetMarkArray[nowPlayer, targetNum].MarkCount >= 3)
            {
                score *= 3;
            }
            else if (mTargetMarkArray[nowPlayer, targetNum].MarkCount == 2)
            {
                Log.i("しかし、マークカウントが2だったので2倍のスコアを加算");
                score *= 2;
            }
            else
            {
                Log.i("しかし、マークカウントが1だったので等倍のスコアを加算");
            }
            mTargetMarkArray[nowPlayer, targetNum].MarkCount += 3;
            roundScoreStyle = 3;
        }
        else if (areaName.Contains("D"))
        {
            // Double: 2 marks; the score doubles only if the player already had 3 or more,
            // otherwise holding 2 leaves one surplus mark worth the base score once, and holding 0
            // or 1 leaves the score unused.
            RoundMarkCount+=2;
            shotMarkCount = 2;
            Log.i("ダブルに当たったのでマークカウント、スコアを2倍");
            if (mTargetMarkArray[nowPlayer, targetNum].MarkCount >= 3)
            {
                score *= 2;
            }
            else
            {     
                Log.i("しかし、マークカウントが2だったので等倍のスコアを加算");
            }

            mTargetMarkArray[nowPlayer, targetNum].MarkCount += 2;
            roundScoreStyle = 2;
        }
        else
        {
            // Single: one mark, earning the base score once only when the player already had 3 or
            // more.
            RoundMarkCount++;
            shotMarkCount = 1;
            mTargetMarkArray[nowPlayer, targetNum].MarkCount++;
            roundScoreStyle = 1;
        }

       // The display style follows the mark count but is capped at 3 below; reaching 3 also
       // records the slot as complete for AllMark.
       mTargetMarkArray[nowPlayer, targetNum].ScoreStyle = mTargetMarkArray[nowPlayer, targetNum].MarkCount;

        if (mTargetMarkArray[nowPlayer, targetNum].MarkCount >= 3)
        {             //3以上は3で処理 2スタイルが切り替わったタイミングで

            mTargetMarkArray[nowPlayer, targetNum].ScoreStyle = 3;
            allMarkCount[nowPlayer, targetNum] = 1;
            
        }
        Log.i("スコア判定直後");
        Log.i("Score :" + score);
        Log.i("shotMarkCount :" + shotMarkCount);
        Log.i("mTargetMarkArray -> MarkCount :" + mTargetMarkArray[nowPlayer, targetNum].MarkCount);
        Log.i("mTargetMarkArray -> ScoreStyle :" + mTargetMarkArray[nowPlayer, targetNum].ScoreStyle);
        Log.i("RoundMarkCount" + RoundMarkCount);

       // Counts players among the first ActivePlayer_Num who have 3 or more marks here, skipping
       // those with SkipSpoilerPlayer set; the slot closes when that count equals ClosePlayer_Num.
       int closeCount = 0;
        for (int i = 0; i < HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num; i++)
        {
            Log.i("TargetのClose判定 ActivePlayer_Num" + HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num);
            if (MonoSingleton<HiddenCutThroatScoreManager>.instance.SkipSpoilerPlayer[i] >= 1)
            {
                continue;
            }
            if (mTargetMarkArray[i, targetNum].MarkCount >= 3)
            {
                closeCount++;
            }
        }

        Log.i("close" + closeCount + "ClosePlayer_Num" + HiddenCutThroatUIManager.GetInstance.ClosePlayer_Num );
        if (closeCount == HiddenCutThroatUIManager.GetInstance.ClosePlayer_Num)
        {
            Log.i("マークをクローズが発生 クローズする場所:" + targetNum);
            closedMark[targetNum] = 1;
        }

        //クローズしていたら表示を変更する
        if (closedMark[targetNum] >= 1)
        {
            Log.i(beforeHitCount[nowPlayer, targetNum] + "：クローズする前のマーク数");
            Log.i(shotMarkCount + "当たったマーク数");
            // When this hit closes the slot, marks beyond 3 are dropped so the player ends on
            // exactly 3 and RoundMarkCount keeps only the marks actually needed. Holding 2 and
            // hitting a triple, shotMarkCount becomes 1 and RoundMarkCount loses 2; holding 1, it
            // becomes 2 and loses 1.
            if (beforeHitCount[nowPlayer, targetNum] + shotMarkCount > 3)
            {

                if (beforeHitCount[nowPlayer, targetNum] == 2)
                {
                    roundScoreStyle = 1;
                    RoundMarkCount -= shotMarkCount - 1;
                    shotMarkCount = 1;
                    // Cleared whenever a hit is trimmed, here or by overkill; ClearCount sets it
                    // back to true when ChangePlayer or ResetRound runs.
                    MonoSingleton<UIManager>.instance.WhiteHoseFlag = false;
                }
                if (beforeHitCount[nowPlayer, targetNum] == 1)
                {
                    roundScoreStyle = 2;
                    shotMarkCount = 2;
                    RoundMarkCount-=1;
                    MonoSingleton<UIManager>.instance.WhiteHoseFlag = false;
                }
            }  
            Log.i(roundScoreStyle + "マーククローズしたので変更したラウンドスコアスタイル");
            // Rebuilds the stored marks from the count before the hit plus the possibly trimmed
            // shot.
            mTargetMarkArray[nowPlayer, targetNum].MarkCount = beforeHitCount[nowPlayer, targetNum] + shotMarkCount;
            Log.i(nowPlayer + "番目の人が" + (targetNum + 15) + "のマークをクローズしたので獲得スコア" + 0);
            Log.i(scoreStyle_val[roundScoreStyle] + "ラウンドスコア");
        }

        for (int i = 0; i < GBB.player_num; i++)
        {
            if (IncrimentPlayer[i] == 2)
            {
                continue;
            }
            if (nowPlayer == i)
            {
                IncrimentPlayer[i] = 1;
            }
            else {
                if (mTargetMarkArray[i, targetNum].MarkCount >= 3)
                {
                    IncrimentPlayer[i] = 1;
                }
                else
                {
                    IncrimentPlayer[i] = 0;
                }
            }

        }
       
        Log.i("マネージャ送信前");
        Log.i("shotMarkCount :" + shotMarkCount);
        Log.i("mTargetMarkArray -> MarkCount :" + mTargetMarkArray[nowPlayer, targetNum].MarkCount);
        Log.i("mTargetMarkArray -> ScoreStyle :" + mTargetMarkArray[nowPlayer, targetNum].ScoreStyle);
        Log.i("RoundMarkCount" + RoundMarkCount);

        
        // Three outcomes: the player is at or below 3 marks (no points, drawn as a close or as
        // plain marks), the slot has closed while marks exceed 3 (no points, close), or the
        // surplus scores, subject to overkill.
        if (mTargetMarkArray[nowPlayer, targetNum].MarkCount <= 3)
        {
            shotScore = 0;
            if (closedMark[targetNum] >= 1)
            {
                 // Closing sends closeStyle, which SendMessage applies to every player's score
                 // container for this slot.
                 HiddenCutThroatUIManager.GetInstance.ShowCloseLine(targetStyle_val[targetNum]);
                 SendMessage(shotScore, areaKey, areaName, closeStyle,  scoreStyle_val[roundScoreStyle], targetStyle_val[targetNum]);
            }
            else
            {
                Log.i(nowPlayer + "番目の人の" + (targetNum + 15) + "のマークカウント(3以下)" + mTargetMarkArray[nowPlayer, targetNum].MarkCount + "獲得スコア" + score);
                 SendMessage(shotScore, areaKey, areaName, scoreStyle_val[mTargetMarkArray[nowPlayer, targetNum].ScoreStyle], scoreStyle_val[roundScoreStyle], targetStyle_val[targetNum]);
            }
         
        }
        else if (closedMark[targetNum] >= 1)
        {
            // Reached when the player already held 3 or more marks before this hit, since the
            // close trim only shortens hits from 1 or 2 held marks.
            shotScore = 0;
              HiddenCutThroatUIManager.GetInstance.ShowCloseLine(targetStyle_val[targetNum]);
              SendMessage(shotScore, areaKey, areaName, closeStyle, scoreStyle_val[roundScoreStyle], targetStyle_val[targetNum]);
        }
        else
        {
            shotScore = score;
            // With the player's overkill flag set, surplus marks earn nothing: a hit from 1 or 2
            // held marks is trimmed to reach exactly 3 and sent with 0 points, and a hit from 3 or
            // more held marks is removed entirely and reported as a miss.
            if (MonoSingleton<HiddenCutThroatScoreManager>.instance.OverKillFlag[nowPlayer] == true)
            {
                if (shotScore != 0)
                {
                    Log.i("オーバキルなので取得マーク数を無効化");
                    MonoSingleton<DartsManager>.instance.OverKillSoundFlag = true;
                    HiddenCutThroatUIManager.GetInstance.PlayOverKillAnimation();
          
                    if(beforeHitCount[nowPlayer, targetNum] == 2)
                    {
                        roundScoreStyle = 1;
                        RoundMarkCount -= shotMarkCount - 1;
                        shotMarkCount = 1;
                        MonoSingleton<UIManager>.instance.WhiteHoseFlag = false;
                        mTargetMarkArray[nowPlayer, targetNum].MarkCount = beforeHitCount[nowPlayer, targetNum] + shotMarkCount;
                        SendMessage(0, areaKey, areaName, scoreStyle_val[mTargetMarkArray[nowPlayer, targetNum].ScoreStyle], scoreStyle_val[roundScoreStyle], targetStyle_val[targetNum]);
                    }
                    else if(beforeHitCount[nowPlayer, targetNum] == 1)
                    {
                        roundScoreStyle = 2;
                        shotMarkCount = 2;
                        RoundMarkCount-=1;
                        MonoSingleton<UIManager>.instance.WhiteHoseFlag = false;
                        mTargetMarkArray[nowPlayer, targetNum].MarkCount = beforeHitCount[nowPlayer, targetNum] + shotMarkCount;
                        SendMessage(0, areaKey, areaName, scoreStyle_val[mTargetMarkArray[nowPlayer, targetNum].ScoreStyle], scoreStyle_val[roundScoreStyle], targetStyle_val[targetNum]);
                    }
                    else
                    {
                        // The whole shot is taken back from both the round count and the player's
                        // marks before the miss is reported.
                        RoundMarkCount -= shotMarkCount;
                        mTargetMarkArray[nowPlayer, targetNum].MarkCount -= shotMarkCount;
                        HitOverKillArea();
                    } 
                    Log.i("shotMarkCount :" + shotMarkCount);
                    Log.i("mTargetMarkArray -> MarkCount :" + mTargetMarkArray[nowPlayer, targetNum].MarkCount);
                    Log.i("RoundMarkCount" + RoundMarkCount);

                }
                
            }
            else
            {
                Log.i(nowPlayer + "番目の人の" + (targetNum + 15) + "のマークカウント(4以上)" + mTargetMarkArray[nowPlayer, targetNum].MarkCount + "獲得スコア" + score);
                SendMessage(shotScore, areaKey, areaName, scoreStyle_val[mTargetMarkArray[nowPlayer, targetNum].ScoreStyle], scoreStyle_val[roundScoreStyle], targetStyle_val[targetNum]);
            }

        }
        // Stores the final count so the next dart's close and overkill trimming starts from it.
        beforeHitCount[nowPlayer, targetNum] = mTargetMarkArray[nowPlayer, targetNum].MarkCount;
        Log.i("BeforeHitCount [" + (targetNum + 15) + "]=" + beforeHitCount[nowPlayer, targetNum] + "PlayerMarkCount[" + nowPlayer + "," + targetNum + "];" + mTargetMarkArray[nowPlayer, targetNum].MarkCount);
        // Not reached for misses, OUT or already closed slots, which return earlier.
        AllMark();
    }

    /// <summary>
    /// Reports one hit outcome: updates the cricket display, lights the hit area with the stored
    /// LED colours (player number passed 1-based), raises the award event, then passes the score
    /// and mark counts to the score manager and the styles to the sound and round managers.
    /// </summary>
    void SendMessage(int shotScore, string areaKey, string areaName, StandardCricket.ScoreStyle scoreStyle, StandardCricket.ScoreStyle roundStyle, StandardCricket.Target target)
    {
        Log.i("Score :" + shotScore);
        Log.i("TargetManager プレイヤーナンバー" + MonoSingleton<HiddenCutThroatSceneManager>.instance.CurrentPlayerNumber);
        // A close is drawn for every player; other styles are drawn only for the thrower.
        if (scoreStyle == StandardCricket.ScoreStyle.Close)
        {
            for (int i = 0; i < GBB.player_num; i++)
            {
                MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(i,scoreStyle, target);
            }
        }
        else
        {
            MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(MonoSingleton<HiddenCutThroatSceneManager>.instance.CurrentPlayerNumber, scoreStyle, target);
        }
        
          TeldaDor.GM.LEDController.TargetHit(areaKey, PlayerPrefs.GetString("CustomHitLEDColor2", "02E702"), PlayerPrefs.GetString("CustomHitLEDColor3", "75FE1A"), MonoSingleton<HiddenCutThroatSceneManager>.instance.CurrentPlayerNumber + 1);// タゲエリアを光らせる
        MonoSingleton<StandardCRAwardManager>.instance.HitDartsEvent(areaKey);
        // Receives RoundMarkCount and shotMarkCount after any trimming, so callers must finish
        // adjusting both before calling SendMessage.
        MonoSingleton<HiddenCutThroatScoreManager>.instance.UpdateScore(shotScore, target, RoundMarkCount, shotMarkCount);
        MonoSingleton<DartsManager>.instance.PlayCricketSound(areaName, scoreStyle);
        MonoSingleton<HiddenCutThroatRoundManager>.instance.UpdateScore(areaName, roundStyle);
    }

    /// <summary>
    /// Re-evaluates every unclosed slot against all GBB.player_num players, unlike IsHitTarget
    /// which scans ActivePlayer_Num, marks newly closed slots with 1, then redraws the close style
    /// and line for each closed slot, including ones closed earlier.
    /// </summary>
    public void CloseCheck()
    {
        for (int j = 0; j < targetStyle_val.Length; j++)
        {
            if (closedMark[j] >= 1)
            {
                continue;
            }
            int closeCount = 0;
            for (int i = 0; i < GBB.player_num; i++)
            {
                if (MonoSingleton<HiddenCutThroatScoreManager>.instance.SkipSpoilerPlayer[i] >= 1)
                {
                    continue;
                }         
                if (mTargetMarkArray[i, j].MarkCount >= 3)
                {
                    closeCount++;
                }
            }
            Log.i((j + 15) + "エリア closecount" + closeCount + "ClosePlayer_Num" + HiddenCutThroatUIManager.GetInstance.ClosePlayer_Num);
            if (closeCount == HiddenCutThroatUIManager.GetInstance.ClosePlayer_Num)
            {
                Log.i("マークをクローズが発生 クローズする場所:" + (j + 15));
                closedMark[j] = 1;
            }
        }
        for (int player = 0; player < GBB.player_num; player++)
        {
            for (int targetDalt = 0; targetDalt < targetStyle_val.Length; targetDalt++)
            {
                if (closedMark[targetDalt] >= 1)
                {
                    Log.i("クローズする場所:" + (targetDalt + 15));
                   MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(player, closeStyle, targetStyle_val[targetDalt]);
                   HiddenCutThroatUIManager.GetInstance.ShowCloseLine(targetStyle_val[targetDalt]);
                }

            }
        }
    }

    /// <summary>
    /// Commits the turn: closes and reveals made in it move from 1 to 2 so ResetRound no longer
    /// undoes them, a pending checkmate moves from 1 to 2, and the turn counters are cleared.
    /// </summary>
    public void ChangePlayer()
    {
        for (int i = 0; i < targetStyle_val.Length; i++)
        {
            if (closedMark[i] == 1)
            {
                closedMark[i] = 2;
            }

            if(randomTargetOpenFlag[i] == 1)
            {
                randomTargetOpenFlag[i] = 2;
            }

        }
        if (CheckMateFlag == 1)
        {
            CheckMateFlag = 2;
        }
        ClearCount();
    }

    /// <summary>
    /// Handler for the reverse cache's preCacheEvent; passes the live array so the cache holds the
    /// marks that ResetRound later restores.
    /// </summary>
    void PreCacheEvent()
    {
         MonoSingleton<StandardCRRonudReverseCache>.instance.PreCacheMark(mTargetMarkArray);
    }

    /// <summary>
    /// Undoes the given player's turn: clears that player's display, reopens slots closed this turn
    /// and re-hides slots revealed this turn, drops an uncommitted checkmate, then restores the
    /// player's marks from the reverse cache and redraws them.
    /// </summary>
    public void ResetRound(int currentPlayerNumber)
    {
        for (int target = 0; target < targetStyle_val.Length; target++)
        {
            MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(currentPlayerNumber, scoreStyle_val[0], targetStyle_val[target]);
            // Only closes from this turn (state 1) are reopened; the thrower's style is rebuilt
            // from the current marks, capped at 3, before every player's display for the slot is
            // redrawn.
            if (closedMark[target] == 1)
            {
                closedMark[target] = 0;
                HiddenCutThroatUIManager.GetInstance.HideCloseLine(targetStyle_val[target]);
                for (int player = 0; player < GBB.player_num; player++)
                {
                    if (player == currentPlayerNumber)
                    {
                        mTargetMarkArray[player, target].ScoreStyle = mTargetMarkArray[currentPlayerNumber, target].MarkCount;
                        if (mTargetMarkArray[player, target].ScoreStyle >= 3)
                        {
                            mTargetMarkArray[player, target].ScoreStyle = 3;
                        }
                        beforeHitCount[currentPlayerNumber, target] = 0;          
                    }
                    MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(player, scoreStyle_val[mTargetMarkArray[player, target].ScoreStyle], targetStyle_val[target]);
                }
            }

            if(randomTargetOpenFlag[target] == 1)
            {
                randomTargetOpenFlag[target] = 0;
                HiddenCutThroatUIManager.GetInstance.ShowHiddenImage(target);
            }
          
            // Cleared here and set again below from the restored marks.
            if (allMarkCount[currentPlayerNumber, target] == 1)
            {
                allMarkCount[currentPlayerNumber, target] = 0;
            }
        }
        if (CheckMateFlag == 1)
        {
            CheckMateFlag = 0;
        }
        ClearCount();

        // Must already hold the snapshot passed in through PreCacheEvent; each entry is cloned
        // before use.
        CRTargetMark[,] cacheMarkArray = MonoSingleton<StandardCRRonudReverseCache>.instance.TargetMarkArray;

        for (int targetCount = 0; targetCount < targetStyle_val.Length; targetCount++)
        {
            mTargetMarkArray[currentPlayerNumber, targetCount] = cacheMarkArray[currentPlayerNumber, targetCount].Clone();
            // beforeHitCount restarts from the restored marks so trimming in the replayed turn is
            // measured from them.
            beforeHitCount[currentPlayerNumber, targetCount] = mTargetMarkArray[currentPlayerNumber, targetCount].MarkCount;
         
            if (mTargetMarkArray[currentPlayerNumber, targetCount].MarkCount >= 3)
            {
                allMarkCount[currentPlayerNumber, targetCount] = 1;
            }

            // Committed closes stay drawn as closed; other slots show the restored style.
            if (closedMark[targetCount] == 2)
            {
                MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(currentPlayerNumber, closeStyle, targetStyle_val[targetCount]);
            }
            else
            {
                MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(currentPlayerNumber, scoreStyle_val[mTargetMarkArray[currentPlayerNumber, targetCount].ScoreStyle], targetStyle_val[targetCount]);
            }

        }
    }

    /// <summary>
    /// Starts a turn's counters from zero and sets WhiteHoseFlag back to true and the overkill
    /// sound flag to false; called by Start, ChangePlayer and ResetRound.
    /// </summary>
    private void ClearCount()
    {
        shotMarkCount = 0;
        RoundMarkCount = 0;
        MonoSingleton<DartsManager>.instance.OverKillSoundFlag = false;
        MonoSingleton<UIManager>.instance.WhiteHoseFlag = true;
    }

    /// <summary>
    /// Leaves RoundMarkCount as it is, zeroes shotMarkCount and reports a 0-point miss with the
    /// MISS@ key and slot 0's target.
    /// </summary>
    private void HitMissArea()
    {
        RoundMarkCount = RoundMarkCount;
        shotMarkCount = 0;
        SendMessage(0, "MISS@", "-", missStyle, missStyle, targetStyle_val[0]);
        Log.i("ハズレたのでスコア、カウントを0点にして終了");
    }

    /// <summary>
    /// Same report as HitMissArea, used when overkill takes back a whole shot.
    /// </summary>
    private void HitOverKillArea()
    {
        RoundMarkCount = RoundMarkCount;
        shotMarkCount = 0;
        SendMessage(0, "MISS@", "-", missStyle, missStyle, targetStyle_val[0]);
        Log.i("ハズレたのでスコア、カウントを0点にして終了");
    }

    /// <summary>
    /// Like HitMissArea but reports the OUT@ key and the OUT name.
    /// </summary>
    private void HitOutArea()
    {
        RoundMarkCount = RoundMarkCount;
        shotMarkCount = 0;
        SendMessage(0, "OUT@", "OUT", missStyle, missStyle, targetStyle_val[0]);
        Log.i("ハズレたのでスコア、カウントを0点にして終了");
    }

    /// <summary>
    /// Counts the slots where the current player holds 3 or more marks. At 7 the player has a full
    /// board: the change button is hidden, a checkmate is recorded, and the game ends when
    /// GameEndJudge returns 0, otherwise the spoiler judgement runs. At 6, MPRFlag is raised from 0
    /// to 1.
    /// </summary>
    private void AllMark()
    {
        int EndCount = 0;
        for (int i = 0; i < 7; i++)
        {           
            if (allMarkCount[MonoSingleton<HiddenCutThroatSceneManager>.instance.CurrentPlayerNumber, i] == 1)
            {
                EndCount++;
            }
        }
        Log.i("EndCount:" + EndCount);
        if (EndCount == 7)
        {
            HiddenCutThroatUIManager.GetInstance.HidePlayerChangeButton();
            int overKillJudge = MonoSingleton<HiddenCutThroatScoreManager>.instance.GameEndJudge();   
            CheckMateFlag = 1;
            CheckMatePlayer = MonoSingleton<HiddenCutThroatSceneManager>.instance.CurrentPlayerNumber;
            
            if (overKillJudge == 0)
            { 
                HiddenCutThroatUIManager.GetInstance.GameEnd();
            }
            else
            {
                MonoSingleton<HiddenCutThroatScoreManager>.instance.SpoilerJudge();
            }
        }
        if (EndCount == 6)
        {
            if (MonoSingleton<HiddenCutThroatScoreManager>.instance.MPRFlag == 0)
            {
                MonoSingleton<HiddenCutThroatScoreManager>.instance.MPRFlag = 1;
            }
        }
    }

}
