/*
 * Runs a cut-throat cricket game scene by reacting to dart hits, player changes, round reversal
 * and awards, and it listens only while enabled. HitDartsEvent counts the darts of a turn and
 * passes each hit to the target manager. On the third dart it ends the turn and shows the change
 * button. ChangePlayerEvent pads an unfinished turn and picks the next player, skipping those
 * flagged in SkipSpoilerPlayer, and it advances the round when play returns to the first player.
 * It then updates the target, score and round managers, or after game end routes to GameOver,
 * which waits for animations and loads the result scene.
 */
using System.Collections;
using static TeldaDor.GM;
using static Conster;
using UnityEngine;

/// <summary>
/// カットスロートクリケットのシーンを管理するクラス
/// </summary>
public class CutThroatSceneManager : MonoSingleton<CutThroatSceneManager>
{
    #region 変数

    //投矢数をカウントする(ボーナスターゲットを除く)
    private int throwDartsCount;

    #endregion

    #region プロパティ

    public bool IsPlayedAward { get; private set; }

    /// <summary>
    /// 投矢数 0 ~ 3
    /// </summary>
    public int ThrewDartsCount { get { return throwDartsCount; } }
    /// <summary>
    /// 現在のプレイヤーの番号 0 ~ 4
    /// </summary>
    public int CurrentPlayerNumber { get; private set; }
    /// <summary>
    /// 現在のターン数 1 ~ 9
    /// </summary>
    public int CurrentRoundCount { get; private set; }
    //最終ラウンドフラグ
    public bool FinalRound { get; set; }
    /// <summary>
    /// Set once an award movie plays and cleared on player change and round reset, so at most one
    /// movie plays per turn.
    /// </summary>
    private bool awardMovieCount { get; set; }

    #endregion

    #region メソッド

    /// <summary>
    /// Each handler is paired with a removal in OnDisable, so a disabled scene manager receives no
    /// events.
    /// </summary>
    private void OnEnable()
    {
        //通知を受けたかどうかを判定するイベント
        GJ.hitDartsEvent += HitDartsEvent;
        DartsManager.changePlayerEvent += ChangePlayerEvent;
        StandardCRRoundReverseManager.resetRoundEvent += ResetRoundEvent;
        StandardCRAwardManager.achieveAwardEvent += AchieveAwardEvent;

    }

    private void OnDisable()
    {
        GJ.hitDartsEvent -= HitDartsEvent;
        DartsManager.changePlayerEvent -= ChangePlayerEvent;
        StandardCRRoundReverseManager.resetRoundEvent -= ResetRoundEvent;
        StandardCRAwardManager.achieveAwardEvent -= AchieveAwardEvent;
    }
 

    /// <summary>
    /// Highlights the first player's window (windows are 1-based, so player 0 is window 1), then
    /// lights the targets after 1.5 s; any ShowTarget still pending is cancelled first, so only one
    /// stays queued.
    /// </summary>
    private void Start()
    {

        //プレイヤースコアを初期化
        if (GBB.player_num != 0)
        {
            PlayerScoreWindowGrid.instance.SetActivePlayer(CurrentPlayerNumber + 1);
        }

        //ゲームスタートにアクセス
        LEDController.GameStart();
        UIManager.instance.GameStart();
        //ターゲットライト点灯
        if (IsInvoking("ShowTarget")) { CancelInvoke("ShowTarget"); }
        Invoke("ShowTarget", 1.5f);
    }

    /// <summary>
    /// 矢が的に当たった時
    /// </summary>
    /// <param name="areaKey"></param>
    private void HitDartsEvent(string areaKey)
    {
        //0shot判定を弾く
        if(areaKey == "RRV@" || UIManager.instance.GameEndFlag)
        {
            // A hit with this key, or any hit after game end, neither counts as a dart nor reaches
            // the target manager.
            return;
        }

        //投矢数を増やす
        throwDartsCount++;
        //３投を超えた場合
        if (throwDartsCount > 3)
        {
            // Darts after the third still raise the counter but are otherwise ignored, so the
            // count can pass 3 until the next player change or reset.
            return;
        }

        Log.i("現在の投矢数 Scene" + throwDartsCount);
        //どこに当たったかを確認
        Log.i("当たったKey" + areaKey);
        Log.i("当たった場所" + GBB.ble_nm_dic[areaKey]);

        // ターゲットとの比較
        CutThroatTargetManager.instance.IsHitTarget(areaKey);

        //ターゲットライト点灯
        if (IsInvoking("ShowTarget")) { CancelInvoke("ShowTarget"); }
        // Each hit restarts the 1.5 s delay, so the lights refresh only after the board has been
        // quiet that long.
        Invoke("ShowTarget", 1.5f);

        if(throwDartsCount == 3 && UIManager.instance.GameEndFlag)
        {
            DartsManager.instance.FinishPlayerTurn();
            CutThroatUIManager.GetInstance.HidePlayerChangeButton();
            return;
        }

        //三本投げた場合
        if (throwDartsCount == 3) 
        {
            // On the third dart the pending refresh is dropped; ChangePlayerEvent schedules the
            // next one.
            if (IsInvoking("ShowTarget")) { CancelInvoke("ShowTarget"); }

            Log.i("チェンジボタン表示" + throwDartsCount);
            DartsManager.instance.FinishPlayerTurn();
            CutThroatUIManager.GetInstance.ShowPlayerChangeButton();
        }
    }

    /// <summary>
    /// アワード達成を認識
    /// </summary>
    private void AchieveAwardEvent(Award.Type award, string movieName)
    {

        int lightUpAwards = 0;
        // Maps each award to the value passed to LEDController.LightUpAward. The listed ton, bull
        // and count awards return before any movie or light, and any other type keeps 0 and gets a
        // movie without a light.
        switch (award)
        {
            case (Award.Type)0: // no award
                break;
            case Award.Type.HatTrick:
                lightUpAwards = 5;
                break;
            case Award.Type.ThreeInTheBlack:
                lightUpAwards = 2;
                break;
            case Award.Type.TonEighty:
                lightUpAwards = 3;
                break;
            case Award.Type.ThreeInABed:
                lightUpAwards = 6;
                break;
            case Award.Type.WhiteHorse:
                lightUpAwards = 4;
                break;
            //あがり表示のときは表示しない
            case Award.Type.HighTon:
            case Award.Type.LowTon:
                
            case Award.Type.DBull:
            case Award.Type.SBull:
            case Award.Type.NineCount:
            case Award.Type.EightCount:
            case Award.Type.SevenCount:
            case Award.Type.SixCount:
            case  Award.Type.FiveCount:
                return;
        }

        //ショットしていなければアニメを再生しない
        if (throwDartsCount < 3 || awardMovieCount)
        {
            // Award effects wait for the third dart and play at most once per turn.
            return;
        }

        //本体の足立ちライトを点灯
        if (lightUpAwards != 0)
        {
            // Player numbers are 1-based on the LED side.
            LEDController.LightUpAward(lightUpAwards, CurrentPlayerNumber + 1, true);
        }

        awardMovieCount = true;
        MoviePlayerUtil.instance.ShowMovie(movieName);

    }

    private void ResetRoundEvent()
    {
        // With no dart thrown this turn there is nothing to undo; otherwise the target, score and
        // round managers each undo their part and the turn restarts at dart 0.
        if (throwDartsCount == 0)
        { return;  }

        awardMovieCount = false;
        CutThroatTargetManager.instance.ResetRound(CurrentPlayerNumber);
        CutThroatScoreManager.instance.ResetRound();
        CutThroatRoundManager.instance.ResetRound();

        throwDartsCount = 0;
    }

    public IEnumerator GameOver()
    {
        if (IsInvoking("ShowTarget")) { CancelInvoke("ShowTarget"); }

        //最終ターンのアニメーションが終わるまで待つ
        if (CutThroatRoundManager.instance.CountAnime)
        {
            // Gives the last mark animation time to finish before the finish animation starts.
            yield return new WaitForSeconds(4f);
        }

        StartCoroutine(UIManager.instance.PlayFinishAnimation());

        // Setting this to 0 means a player change during the 8 s wait below takes
        // ChangePlayerEvent's immediate branch and loads the result scene at once.
        UIManager.instance.StopFinishAnime = 0;
        //ゲームオーバーアニメーション
        yield return new WaitForSeconds(8f);

        UIManager.instance.GameOver();


        TeldaDor.GM.PM.LoadScene(SceneName.Result, false);
    }

    /// <summary>
    /// プレイヤーチェンジ時
    /// </summary>
    public void ChangePlayerEvent()
    {
        //ターゲットライト点灯を取り消す
        if (IsInvoking("ShowTarget")) { CancelInvoke("ShowTarget"); }

        //ゲームエンドフラグがTrueかつ　終了アニメーションの状態で処理を分ける
        if (UIManager.instance.GameEndFlag && UIManager.instance.StopFinishAnime == 2)
        {
            // After game end, StopFinishAnime picks the path: 2 becomes 1 and starts GameOver, 1
            // starts GameOver, and 0 skips straight to the result scene.
            UIManager.instance.StopFinishAnime = 1;
            StopCoroutine(UIManager.instance.FinishAnimationStop(0f));

            StartCoroutine(GameOver());

            return;
        }

        if (UIManager.instance.GameEndFlag && UIManager.instance.StopFinishAnime == 1)
        {
            StartCoroutine(GameOver());
            return;
        }

        if (UIManager.instance.GameEndFlag && UIManager.instance.StopFinishAnime == 0)
        {
            StopCoroutine(GameOver());
            UIManager.instance.GameOver();
            TeldaDor.GM.PM.LoadScene(SceneName.Result, false);
            return;
        }


        //最終ラウンドの音声を入れるタイミングを一律にするために現在の時点のTargetの点灯を飛ばす
        Invoke("ShowTarget", 3f);

        //チェンジボタンを非表示にする & Player名とイメージカラーを表示
        UIManager.instance.HidePlayerChangeButton();

        //プレイヤー変更時３本投げ終わっていなかったら	
        if (throwDartsCount < 3)
        {
            // The turn ended early, so the round record is padded with Miss before the player
            // index moves.
            Log.i(CurrentPlayerNumber + "番目の人が");
            Log.i(throwDartsCount + "本目でチェンジ");
            CutThroatRoundManager.instance.CheckTotalResultUntilNow(CurrentPlayerNumber, throwDartsCount);
        }

        //スポイラーを通知
        if (CutThroatScoreManager.instance.SkipSpoilerPlayer[CurrentPlayerNumber] == 1)
        {
            // A flag of 1 becomes 2 when that player's turn ends; any value of 1 or more makes the
            // selection below call NextPlayer.
            CutThroatScoreManager.instance.SkipSpoilerPlayer[CurrentPlayerNumber] = 2;
        }

        Log.i("ChangePlayerEvent");


        //1投目開始後に呼ぶ
        PreCache();
        //現在のプレイヤーナンバーをインクリメント
        int oldPlayerNumber = CurrentPlayerNumber;
        CurrentPlayerNumber++;

        // Wraps the index; with 3 active players, the next after player 2 is 0, and
        // oldPlayerNumber becomes 3.
        if (CurrentPlayerNumber == CutThroatUIManager.GetInstance.ActivePlayer_Num)
        {
            CurrentPlayerNumber = 0;
            oldPlayerNumber = CutThroatUIManager.GetInstance.ActivePlayer_Num;
        }
        Log.i("ActivePlayerNum" + CutThroatUIManager.GetInstance.ActivePlayer_Num);

        //1Pと最終Pがoutしている場合　次の人を2Pか最終Pに変更
        if (CutThroatScoreManager.instance.SkipSpoilerPlayer[CurrentPlayerNumber] >= 1)
        {
            // The player chosen above is flagged, so NextPlayer picks a replacement from the new
            // and previous indices, and FirstPlayerCheck then runs.
            CurrentPlayerNumber = CutThroatScoreManager.instance.NextPlayer(CurrentPlayerNumber, oldPlayerNumber);
            CutThroatScoreManager.instance.FirstPlayerCheck();
        }

        Log.i("PlayerNumber" + CurrentPlayerNumber);

        //投矢数のカウントを初期化    
        throwDartsCount = 0;

        Log.i("FirstPlayerNumber" + CutThroatScoreManager.instance.FirstPlayer);

        //現在のプレイヤーNOが一巡したらラウンドを進行する
        if (CurrentPlayerNumber == CutThroatScoreManager.instance.FirstPlayer)
        {
            // Reaching FirstPlayer completes a rotation. The round animation plays only while the
            // count is below round_num, and a count past round_num returns here before any
            // player-change effects.
            CurrentPlayerNumber = CutThroatScoreManager.instance.FirstPlayer;
            DartsManager.instance.ChangeRound();

            //最終ラウンドは効果音を再生しない
            if(CutThroatRoundManager.instance.CurrentRoundCount < GBB.round_num)
            {
                UIManager.instance.PlayRoundChangeAnimation(CutThroatRoundManager.instance.CurrentRoundCount);
            }
            
            if(CutThroatRoundManager.instance.CurrentRoundCount > GBB.round_num)
            {
                return;
            }
        }
        awardMovieCount = false;
        Log.i("プレイヤーナンバーを " + CurrentPlayerNumber +"に変更");
        RoundResultContainer.instance.ClearAllTest();

        //プレイヤー呼び出しアニメーションを再生
        int playerID = GBB.player_info[CurrentPlayerNumber].user_id;
        // GJ.GetPlayer takes a 1-based number.
        string playerName = GJ.GetPlayer(CurrentPlayerNumber + 1).PlayerEntiy.nickname;
        //最終ラウンドの場合,最終ラウンドのアニメーションを再生する
        if (CutThroatRoundManager.instance.CurrentRoundCount == GBB.round_num && CurrentPlayerNumber == 0)
        {
            // The final-round animation plays only when the last round begins with player 0; every
            // other change plays the ordinary animation.
            UIManager.instance.PlayFinalRoundAnimation(playerName, CutThroatRoundManager.instance.CurrentRoundCount);
        }
        else
        {
            UIManager.instance.PlayPlayerChangeAnimation(playerName);
        }


        PlayerScoreWindowGrid.instance.SetActivePlayer(CurrentPlayerNumber + 1);

        //ターゲットを更新
        CutThroatTargetManager.instance.ChangePlayer();
        //ラウンドの背景色を変更
        CutThroatScoreManager.instance.ChangePlayer(CurrentPlayerNumber);

        //ラウンドリザルトを現在のプレイヤーの結果に変更
        CutThroatRoundManager.instance.ChangePlayer(CurrentPlayerNumber);

        //プレイヤー交代時の本体点灯
        LEDController.ChanagePlayer(CurrentPlayerNumber + 1);
    }

    private void ShowTarget()
    {
        // Builds the LED pattern as this fixed prefix plus two characters for each closedMark
        // entry except the last: "00" when the mark is at least 1, otherwise "04".
        string targetStr = "0000000000000000000000000000";

        for (int i = 0; i < CutThroatTargetManager.instance.closedMark.Length - 1; i++)
        {
            string targetColor = "04";
            if (1 <= CutThroatTargetManager.instance.closedMark[i])
            {
                targetColor = "00";
            }

            targetStr += targetColor;
        }

        LEDController.LightUpTarget(targetStr);
    }

    /// <summary>
    /// プレイヤー交代を通知し次に生成するボードを通知
    /// </summary>
    private void PreCache()
    {
        // Passes the player-change notice to the reverse cache, so the next board can be prepared
        // ahead.
        StandardCRRonudReverseCache.instance.NotifyPreCacheEvent();
    }

    #endregion

}
