/*
 * Scores each dart of hidden cricket. IsHitTarget maps the hit area to one of seven randomly drawn
 * slots, uncovers the slot on its first hit and adds marks for the current player. It trims the
 * marks when a slot closes or an overkill occurs, then passes points, marks and styles through
 * SendMessage to the score, round, award, sound and LED singletons. closedMark and
 * randomTargetOpenFlag hold state shared by all players, where 1 means changed this turn and 2
 * means kept. ChangePlayer commits those changes, while ResetRound undoes them and restores the
 * current player's marks from the round cache that PreCacheEvent fills.
 */
using UnityEngine;

public class HiddenCRTargetManager : MonoSingleton<HiddenCRTargetManager>
{
    /// <summary>
    /// ターゲットのマーク情報配列
    /// </summary>
    private CRTargetMark[,] mTargetMarkArray;

    /// <summary>
    /// Index into scoreStyle_val for this dart's round display: 1, 2 or 3 counted marks, reset to 0
    /// at the start of every hit.
    /// </summary>
    private int roundScoreStyle = 0;//今回投げたものの倍率

    /// <summary>
    /// Filled by HiddenRandomTargetManager. Slot k is scored and displayed as targetStyle_val[k],
    /// so a hit on the slot-0 value updates the Twenty row whatever number was drawn.
    /// </summary>
    public string[] RandomTargets = new string[7];
    /// <summary>
    /// Points per mark for each slot: the drawn number, or 25 for BULL.
    /// </summary>
    public int[] RandomTargetsScore = new int[7];

    /// <summary>
    /// 0 = covered, 1 = uncovered during the current turn, 2 = uncovered and kept after
    /// ChangePlayer.
    /// </summary>
    private int[] randomTargetOpenFlag = new int[7];

    /// <summary>
    /// Shared by all players, per slot: 0 = open, 1 = closed during the current turn, 2 = closed
    /// and kept. Any nonzero value turns later hits on the slot into misses.
    /// </summary>
    int[] closedMark = new int[7];

    /// <summary>
    /// Each player's mark count on each slot before the dart being scored; the closing and overkill
    /// trims use it to limit the marks a dart may add.
    /// </summary>
    int[,] beforeHitCount = new int[GBB.player_num, 7];

    /// <summary>
    /// 1 once the player has 3 or more marks on the slot; AllMark finishes the player's turn when
    /// all 7 slots reach 1.
    /// </summary>
    int[,] allMarkCount = new int[GBB.player_num, 7];
    /// <summary>
	/// ターゲットのマーク数、テキスト表示されてる順と同じ。
	/// </summary>
	readonly StandardCricket.Target[] targetStyle_val = {
        StandardCricket.Target.Twenty,
        StandardCricket.Target.NineTeen,
        StandardCricket.Target.Eighteen,
        StandardCricket.Target.SevenTeen,
        StandardCricket.Target.SixTeen,
        StandardCricket.Target.Fifteen,
        StandardCricket.Target.Bull
    };

    /// <summary>
    /// スコアのエフェクト配列
    /// </summary>
    readonly StandardCricket.ScoreStyle[] scoreStyle_val = {
        StandardCricket.ScoreStyle.None,   // キル
        StandardCricket.ScoreStyle.Single, // 1マーク
        StandardCricket.ScoreStyle.Double, // 2マーク
        StandardCricket.ScoreStyle.Triple, // 3マーク
	};

    StandardCricket.ScoreStyle missStyle = StandardCricket.ScoreStyle.Miss; // ミス
    StandardCricket.ScoreStyle closeStyle = StandardCricket.ScoreStyle.Close;
    /// <summary>
    /// ラウンドで投げた数(マーク数)
    /// </summary>
    public int RoundMarkCount { get; set; }
    /// <summary>
    /// 1投げた数(マーク数)
    /// </summary>
    int shotMarkCount { get; set; }

    #region 基本処理(Awake・OnEnable・OnDisable)

    /// <summary>
    /// Builds a fresh mark record for every player and slot, sized by GBB.player_num as read when
    /// this component is created.
    /// </summary>
    void Awake()
    {
        MonoSingleton<DartsManager>.instance.OverKillSoundFlag = false;
        mTargetMarkArray = new CRTargetMark[GBB.player_num, targetStyle_val.Length];
        for (int p = 0; p < GBB.player_num; p++)
        {
            for (int i = 0; i < targetStyle_val.Length; i++)
            {
                mTargetMarkArray[p, i] = new CRTargetMark();
                beforeHitCount[p, i] = 0;
                allMarkCount[p, i] = 0;
            }
        }
        ClearCount();
    }

    /// <summary>
    /// The round cache can pull the mark array through PreCacheEvent only while this component is
    /// enabled.
    /// </summary>
    void OnEnable()
    {
        StandardCRRonudReverseCache.preCacheEvent += PreCacheEvent;
    }

    void OnDisable()
    {
        StandardCRRonudReverseCache.preCacheEvent -= PreCacheEvent;
    }
    #endregion

    #region HitProcess

    /// <summary>
    /// ターゲットへのヒット情報待ち
    /// </summary>
    /// <param name="areaKey"></param>
    public void IsHitTarget(string areaKey)
    {
        // Darts that arrive after the game has ended are dropped without sending even a miss.
        if (MonoSingleton<UIManager>.instance.GameEndFlag)
        {
            return;
        }
        MonoSingleton<DartsManager>.instance.OverKillSoundFlag = false;
        roundScoreStyle = 0;
        var point = 0;
        // The dictionary indexer throws if areaKey is not a key of GBB.ble_nm_dic.
        var areaName = GBB.ble_nm_dic[areaKey];

        var playerNumber = MonoSingleton<HiddenCRSceneManager>.instance.CurrentPlayerNumber;
        int hitTarget;
        int scoreEffect;//何点の文字を表示するかを指定
        int judgeLength;
        // judgeLength drops one character, or two for bull names, so a slot matches only when its
        // string is that exact length. E.g. a three-character name containing 20 gives judgeLength
        // 2, which matches slot "20" but not slot "2". A bull name must be two characters longer
        // than BULL.
        if (areaName.Contains("BULL"))
        {
            judgeLength = areaName.Length - 2;
        }
        else
        {
            judgeLength = areaName.Length - 1;
        }
        /*判定変更処理*/
        if (areaName.Contains(RandomTargets[0]) && judgeLength == RandomTargets[0].Length)
        {
            hitTarget = 0;/*該当するターゲットの配列番号*/
        }
        else if (areaName.Contains(RandomTargets[1]) && judgeLength == RandomTargets[1].Length)
        {
            hitTarget = 1;
        }
        else if (areaName.Contains(RandomTargets[2]) && judgeLength == RandomTargets[2].Length)
        {
            hitTarget = 2;
        }
        else if (areaName.Contains(RandomTargets[3]) && judgeLength == RandomTargets[3].Length)
        {
            hitTarget = 3;
        }
        else if (areaName.Contains(RandomTargets[4]) && judgeLength == RandomTargets[4].Length)
        {
            hitTarget = 4;
        }
        else if (areaName.Contains(RandomTargets[5]) && judgeLength == RandomTargets[5].Length)
        {
            hitTarget = 5;
        }
        else if (areaName.Contains(RandomTargets[6]) && judgeLength == RandomTargets[6].Length)
        {
            hitTarget = 6;
        }
        else
        {
            // A name that matches no drawn slot is a miss, except OUT, which is sent with its own
            // key.
            if (areaName == "OUT")
            {
                HitOutArea();
                return;
            }
            HitMissArea();
            return;
        }
        scoreEffect = RandomTargetsScore[hitTarget];
        // The slot is uncovered before the closed check, so hitting a closed hidden slot still
        // reveals it.
        if (randomTargetOpenFlag[hitTarget] == 0)
        {
            randomTargetOpenFlag[hitTarget] = 1;
            HiddenCRUIManager.GetInstance.HideHiddenImage(hitTarget);
        }
        // If the slot closed this turn or earlier, the dart adds no marks and is reported as a
        // miss.
        if (closedMark[hitTarget] >= 1)
        {
            HitMissArea();
            return;
        }
        Log.i("当たったエリア" + hitTarget);
        Log.i("当てた場所のスタイル" + targetStyle_val[hitTarget]);
        // A T in the area name marks a triple and a D a double. scoreEffect becomes points times
        // the marks this dart adds beyond 3.
        if (areaName.Contains("T") && areaName != "OUT")
        {
            RoundMarkCount += 3;
            shotMarkCount = 3;
            Log.i("トリプルに当たったのでマークカウント、スコアを3倍");
            // E.g. a slot worth 20 with 2 marks before: the triple brings it to 5, which is 2
            // beyond 3, so scoreEffect is 40. With 1 mark before it is 1 beyond, so 20. From 0
            // marks the count stays at 3 and the score goes unused.
            if (mTargetMarkArray[playerNumber, hitTarget].MarkCount >= 3)
            {
                scoreEffect *= 3;
            }
            else if (mTargetMarkArray[playerNumber, hitTarget].MarkCount == 2)
            {
                Log.i("しかし、マークカウントが2だったので2倍のスコアを加算");
                scoreEffect *= 2;
            }
            else
            {
                Log.i("しかし、マークカウントが1だったので等倍のスコアを加算");
            }

            mTargetMarkArray[playerNumber, hitTarget].MarkCount += 3;

            roundScoreStyle = 3;
        }
        else if (areaName.Contains("D"))
        {
            RoundMarkCount += 2;
            shotMarkCount = 2;
            Log.i("ダブルに当たったのでマークカウント、スコアを2倍");
            // A double overflows by 2 only from 3 marks up, and from 2 marks by 1. Below that the
            // count stays at 3 or less and the score goes unused.
            if (mTargetMarkArray[playerNumber, hitTarget].MarkCount >= 3)
            {
                scoreEffect *= 2;
            }
            else
            {
                Log.i("しかし、マークカウントが2だったので等倍のスコアを加算");
            }
            mTargetMarkArray[playerNumber, hitTarget].MarkCount += 2;

            roundScoreStyle = 2;
        }
        else
        {
            // A single adds one mark, and its base score applies only if the player already had 3
            // or more.
            RoundMarkCount++;
            shotMarkCount = 1;
            mTargetMarkArray[playerNumber, hitTarget].MarkCount++;


            roundScoreStyle = 1;
        }
        // ScoreStyle indexes scoreStyle_val, so it is capped at 3 (Triple) just below, while
        // MarkCount keeps counting past 3.
        mTargetMarkArray[playerNumber, hitTarget].ScoreStyle = mTargetMarkArray[playerNumber, hitTarget].MarkCount;

        if (mTargetMarkArray[playerNumber, hitTarget].MarkCount >= 3)
        {
            mTargetMarkArray[playerNumber, hitTarget].ScoreStyle = 3;
            allMarkCount[playerNumber, hitTarget] = 1;
        }

        Log.i("スコア判定直後");
        Log.i("Score :" + scoreEffect);
        Log.i("shotMarkCount :" + shotMarkCount);

        Log.i("mTargetMarkArray -> MarkCount :" + mTargetMarkArray[playerNumber, hitTarget].MarkCount);
        Log.i("mTargetMarkArray -> ScoreStyle :" + mTargetMarkArray[playerNumber, hitTarget].ScoreStyle);
        Log.i("RoundMarkCount" + RoundMarkCount);


        // A slot closes only when every player has 3 or more marks on it, so with a single player
        // nothing ever closes.
        if (GBB.player_num > 1)
        {
            var closecount = 0;
            for (int i = 0; i < GBB.player_num; i++)
            {
                if (mTargetMarkArray[i, hitTarget].MarkCount >= 3)
                {
                    closecount++;
                }
            }
            if (closecount == GBB.player_num)
            {
                Log.i("マークをクローズが発生 クローズする場所:" + hitTarget);
                closedMark[hitTarget] = 1;
            }
        }
        if (closedMark[hitTarget] >= 1)
        {
            Log.i(beforeHitCount[playerNumber, hitTarget] + "：クローズする前のマーク数");
            Log.i(shotMarkCount + "当たったマーク数");
            // The closing dart is trimmed so the player ends at exactly 3: from 2 marks only 1
            // counts, and from 1 mark only 2. E.g. 1 mark plus a triple first adds 3 to
            // RoundMarkCount and then removes 1. RoundMarkCount is reduced before shotMarkCount is
            // overwritten because it needs the old value.
            if (beforeHitCount[playerNumber, hitTarget] + shotMarkCount > 3)//3マーク上乗せ。
            {
                if (beforeHitCount[playerNumber, hitTarget] == 2)//後２
                {
                    roundScoreStyle = 1;
                    RoundMarkCount -= shotMarkCount - 1;
                    shotMarkCount = 1;
                    MonoSingleton<UIManager>.instance.WhiteHoseFlag = false;
                }
                if (beforeHitCount[playerNumber, hitTarget] == 1)
                {
                    roundScoreStyle = 2;
                    shotMarkCount = 2;
                    RoundMarkCount -= 1;
                    MonoSingleton<UIManager>.instance.WhiteHoseFlag = false;
                }
            }
            Log.i(roundScoreStyle + "マーククローズしたので変更したラウンドスコアスタイル");
            // The target keeps its marks before the throw plus the marks this throw counted.
            mTargetMarkArray[playerNumber, hitTarget].MarkCount = beforeHitCount[playerNumber, hitTarget] + shotMarkCount;

            /*マーククローズしたのでポイント加算を0点に*/
            Log.i(playerNumber + "番目の人が" + hitTarget + "のマークをクローズしたので獲得スコア" + 0);
            Log.i(scoreStyle_val[roundScoreStyle] + "ラウンドスコア");
        }

        Log.i("マネージャ送信前");
        Log.i("shotMarkCount :" + shotMarkCount);
        Log.i("mTargetMarkArray -> MarkCount :" + mTargetMarkArray[playerNumber, hitTarget].MarkCount);
        Log.i("mTargetMarkArray -> ScoreStyle :" + mTargetMarkArray[playerNumber, hitTarget].ScoreStyle);
        Log.i("RoundMarkCount" + RoundMarkCount);
        // Up to 3 marks the dart earns no points. It shows either the close line for every player
        // or the player's capped mark style.
        if (mTargetMarkArray[playerNumber, hitTarget].MarkCount <= 3)
        {

            point = 0;
            if (closedMark[hitTarget] >= 1)
            {
                HiddenCRUIManager.GetInstance.ShowCloseLine(targetStyle_val[hitTarget]);
                SendMessage(point, areaKey, areaName, closeStyle, scoreStyle_val[roundScoreStyle], targetStyle_val[hitTarget]);
            }
            else
            {

                Log.i(playerNumber + "番目の人の" + hitTarget + "のマークカウント(3以下)" + mTargetMarkArray[playerNumber, hitTarget].MarkCount + "獲得スコア" + scoreEffect);
                SendMessage(point, areaKey, areaName, scoreStyle_val[mTargetMarkArray[playerNumber, hitTarget].ScoreStyle], scoreStyle_val[roundScoreStyle], targetStyle_val[hitTarget]);
            }
        }
        else if (closedMark[hitTarget] >= 1)
        {

            // More than 3 marks on a slot that just closed still score nothing and only show the
            // close.
            point = 0;
            HiddenCRUIManager.GetInstance.ShowCloseLine(targetStyle_val[hitTarget]);
            SendMessage(point, areaKey, areaName, closeStyle, scoreStyle_val[roundScoreStyle], targetStyle_val[hitTarget]);
        }
        else
        {
            // Above 3 marks on an open slot the overflow points in scoreEffect are scored, unless
            // the player carries the overkill flag.
            point = scoreEffect;
            Log.i("オーバーキルフラグ:" + MonoSingleton<HiddenCRScoreManager>.instance.OverKillFlag[playerNumber]);
            // With the overkill flag set, the dart keeps only the marks needed to reach 3 and
            // scores 0. If the player already had 3 or more, its marks are taken back and the dart
            // is sent as a miss.
            if (MonoSingleton<HiddenCRScoreManager>.instance.OverKillFlag[playerNumber])
            {
                if (point != 0)
                {
                    Log.i("オーバキルなので取得マーク数を無効化");
                    MonoSingleton<DartsManager>.instance.OverKillSoundFlag = true;
                    HiddenCRUIManager.GetInstance.PlayOverKillAnimation();

                    // Same trimming as a closing dart, with MarkCount pinned to 3 and
                    // RoundMarkCount adjusted before shotMarkCount changes.
                    if (beforeHitCount[playerNumber, hitTarget] == 2)//後２
                    {
                        roundScoreStyle = 1;
                        RoundMarkCount -= shotMarkCount - 1;
                        shotMarkCount = 1;
                        MonoSingleton<UIManager>.instance.WhiteHoseFlag = false;
                        mTargetMarkArray[playerNumber, hitTarget].MarkCount = 3;
                        SendMessage(0, areaKey, areaName, scoreStyle_val[mTargetMarkArray[playerNumber, hitTarget].ScoreStyle], scoreStyle_val[roundScoreStyle], targetStyle_val[hitTarget]);
                    }
                    else if (beforeHitCount[playerNumber, hitTarget] == 1)
                    {
                        roundScoreStyle = 2;
                        shotMarkCount = 2;
                        RoundMarkCount -= 1;
                        MonoSingleton<UIManager>.instance.WhiteHoseFlag = false;
                        mTargetMarkArray[playerNumber, hitTarget].MarkCount = 3;
                        SendMessage(0, areaKey, areaName, scoreStyle_val[mTargetMarkArray[playerNumber, hitTarget].ScoreStyle], scoreStyle_val[roundScoreStyle], targetStyle_val[hitTarget]);
                    }
                    else
                    {
                        // Removes this dart's marks from both counters before HitOverKillArea
                        // zeroes shotMarkCount.
                        RoundMarkCount -= shotMarkCount;
                        mTargetMarkArray[playerNumber, hitTarget].MarkCount -= shotMarkCount;
                        HitOverKillArea();
                    }
                    Log.i("shotMarkCount :" + shotMarkCount);
                    Log.i("mTargetMarkArray -> MarkCount :" + mTargetMarkArray[playerNumber, hitTarget].MarkCount);
                    Log.i("RoundMarkCount" + RoundMarkCount);
                }
            }
            else
            {
                Log.i(playerNumber + "番目の人の" + hitTarget + "のマークカウント(4以上)" + mTargetMarkArray[playerNumber, hitTarget].MarkCount + "獲得スコア" + scoreEffect);
                SendMessage(point, areaKey, areaName, scoreStyle_val[mTargetMarkArray[playerNumber, hitTarget].ScoreStyle], scoreStyle_val[roundScoreStyle], targetStyle_val[hitTarget]);
            }
        }
        // The count after the dart becomes the baseline for the next dart on this slot, including
        // after trims and reversals.
        beforeHitCount[playerNumber, hitTarget] = mTargetMarkArray[playerNumber, hitTarget].MarkCount;
        Log.i("BeforeHitCount [" + hitTarget + "]=" + beforeHitCount[playerNumber, hitTarget] + "PlayerMarkCount[" + playerNumber + "," + hitTarget + "];" + mTargetMarkArray[playerNumber, hitTarget].MarkCount);

        AllMark();
    }

    /// <summary>
    /// A Close style updates every player's score container for the target; any other style updates
    /// only the current player's. The score manager reads RoundMarkCount and shotMarkCount as they
    /// stand, so callers adjust those fields first.
    /// </summary>
    private void SendMessage(int shotScore, string areaKey, string areaName, StandardCricket.ScoreStyle scoreStyle, StandardCricket.ScoreStyle roundStyle, StandardCricket.Target target)
    {
        Log.i("Score :" + shotScore);
        if (scoreStyle == StandardCricket.ScoreStyle.Close)
        {
            for (int i = 0; i < GBB.player_num; i++)
            {
                MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(i, scoreStyle, target);

            }
        }
        else
        {
            MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(MonoSingleton<HiddenCRSceneManager>.instance.CurrentPlayerNumber, scoreStyle, target);
        }
        // The LED controller receives the player number counted from 1.
        TeldaDor.GM.LEDController.TargetHit(areaKey, PlayerPrefs.GetString("CustomHitLEDColor2", "02E702"), PlayerPrefs.GetString("CustomHitLEDColor3", "75FE1A"), MonoSingleton<HiddenCRSceneManager>.instance.CurrentPlayerNumber + 1);
        MonoSingleton<StandardCRAwardManager>.instance.HitDartsEvent(areaKey);
        MonoSingleton<HiddenCRScoreManager>.instance.UpdateScore(shotScore, target, RoundMarkCount, shotMarkCount);
        MonoSingleton<DartsManager>.instance.PlayCricketSound(areaName, scoreStyle);
        MonoSingleton<HiddenCRRoundManager>.instance.UpdateScore(areaName, roundStyle);
    }

    /// <summary>
    /// Turn-level states of 1 become kept states of 2, so a later ResetRound no longer reopens
    /// those slots or covers those labels again. The counters are then cleared for the next player.
    /// </summary>
    public void ChangePlayer()
    {
        for (int i = 0; i < targetStyle_val.Length; i++)
        {
            if (closedMark[i] == 1)
            {
                closedMark[i] = 2;
            }
            if (randomTargetOpenFlag[i] == 1)
            {
                randomTargetOpenFlag[i] = 2;
            }

        }
        ClearCount();
    }

    private void PreCacheEvent()
    {

        // Hands the live mark array to the round cache whenever the cache raises preCacheEvent.
        MonoSingleton<StandardCRRonudReverseCache>.instance.PreCacheMark(mTargetMarkArray);
    }

    /// <summary>
    /// ラウンド情報リセット
    /// </summary>
    public void ResetRound(int currentPlayerNumber)
    {
        // Undoes the current turn for currentPlayerNumber. Each slot's display is first blanked to
        // None, slots closed this turn reopen for everyone, and slots uncovered this turn are
        // covered again. States already set to 2 by ChangePlayer are kept.
        for (int i = 0; i < targetStyle_val.Length; i++)
        {
            //スコアコンテナ初期化
            MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(currentPlayerNumber, scoreStyle_val[0], targetStyle_val[i]);
            if (closedMark[i] == 1)
            {
                closedMark[i] = 0;
                HiddenCRUIManager.GetInstance.HideCloseLine(targetStyle_val[i]);
                for (int p = 0; p < GBB.player_num; p++)
                {
                    mTargetMarkArray[p, i].MarkClose = false;
                    // Only the current player's style and baseline are reset here; the other
                    // players' displays are refreshed with their stored ScoreStyle.
                    if (p == currentPlayerNumber)
                    {
                        mTargetMarkArray[p, i].ScoreStyle = mTargetMarkArray[currentPlayerNumber, i].MarkCount;
                        if (mTargetMarkArray[p, i].ScoreStyle >= 3)
                        {
                            mTargetMarkArray[p, i].ScoreStyle = 3;
                        }
                        beforeHitCount[currentPlayerNumber, i] = 0;
                    }
                    Log.i("スコアスタイル" + mTargetMarkArray[p, i].ScoreStyle);
                    MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(p, scoreStyle_val[mTargetMarkArray[p, i].ScoreStyle], targetStyle_val[i]);
                }

            }
            if (randomTargetOpenFlag[i] == 1)
            {
                randomTargetOpenFlag[i] = 0;
                HiddenCRUIManager.GetInstance.ShowHiddenImage(i);
            }
            if (allMarkCount[currentPlayerNumber, i] == 1)
            {
                allMarkCount[currentPlayerNumber, i] = 0;
            }
        }
        //カウント・キャッチの初期化
        ClearCount();
        //マークの表示カウントをキャッシュから取得
        CRTargetMark[,] pfsMark = MonoSingleton<StandardCRRonudReverseCache>.instance.TargetMarkArray;
        // The current player's marks are replaced with clones from the cache. The baseline and the
        // all-marked flags are rebuilt from them, so the next dart compares against the restored
        // counts.
        for (int i = 0; i < targetStyle_val.Length; i++)
        {
            mTargetMarkArray[currentPlayerNumber, i] = pfsMark[currentPlayerNumber, i].Clone();
            Log.i(i + "のキャッシュに残っているカウント" + mTargetMarkArray[currentPlayerNumber, i].MarkCount);
            beforeHitCount[currentPlayerNumber, i] = mTargetMarkArray[currentPlayerNumber, i].MarkCount;
            if (mTargetMarkArray[currentPlayerNumber, i].MarkCount >= 3)
            {
                allMarkCount[currentPlayerNumber, i] = 1;
            }
            // Slots closed in an earlier turn keep the close display; the others show the
            // restored, capped style.
            if (closedMark[i] == 2)
            {
                MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(currentPlayerNumber, closeStyle, targetStyle_val[i]);
            }
            else
            {
                MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(currentPlayerNumber, scoreStyle_val[mTargetMarkArray[currentPlayerNumber, i].ScoreStyle], targetStyle_val[i]);
            }

        }
    }

    /// <summary>
    /// 情報の初期化
    /// </summary>
    private void ClearCount()
    {
        // Zeroes both mark counters and re-arms WhiteHoseFlag, which the closing and overkill
        // trims clear. Awake, ChangePlayer and ResetRound all call this.
        shotMarkCount = 0;
        RoundMarkCount = 0;
        MonoSingleton<UIManager>.instance.WhiteHoseFlag = true;
        MonoSingleton<DartsManager>.instance.OverKillSoundFlag = false;
    }

    /// <summary>
    /// Area(オーバーキル)
    /// </summary>
    private void HitOverKillArea()
    {
        RoundMarkCount = RoundMarkCount;
        // The dart adds no marks: shotMarkCount is zeroed and RoundMarkCount keeps its value. The
        // first entry of targetStyle_val fills the target argument.
        shotMarkCount = 0;
        SendMessage(0, "MISS@", "-", missStyle, missStyle, targetStyle_val[0]);
        Log.i("ハズレたのでスコア、カウントを0点にして終了");
    }
    /// <summary>
    /// Area(すでにクローズしてるので)
    /// </summary>
    private void HitMissArea()
    {
        RoundMarkCount = RoundMarkCount;
        shotMarkCount = 0;
        SendMessage(0, "MISS@", "-", missStyle, missStyle, targetStyle_val[0]);
        Log.i("ハズレたのでスコア、カウントを0点にして終了");
    }

    /// <summary>
    /// Area(OUT)
    /// </summary>
    private void HitOutArea()
    {
        RoundMarkCount = RoundMarkCount;
        shotMarkCount = 0;
        // OUT is sent with its own key and name but the same Miss styles as a plain miss.
        SendMessage(0, "OUT@", "OUT", missStyle, missStyle, targetStyle_val[0]);
        Log.i("ハズレたのでスコア、カウントを0点にして終了");

    }

    /// <summary>
    /// 全部カウントしたかどうか。１スロットになる。
    /// </summary>
    private void AllMark()
    {
        // Counts the current player's slots with 3 or more marks. At 7 the turn is finished, and
        // GameEnd runs when GameEndJudge returns 0. At 6, MPRFlag moves from 0 to 1, and a flag
        // already past 0 stays as it is.
        var endCount = 0;
        for (int i = 0; i < 7; i++)
        {
            if (allMarkCount[MonoSingleton<HiddenCRSceneManager>.instance.CurrentPlayerNumber, i] == 1)
            {
                endCount++;
            }
        }
        Log.i("EndCount:" + endCount);
        if (endCount == 7)
        {
            MonoSingleton<DartsManager>.instance.FinishPlayerTurn();
            HiddenCRUIManager.GetInstance.HidePlayerChangeButton();
            var gameend = MonoSingleton<HiddenCRScoreManager>.instance.GameEndJudge();
            if (gameend == 0)
            {
                HiddenCRUIManager.GetInstance.GameEnd();
            }
        }
        if (endCount == 6)
        {
            if (MonoSingleton<HiddenCRScoreManager>.instance.MPRFlag == 0)
            {
                MonoSingleton<HiddenCRScoreManager>.instance.MPRFlag = 1;
            }
        }
    }




    #endregion



}
