/*
 * Tracks each player's marks on 15 through 20 and bull for a cut-throat cricket game and turns
 * each dart into a mark, close, score or miss result. IsHitTarget handles each dart: it maps the
 * area to a slot, adds marks, decides whether the slot closes, trims marks that land past a close
 * or an overkill, and passes the outcome to SendMessage. SendMessage feeds the score containers,
 * score manager, LEDs, sound and round manager. mTargetMarkArray, beforeHitCount, allMarkCount and
 * closedMark are shared by these methods. ChangePlayer ends a turn by locking this turn's closes
 * and clearing the round counters, while ResetRound rolls the current player back to marks read
 * from StandardCRRonudReverseCache, which PreCacheEvent supplies with the live array.
 */
using UnityEngine;
using System;

public class CutThroatTargetManager : MonoSingleton<CutThroatTargetManager> {

	/**** プライベート変数 ************/
	// Targetに当たったと仮定した時のマーク数
	// ((3),(12),(16),(18),(19),(20),(bull))
	private CRTargetMark[,] mTargetMarkArray;

	// 増えたよの目印配列(時空間警察向け)
	public int[] IncrimentPlayer;

	// SE鳴らし分け用 攻撃タイプ(シングル、ダブル、トリプル)
	private int roundScoreStyle;


	// 閉じている, 開いている場所のフラグ((0)=開いている , (1)=閉じている,
	// (2)=変更フラグ(ラウンドリバースで使う)) 15,16,17,18,19,20,ブルの順に格納
	public int[] closedMark = new int[7];

    // シュート前のマーク数
    private int[,] beforeHitCount = new int[GBB.player_num, 7];

	//クリア判定用
    private int[,] allMarkCount = new int[GBB.player_num, 7];

	// （15,16,17,18,19,20,ブル）((1)=ヒット, (0)=未ヒット)
	private StandardCricket.Target[] targetStyle_val = {
		StandardCricket.Target.Fifteen,
		StandardCricket.Target.SixTeen,
		StandardCricket.Target.SevenTeen,
		StandardCricket.Target.Eighteen,
		StandardCricket.Target.NineTeen,
		StandardCricket.Target.Twenty,
		StandardCricket.Target.Bull
	};
	
	// ((0)=None, (1)=Single, (2)=Double, (3)=Triple)
	private StandardCricket.ScoreStyle[] scoreStyle_val
	                                    = {
		StandardCricket.ScoreStyle.None,
		StandardCricket.ScoreStyle.Single,
		StandardCricket.ScoreStyle.Double,
		StandardCricket.ScoreStyle.Triple
	};
	
	private StandardCricket.ScoreStyle missStyle = StandardCricket.ScoreStyle.Miss;
	private StandardCricket.ScoreStyle closeStyle = StandardCricket.ScoreStyle.Close;

    // ラウンド終了時の全マーク数
    public int RoundMarkCount
    {
        get;
        set;
    }

    // 当たったマーク数 2ポイントダブルなら２ 3ポイント=>3
    private int shotMarkCount
    {
        get;
        set;
    }
    /// <summary>
    /// 0 normally; AllMark sets 1 when the current player has marked everything, ChangePlayer moves
    /// 1 to 2 and ResetRound moves 1 back to 0.
    /// </summary>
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
    /// Resets the round counters, the overkill sound flag and WhiteHoseFlag before the first dart.
    /// </summary>
    void Start()
    {
        //スコア、ポイント初期化
        ClearCount();
    }
	/**** プライベートメソッド ********/
	private void Awake () {
        CheckMateFlag = 0;
        MonoSingleton<DartsManager>.instance.OverKillSoundFlag = false;
		IncrimentPlayer = new int[GBB.player_num];
		mTargetMarkArray = new CRTargetMark[GBB.player_num, targetStyle_val.Length];
		for(int i=0;i<GBB.player_num;i++)
        {
			IncrimentPlayer[i]=0;
			for (int j = 0; j < targetStyle_val.Length; j++) {
				mTargetMarkArray[i,j] = new CRTargetMark();
                beforeHitCount[i, j] = 0;
				allMarkCount[i,j] = 0;
			}
		}
	}
	
	/// <summary>
	/// PreCacheEvent stays subscribed only while this object is enabled; OnDisable removes the
	/// handler again.
	/// </summary>
	private void OnEnable () {
		StandardCRRonudReverseCache.preCacheEvent += PreCacheEvent;
	}
	
	private void OnDisable () {
		StandardCRRonudReverseCache.preCacheEvent -= PreCacheEvent;
	}

	/**** パブリックメソッド ********/
	/*
     * ターゲットがヒットしたときの判定
	 * OnSoundEnd Arduinoから音が終わったよ通知されたとき
	 */
	public void IsHitTarget (string areaKey) {
        if (MonoSingleton<UIManager>.instance.GameEndFlag)
        {
            return;
        }
        MonoSingleton<DartsManager>.instance.OverKillSoundFlag = false;
		// ラウンド毎のスコアスタイル初期化
		roundScoreStyle = 0;
		int shotScore = 0;
		// 当たってます
		string areaName = GBB.ble_nm_dic[areaKey];
		// Singleにあたった時の得点
		int basePoint = 0;
        // Score holds the current player's index, not points, and is the first index of every
        // per-player array below.
        int Score = MonoSingleton<CutThroatSceneManager>.instance.CurrentPlayerNumber;

		int arrayNum;
		
		//表示するマーク数の振り分け
		if (areaName.Contains("15"))
		{
			arrayNum = 0;
			basePoint = 15;
		}else if (areaName.Contains("16"))
		{
			arrayNum = 1;
			basePoint = 16;
		}else if (areaName.Contains("17"))
		{
			arrayNum = 2;
			basePoint = 17;
		}else if (areaName.Contains("18"))
		{
			arrayNum = 3;
			basePoint = 18;
		}else if (areaName.Contains("19"))
		{
			arrayNum = 4;
			basePoint = 19;
		}else if (areaName.Contains("20"))
		{
			arrayNum = 5;
			basePoint = 20;
		}else if (areaName.Contains("BULL"))
		{
			arrayNum = 6;
			basePoint = 25;
		}
        // 15～BULLでないならミス判定に
        else
        {
            // Names matching no target go to HitOutArea when exactly "OUT" and to HitMissArea
            // otherwise, and the method stops there.
            if(areaName == "OUT")
            {
                HitOutArea();
            }
            else
            {
                HitMissArea();
            }
			return;
		}

        //マークがクローズしていたらミス判定
        if (closedMark[arrayNum] >= 1)
        {
                HitMissArea();
                return;
        }

		//Triple
        if (areaName.Contains("T") && areaName != "OUT")
        {
			RoundMarkCount += 3;
            shotMarkCount = 3;
			Log.i("トリプルに当たったのでマークカウント、スコアを3倍");
			// Points apply only to marks past three. With three or more marks already, all three
			// count (×3). With 2 marks, one is needed to close (×2). With 1 or 0, basePoint stays
			// single. Example: 2 marks on 18 and then a triple gives basePoint 36 and MarkCount 5.
			if (mTargetMarkArray[Score,arrayNum].MarkCount >= 3) {
				basePoint = basePoint * 3;
			}
			else if(mTargetMarkArray[Score,arrayNum].MarkCount == 2){
				Log.i("しかし、マークカウントが2だったので2倍のスコアを加算");
				basePoint = basePoint * 2;
			}
			else{
				Log.i("しかし、マークカウントが1だったので等倍のスコアを加算");
			}
			mTargetMarkArray[Score, arrayNum].MarkCount += 3;
			roundScoreStyle = 3;

		//Double
		}else if(areaName.Contains("D")){
			
			RoundMarkCount += 2;
            shotMarkCount = 2;
			Log.i("ダブルに当たったのでマークカウント、スコアを2倍");
			// Same rule for a double: ×2 only when the slot already had three marks, otherwise at
			// most one mark goes past three.
			if (mTargetMarkArray[Score,arrayNum].MarkCount >= 3) {
				basePoint = basePoint * 2;
			}
			else{
				Log.i("しかし、マークカウントが2だったので等倍のスコアを加算");
			}
			mTargetMarkArray[Score, arrayNum].MarkCount += 2;
			roundScoreStyle = 2;

		//Single
		}else{
			RoundMarkCount += 1;
            shotMarkCount = 1;
			mTargetMarkArray[Score, arrayNum].MarkCount += 1;
			roundScoreStyle = 1;
		}

        //個人加算したターゲットの状態をセット ScoreStyleは表記上3以上になることはないから
        mTargetMarkArray[Score, arrayNum].ScoreStyle = mTargetMarkArray[Score, arrayNum].MarkCount;
        if (mTargetMarkArray[Score, arrayNum].MarkCount >= 3)
        {
            mTargetMarkArray[Score, arrayNum].ScoreStyle = 3;
            allMarkCount[Score, arrayNum] = 1;
        }

		Log.i("スコア判定直後");
		Log.i("Score :" + basePoint);
		Log.i("shotMarkCount :" + shotMarkCount);
		Log.i("mTargetMarkArray -> MarkCount :" + mTargetMarkArray[Score, arrayNum].MarkCount);
		Log.i("mTargetMarkArray -> ScoreStyle :" + mTargetMarkArray[Score, arrayNum].ScoreStyle);
		Log.i("RoundMarkCount" + RoundMarkCount);

		//ターゲットのクローズ判定
		int closecount = 0;
        for (int p=0;p<CutThroatUIManager.GetInstance.ActivePlayer_Num;p++)
        {
            Log.i("TargetのClose判定 ActivePlayer_Num" + CutThroatUIManager.GetInstance.ActivePlayer_Num);
            if (MonoSingleton<CutThroatScoreManager>.instance.SkipSpoilerPlayer[p] >= 1)
            {
                continue;
            }
            if (mTargetMarkArray[p, arrayNum].MarkCount >= 3)
            {
                closecount+=1;
            }
        }
		Log.i("close" + closecount + "ClosePlayer_Num" + CutThroatUIManager.GetInstance.ClosePlayer_Num);
        if (closecount == CutThroatUIManager.GetInstance.ClosePlayer_Num)
        {
            Log.i("マークをクローズが発生 クローズする場所:" + arrayNum);
            closedMark[arrayNum] = 1;
        }
		// マークがクローズしたらカウント、スコアを変更する
		// 1人でもクローズしていなければ変更なし。
		if (closedMark[arrayNum] >= 1)
        {
			//クローズする前のマークと当たったマークを足して4より大きくなったらうわがきしないで変更を制御する
			Log.i(beforeHitCount[Score, arrayNum] + "：クローズする前のマーク数");
			Log.i(shotMarkCount + "当たったマーク数");
			// When this dart closes the slot, only the marks needed to reach three count. Example:
			// 1 mark before plus a triple gives shotMarkCount 2, RoundMarkCount minus 1 and
			// MarkCount 3; with 2 before, only 1 mark counts. A player already at three or more
			// matches neither branch and keeps the full sum.
			if (beforeHitCount[Score, arrayNum] + shotMarkCount > 3)
			{
				if(beforeHitCount[Score, arrayNum] == 2)
				{
					roundScoreStyle = 1;
					RoundMarkCount -= shotMarkCount - 1;
					shotMarkCount = 1;
                    MonoSingleton<UIManager>.instance.WhiteHoseFlag = false;
				}
				if (beforeHitCount[Score, arrayNum] == 1)
				{
					roundScoreStyle = 2;
					shotMarkCount = 2;
					RoundMarkCount -= 1;
                    MonoSingleton<UIManager>.instance.WhiteHoseFlag = false;
				}
			}
			Log.i(roundScoreStyle + "マーククローズしたので変更したラウンドスコアスタイル");
            // This sets the target's mark count to beforeHitCount plus the throw's counted marks.
            mTargetMarkArray[Score, arrayNum].MarkCount = beforeHitCount[Score, arrayNum] + shotMarkCount;
			Log.i(Score + "番目の人が" + (arrayNum + 15) + "のマークをクローズしたので獲得スコア" + 0);
			Log.i(scoreStyle_val[roundScoreStyle] + "ラウンドスコア");
		}

		//増えましたフラグ
		for(int i=0; i < GBB.player_num; i++)
		{
			if(IncrimentPlayer[i] == 2)
			{
				continue;
			}
			if(Score == i)
			{
				IncrimentPlayer[i]=1;
			}
			else if((mTargetMarkArray[i, arrayNum].MarkCount >= 3))
			{
				IncrimentPlayer[i]=1;
			}
			else{
				IncrimentPlayer[i]=0;
			}
		}

		// 得点すべき人と, 得点すべきターゲットのスコアを格納
		Log.i("マネージャ送信前");
		Log.i("shotMarkCount :" + shotMarkCount);
		Log.i("mTargetMarkArray -> MarkCount :" + mTargetMarkArray[Score,arrayNum].MarkCount);
		Log.i("mTargetMarkArray -> ScoreStyle :" + mTargetMarkArray[Score,arrayNum].ScoreStyle);
		Log.i("RoundMarkCount" + RoundMarkCount);
        // There are three outcomes. At most three marks gives no points and is sent as a close or
        // as the new mark count. More than three on a closed slot is a close with no points.
        // Otherwise basePoint becomes the dart's score.
        if (mTargetMarkArray[Score,arrayNum].MarkCount <= 3)
        {

            shotScore = 0;
            if (closedMark[arrayNum] >= 1)
            {
                //close
                CutThroatUIManager.GetInstance.ShowCloseLine(targetStyle_val[arrayNum]);
                SendMessage(shotScore, areaKey, areaName, closeStyle, scoreStyle_val[roundScoreStyle], targetStyle_val[arrayNum]);
            }
            else
            {
                Log.i(Score + "番目の人の" + (arrayNum + 15) + "のマークカウント(3以下)"
                    + mTargetMarkArray[Score, arrayNum].MarkCount
                    + "獲得スコア" + basePoint);
                SendMessage(shotScore, areaKey, areaName,
                            scoreStyle_val[mTargetMarkArray[Score, arrayNum].ScoreStyle],
                            scoreStyle_val[roundScoreStyle],
                            targetStyle_val[arrayNum]);
            }
        }
        else if(closedMark[arrayNum] >= 1){
            shotScore = 0;
            //close
            CutThroatUIManager.GetInstance.ShowCloseLine(targetStyle_val[arrayNum]);
            SendMessage(shotScore, areaKey, areaName, closeStyle, scoreStyle_val[roundScoreStyle], targetStyle_val[arrayNum]);
        }
        else
        {
            shotScore = basePoint;
            // With OverKillFlag set for the thrower, the scoring marks are cancelled. If 2 marks
            // were stored before the dart, only one counts; if 1 was stored, only two count. Both
            // cases are sent with 0 points. Otherwise the dart's marks are removed from MarkCount
            // and RoundMarkCount and it is reported like a miss.
            if (MonoSingleton<CutThroatScoreManager>.instance.OverKillFlag[Score])
            {
                if (shotScore != 0)
                {
                    Log.i("オーバキルなので取得マーク数を無効化");
                    //オーバーキルが起きてSEが鳴るので
                    MonoSingleton<DartsManager>.instance.OverKillSoundFlag = true;
                    CutThroatUIManager.GetInstance.PlayOverKillAnimation();

                    if (beforeHitCount[Score, arrayNum] == 2)
                    {
                        roundScoreStyle = 1;
                        RoundMarkCount -= shotMarkCount - 1;
                        shotMarkCount = 1;
                        MonoSingleton<UIManager>.instance.WhiteHoseFlag = false;
                        mTargetMarkArray[Score, arrayNum].MarkCount = beforeHitCount[Score, arrayNum] + shotMarkCount;
                        SendMessage(0, areaKey, areaName,
                                            scoreStyle_val[mTargetMarkArray[Score, arrayNum].ScoreStyle],
                                            scoreStyle_val[roundScoreStyle],
                                            targetStyle_val[arrayNum]);
                    }
                    else if (beforeHitCount[Score, arrayNum] == 1)
                    {
                        roundScoreStyle = 2;
                        shotMarkCount = 2;
                        RoundMarkCount -= 1;
                        MonoSingleton<UIManager>.instance.WhiteHoseFlag = false;
                        mTargetMarkArray[Score, arrayNum].MarkCount = beforeHitCount[Score, arrayNum] + shotMarkCount;
                        SendMessage(0, areaKey, areaName,
                                            scoreStyle_val[mTargetMarkArray[Score, arrayNum].ScoreStyle],
                                            scoreStyle_val[roundScoreStyle],
                                            targetStyle_val[arrayNum]);
                    }
                    else
                    {
						RoundMarkCount -= shotMarkCount;
						mTargetMarkArray[Score, arrayNum].MarkCount -= shotMarkCount;
                        HitOverKillArea();
                    }
                    Log.i("shotMarkCount :" + shotMarkCount);
					Log.i("mTargetMarkArray -> MarkCount :" + mTargetMarkArray[Score,arrayNum].MarkCount);
                    Log.i("RoundMarkCount" + RoundMarkCount);
                }
            }
            else
            {
                Log.i(Score + "番目の人の" + (arrayNum + 15) + "のマークカウント(4以上)"
                    + mTargetMarkArray[Score, arrayNum].MarkCount
                    + "獲得スコア" + basePoint);
                SendMessage(shotScore, areaKey, areaName,
                                    scoreStyle_val[mTargetMarkArray[Score, arrayNum].ScoreStyle],
                                    scoreStyle_val[roundScoreStyle],
                                    targetStyle_val[arrayNum]);
            }
        }
        //Undoのために保存しておく球を当てる前の状態
        beforeHitCount[Score, arrayNum] = mTargetMarkArray[Score, arrayNum].MarkCount;
        Log.i("BeforeHitCount [" + (arrayNum + 15) + "]="
                      + beforeHitCount[Score, arrayNum] + "PlayerMarkCount[" + Score + "," + arrayNum + "];"
              + mTargetMarkArray[Score, arrayNum].MarkCount);
        // Runs the all-marked check after every dart that reaches here; misses and hits on closed
        // slots return earlier and skip it.
        AllMark();
	}
	
	// スコアマネージャに情報を送信するメソッド 
	private void SendMessage (int shotScore,
	                          string areaKey,
	                          string areaName,
	                          StandardCricket.ScoreStyle scoreStyle,
	                          StandardCricket.ScoreStyle roundStyle,
	                          StandardCricket.Target target) {

		Log.i("Score :" + shotScore);
		Log.i("TargetManager プレイヤーナンバー" + MonoSingleton<CutThroatSceneManager>.instance.CurrentPlayerNumber);
        /*************************
		 * 打ったプレイヤーにスコアを焼く
		 * 打ったマークのスコアを焼く
		 * ラウンドスコアを焼く
		 */
        if (scoreStyle == StandardCricket.ScoreStyle.Close)
        {
            for (int i = 0; i < GBB.player_num; i++)
            {
                MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(i, scoreStyle, target);
            }
        }
        else
        {
            MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore
                                        (MonoSingleton<CutThroatSceneManager>.instance.CurrentPlayerNumber,
                                            scoreStyle,
                                            target);
        }
        TeldaDor.GM.LEDController.TargetHit(areaKey, UnityEngine.PlayerPrefs.GetString("CustomHitLEDColor2", "02E702"),
                        UnityEngine.PlayerPrefs.GetString("CustomHitLEDColor3", "75FE1A"), MonoSingleton<CutThroatSceneManager>.instance.CurrentPlayerNumber + 1);

		// 新・アワードマネージャ処理
		MonoSingleton<StandardCRAwardManager>.instance.HitDartsEvent(areaKey);

		//scoreManager書き換え
		MonoSingleton<CutThroatScoreManager>.instance.UpdateScore(shotScore, target,RoundMarkCount, shotMarkCount);

        // SEをならせ
        MonoSingleton<DartsManager>.instance.PlayCricketSound(areaName, scoreStyle);

		MonoSingleton<CutThroatRoundManager>.instance.UpdateScore(areaName, roundStyle);

	}
	
	/// <summary>
	/// Re-runs the close test for every open slot over all GBB.player_num players (IsHitTarget
	/// loops over ActivePlayer_Num), then redraws each closed slot as closed for every player and
	/// shows its close line.
	/// </summary>
	public void CloseCheck () {
        //Close判定
        for (int j = 0; j < targetStyle_val.Length; j++)
        {
            if (closedMark[j] >= 1)
            {
                continue;
            }
            int closecount = 0;
            for (int k = 0; k < GBB.player_num; k++)
            {
                if (MonoSingleton<CutThroatScoreManager>.instance.SkipSpoilerPlayer[k] >= 1)
                {
                    continue;
                }
                if (mTargetMarkArray[k, j].MarkCount >= 3)
                {
                    closecount+=1;
                }
            }
            Log.i((j+15) + "エリア closecount" + closecount + "ClosePlayer_Num" + CutThroatUIManager.GetInstance.ClosePlayer_Num);
            if (closecount == CutThroatUIManager.GetInstance.ClosePlayer_Num)
            {
                Log.i("マークをクローズが発生 クローズする場所:" + (j+15));
                closedMark[j] = 1;
            }
        }
		for(int i=0; i < GBB.player_num; i++){
			for (int j = 0; j < targetStyle_val.Length; j++) {
				// マークがクローズしたらカウント、スコアを変更する
				// 1人でもクローズしていなければ変更なし。
				if (closedMark[j] >= 1) {
					Log.i("クローズする場所:" + (j+15));
                    MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(i, closeStyle, targetStyle_val[j]);
					CutThroatUIManager.GetInstance.ShowCloseLine(targetStyle_val[j]);
				}
			}
		}
	}
	
	// Changeボタンが押されたら下記のメソッドを実行 
	public void ChangePlayer () {
		for (int i = 0; i < targetStyle_val.Length; i++) {
			if (closedMark[i] == 1) {
				closedMark[i] = 2;						
			}
		}

        if (CheckMateFlag == 1)
        {
            CheckMateFlag = 2;
        }
        ClearCount();
	}
	
	/// <summary>
	/// Passes the live array to PreCacheMark; ResetRound later reads the cache's TargetMarkArray
	/// for the current player's row.
	/// </summary>
	private void PreCacheEvent () {
		MonoSingleton<StandardCRRonudReverseCache>.instance.PreCacheMark(mTargetMarkArray);
	}
	
	// undoされた時、ラウンドリバースが起こった時の処理
	public void ResetRound (int currentPlayerNumber) {
		for (int i = 0; i < targetStyle_val.Length; i++) {
			MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(currentPlayerNumber, 
                scoreStyle_val[0], 
																	 targetStyle_val[i]);
            if (closedMark[i] == 1)
            {
                closedMark[i] = 0;
                CutThroatUIManager.GetInstance.HideCloseLine(targetStyle_val[i]);
                for (int p = 0; p < GBB.player_num; p++)
                {
                    if (p == currentPlayerNumber)
                    {
                        // p equals currentPlayerNumber here, so this only caps the current
                        // player's own ScoreStyle, computed from the marks held before the restore
                        // below.
                        mTargetMarkArray[p, i].ScoreStyle = mTargetMarkArray[currentPlayerNumber, i].MarkCount;
                        if (mTargetMarkArray[p, i].ScoreStyle >= 3)
                        {
                            mTargetMarkArray[p, i].ScoreStyle = 3;
                        }
                        beforeHitCount[currentPlayerNumber, i] = 0;
                    }
                    MonoSingleton<StandardCricketScoreContainerManager>.instance.
                        NewSetScore(p, scoreStyle_val[mTargetMarkArray[p, i].ScoreStyle], targetStyle_val[i]);
                }
            }

            if (allMarkCount[currentPlayerNumber, i] == 1)
            {
                allMarkCount[currentPlayerNumber, i] = 0;
            }
		}

		if (CheckMateFlag == 1)
		{
			CheckMateFlag = 0;
		}

        ClearCount();

		// ラウンド情報の取得
		CRTargetMark[,] targetMarkArray
                     = MonoSingleton<StandardCRRonudReverseCache>.instance.TargetMarkArray;

		// 各マークの取得
		for (int i = 0; i < targetStyle_val.Length; i++) {
            // Only the current player's row is replaced; beforeHitCount and allMarkCount are
            // rebuilt from the restored counts.
            mTargetMarkArray[currentPlayerNumber, i] = targetMarkArray[currentPlayerNumber, i].Clone();
            //Undoのために保存しておく球を当てる前の状態
            beforeHitCount[currentPlayerNumber, i] = mTargetMarkArray[currentPlayerNumber, i].MarkCount;
            if (mTargetMarkArray[currentPlayerNumber, i].MarkCount >= 3)
            {
                allMarkCount[currentPlayerNumber, i] = 1;
            }
			if (closedMark[i] == 2) {
				MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(currentPlayerNumber, 
                closeStyle, 
																		 targetStyle_val[i]);
			} else {
				MonoSingleton<StandardCricketScoreContainerManager>.instance.NewSetScore(currentPlayerNumber, 
                scoreStyle_val[mTargetMarkArray[currentPlayerNumber, i].ScoreStyle],
                targetStyle_val[i]);
			}
		}
    }
    /// <summary>
    /// Also clears the overkill sound flag and sets WhiteHoseFlag back to true for the new round.
    /// </summary>
    private void ClearCount()
    {
        shotMarkCount = 0;
        RoundMarkCount = 0;
        MonoSingleton<DartsManager>.instance.OverKillSoundFlag = false;
        MonoSingleton<UIManager>.instance.WhiteHoseFlag = true;
    }
    //ミス時のメソッド
    private void HitMissArea()
    {
        // RoundMarkCount is left as is and shotMarkCount zeroed, so the score manager receives the
        // round total with no marks for this dart.
        RoundMarkCount = RoundMarkCount;
        shotMarkCount = 0;
        SendMessage(0, "MISS@", "-", missStyle, missStyle, targetStyle_val[0]);
        Log.i("ハズレたのでスコア、カウントを0点にして終了");
    }
    private void HitOverKillArea()
    {
        // Sends the same miss message as HitMissArea; the caller has already removed the dart's
        // marks.
        RoundMarkCount = RoundMarkCount;
        shotMarkCount = 0;
        SendMessage(0, "MISS@", "-", missStyle, missStyle, targetStyle_val[0]);
        Log.i("ハズレたのでスコア、カウントを0点にして終了");
    }
    private void HitOutArea()
    {
        // Like a miss, but downstream calls get the "OUT@" key and "OUT" name instead of the miss
        // key.
        RoundMarkCount = RoundMarkCount;
        shotMarkCount = 0;
        SendMessage(0, "OUT@", "OUT", missStyle, missStyle, targetStyle_val[0]);
        Log.i("ハズレたのでスコア、カウントを0点にして終了");
    }
	//クリア判定
    private void AllMark()
    {
		// Counts the current player's fully marked slots. With all seven it hides the change
		// button and sets CheckMateFlag and CheckMatePlayer. It ends the game when GameEndJudge
		// returns 0 and otherwise runs SpoilerJudge. Six sets MPRFlag to 1 if it is still 0.
		int EndCount = 0;
		for (int i = 0;i < 7; i++)
		{
			if(allMarkCount[MonoSingleton<CutThroatSceneManager>.instance.CurrentPlayerNumber, i] == 1)
			{
				EndCount++;
			}
		}
		Log.i("EndCount:" + EndCount);
	    if(EndCount == 7)
		{
			CutThroatUIManager.GetInstance.HidePlayerChangeButton();
			int gameend = MonoSingleton<CutThroatScoreManager>.instance.GameEndJudge();
			//0だったらもう呼ばないフラグ
			CheckMateFlag = 1;
			CheckMatePlayer = MonoSingleton<CutThroatSceneManager>.instance.CurrentPlayerNumber;
	        if (gameend == 0)
			{
                CutThroatUIManager.GetInstance.GameEnd();
	        }
			else
			{
				MonoSingleton<CutThroatScoreManager>.instance.SpoilerJudge();
			}
		}
		if (EndCount == 6 && MonoSingleton<CutThroatScoreManager>.instance.MPRFlag == 0)
		{
			MonoSingleton<CutThroatScoreManager>.instance.MPRFlag = 1;
		}
	}
}
