/*
 * Runs the turn flow of a darts scene built on HiddenCutThroat managers. While enabled, it listens
 * to static events for dart hits, player changes, round resets and awards. It counts the darts in
 * the current turn and passes each hit to HiddenCutThroatTargetManager. After the third dart it
 * finishes the turn and shows or hides the change button. ChangePlayerEvent moves
 * CurrentPlayerNumber past spoiled players, starts a round change when play returns to
 * FirstPlayer, and informs the target, score, round and LED controllers. ResetRoundEvent rolls the
 * turn back in those managers, and GameOver waits out the finish animations before loading the
 * result scene.
 */
using TeldaDor;
using UnityEngine;
using System.Collections;

public class HiddenCutThroatSceneManager : MonoSingleton<HiddenCutThroatSceneManager>
{
    public bool IsPlayedAward { get; private set; }
    public int ThrewDartsCount { get { return this.throwDartsCount; } }
    public int CurrentPlayerNumber { get; private set; }
    public int CurrentRoundCount { get; private set; }
    public bool FinalRound { get; set; }

    /// <summary>
    /// Darts thrown in the current turn; ResetRoundEvent and ChangePlayerEvent set it back to 0. It
    /// can pass 3, because HitDartsEvent increments it before checking the cap.
    /// </summary>
    private int throwDartsCount = 0;
    /// <summary>
    /// Set once an award movie has played this turn, so a second award in the same turn plays
    /// nothing; cleared on round reset and on player change.
    /// </summary>
    private bool awardMovieCount { get; set; }


    /// <summary>
    /// Handlers are added here and removed in OnDisable, so a disabled manager stops reacting to
    /// the static events.
    /// </summary>
    private void OnEnable()
    {
        GM.GJ.hitDartsEvent += HitDartsEvent;
        DartsManager.changePlayerEvent += ChangePlayerEvent;
        StandardCRRoundReverseManager.resetRoundEvent += ResetRoundEvent;
        StandardCRAwardManager.achieveAwardEvent += AchieveAwardEvent;
    }


    private void OnDisable()
    {
        GM.GJ.hitDartsEvent -= HitDartsEvent;
        DartsManager.changePlayerEvent -= ChangePlayerEvent;
        StandardCRRoundReverseManager.resetRoundEvent -= ResetRoundEvent;
        StandardCRAwardManager.achieveAwardEvent -= AchieveAwardEvent;
    }

    void Start()
    {
        // Highlights the starting player, index 0, whose score window slot is 1-based.
        if (GBB.player_num != 0)
        {
            Log.i("参加人数" + GBB.player_num);
            PlayerScoreWindowGrid.instance.SetActivePlayer(this.CurrentPlayerNumber+1);
        }

        
    }

    private void HitDartsEvent(string areaKey)
    {
        // A hit with this key, or any hit after the game has ended, returns before the dart is
        // counted.
        if(areaKey == "RRV@" || UIManager.instance.GameEndFlag)
        {
            return;
        }

        // Counted before the cap check, so a fourth hit raises the count to 4 and then returns
        // without scoring.
        ++this.throwDartsCount;
        //4本ダーツを当てた場合の処理

        if (throwDartsCount > 3)
        {
            return;
        }
       
        Log.i("現在の投矢数 Scene" + throwDartsCount);
        Log.i("当たったKey" + areaKey);
        Log.i("当たった場所" + GBB.ble_nm_dic[areaKey]);

        HiddenCutThroatTargetManager.instance.IsHitTarget(areaKey);

        // Hits after game end return early above, so this branch only runs when the game ended
        // while IsHitTarget handled this very dart; the change button is then hidden instead of
        // shown.
        if (throwDartsCount == 3 && UIManager.instance.GameEndFlag)
        {
             DartsManager.instance.FinishPlayerTurn();
            HiddenCutThroatUIManager.GetInstance.HidePlayerChangeButton();
        }
        else if (throwDartsCount == 3)
        {
            Log.i("チェンジボタン表示" + throwDartsCount);
            DartsManager.instance.FinishPlayerTurn();
            HiddenCutThroatUIManager.GetInstance.ShowPlayerChangeButton();
        }
       
    }

    /// <summary>
    /// Ton, bull and count awards return at once, so they never light LEDs or play a movie here.
    /// The five awards with a category set light the LED for the 1-based player. Any other award
    /// keeps category 0 and plays only its movie, e.g. HatTrick on the third dart gives
    /// LightUpAward(5, player + 1, true) and then the movie.
    /// </summary>
    private void AchieveAwardEvent(Award.Type award, string movieName)
    {
        int showLedCategory = 0;
        switch (award)
        {
            case Award.Type.HighTon: return;
            case Award.Type.LowTon: return;
            case Award.Type.DBull: return;
            case Award.Type.SBull: return;
            case Award.Type.NineCount: return;
            case Award.Type.EightCount:return;
            case Award.Type.SevenCount:return;
            case Award.Type.SixCount: return;
            case Award.Type.FiveCount:return;
            case Award.Type.HatTrick:showLedCategory = 5;break;
            case Award.Type.ThreeInTheBlack: showLedCategory = 2; break;
            case Award.Type.TonEighty:showLedCategory = 3;break;
            case Award.Type.ThreeInABed:showLedCategory = 6; break;
            case Award.Type.WhiteHorse:showLedCategory = 4;break;
        }

        // Nothing plays before all three darts are thrown, or after a movie has already played
        // this turn.
        if (this.throwDartsCount < 3 || this.awardMovieCount)
        {
            return;
        }

        if (showLedCategory != 0)
        {
            GM.LEDController.LightUpAward(showLedCategory, CurrentPlayerNumber + 1, true);

        }
        this.awardMovieCount = true;
        MoviePlayerUtil.instance.ShowMovie(movieName);
        return;

        
    }

    /// <summary>
    /// Does nothing when no dart has been thrown. The dart count is cleared last because
    /// HiddenCutThroatScoreManager.ResetRound reads ThrewDartsCount &gt; 0 to decide whether to
    /// subtract this turn's points.
    /// </summary>
    private void ResetRoundEvent()
    {
        if (throwDartsCount == 0)
        {
            return;
        }
        this.awardMovieCount = false;
        HiddenCutThroatTargetManager.instance.ResetRound(this.CurrentPlayerNumber);
        HiddenCutThroatScoreManager.instance.ResetRound();
        HiddenCutThroatRoundManager.instance.ResetRound();
        this.throwDartsCount = 0;
    }

    /// <summary>
    /// Adds 4 seconds if the round manager's count animation is running, then starts the finish
    /// animation. It sets StopFinishAnime to 0 and waits 8 seconds before ending the game and
    /// loading the result scene.
    /// </summary>
    public IEnumerator GameOver()
    {
        Log.i("8秒待機");
        if (HiddenCutThroatRoundManager.instance.CountAnime)
        {
            Log.i("4秒追加");
            yield return new WaitForSeconds(4);
        }

        StartCoroutine(UIManager.instance.PlayFinishAnimation());
        UIManager.instance.StopFinishAnime = 0;
        yield return new WaitForSeconds(8);
       
        UIManager.instance.GameOver();
        GM.PM.LoadScene(Conster.SceneName.Result, false);
    }

    public void ChangePlayerEvent()
    {
        // After game end, the change button steps through the finish states. Game_End moves to
        // Got_Final_Mark_Only and starts GameOver, Got_Final_Mark_Only starts GameOver, and
        // Foundation loads the result scene at once.
        if (UIManager.instance.GameEndFlag && UIManager.instance.StopFinishAnime == UIManager.FinishAnimeStopFlag.Game_End)
        {
            Log.i("チェンジボタンで消した ");
            UIManager.instance.StopFinishAnime = UIManager.FinishAnimeStopFlag.Got_Final_Mark_Only;
            StopCoroutine(UIManager.instance.FinishAnimationStop(0));
            StartCoroutine(this.GameOver());
            return;
        }else if (UIManager.instance.GameEndFlag && UIManager.instance.StopFinishAnime == UIManager.FinishAnimeStopFlag.Got_Final_Mark_Only)
        {
            Log.i("GameOverへ移動　Flag:" + UIManager.instance.StopFinishAnime);
            StartCoroutine(this.GameOver());
               return;
        }else if (UIManager.instance.GameEndFlag && UIManager.instance.StopFinishAnime == UIManager.FinishAnimeStopFlag.Foundation)
        {
            StopCoroutine(this.GameOver());
            UIManager.instance.GameOver();
            GM.PM.LoadScene(Conster.SceneName.Result, false);
            return;
        }

        UIManager.instance.HidePlayerChangeButton();

        // A turn ended with fewer than three darts sends its partial result to the round manager.
        if (throwDartsCount < 3)
        {
            Log.i(CurrentPlayerNumber+"番目の人が");
            Log.i(throwDartsCount +"本目でチェンジ");
            HiddenCutThroatRoundManager.instance.CheckTotalResultUntilNow(CurrentPlayerNumber, throwDartsCount);
        }

        // A thrower marked as spoiler during this turn (1) is moved to 2, the state that
        // HiddenCutThroatScoreManager.ChangePlayer also sets.
        if(HiddenCutThroatScoreManager.instance.SkipSpoilerPlayer[CurrentPlayerNumber] ==1)
        {
            HiddenCutThroatScoreManager.instance.SkipSpoilerPlayer[CurrentPlayerNumber] = 2;
        }
        //プレイヤーチェンジなのでプレイヤー一人はのこっているはず
        //チェンジした人の次の人がスポイラー判定されているか
        //ただ次の人を見るので力技
        
        Log.i("ChangePlayerEvent");
        PreCache();
        // Holds the previous seat, where NextPlayer starts its search; on wrap-around it is set to
        // ActivePlayer_Num.
        int tempPlayerNum = this.CurrentPlayerNumber;
        
        ++this.CurrentPlayerNumber;


        // Wraps the seat, e.g. with 3 active players, seat 2 becomes 3, which resets to 0 with
        // tempPlayerNum 3.
        if (this.CurrentPlayerNumber == HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num)
        {
            this.CurrentPlayerNumber = 0;
            tempPlayerNum = HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num;

        }
        Log.i("ActivePlayerNum" + HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num);
        //次のプレイヤーがSkipSpoilerPlayer == 1 (デッドプレイヤー)だった場合
        if (HiddenCutThroatScoreManager.instance.SkipSpoilerPlayer[CurrentPlayerNumber] >= 1)
        {
            // Moves to the next seat whose state is 0, then recomputes FirstPlayer as the lowest
            // such seat.
            this.CurrentPlayerNumber = HiddenCutThroatScoreManager.instance.NextPlayer(CurrentPlayerNumber, tempPlayerNum);
            HiddenCutThroatScoreManager.instance.FirstPlayerCheck();
        }

        

        Log.i("PlayerNumber" + this.CurrentPlayerNumber);
        this.throwDartsCount = 0;
        
        Log.i("FirstPlayerNumber"+HiddenCutThroatScoreManager.instance.FirstPlayer);
        // Reaching FirstPlayer again means a round has completed.
        if (this.CurrentPlayerNumber == HiddenCutThroatScoreManager.instance.FirstPlayer)
        {
            CurrentPlayerNumber = HiddenCutThroatScoreManager.instance.FirstPlayer;
            DartsManager.instance.ChangeRound();
           
            // Below the round limit, the round change animation plays. Above it, the method
            // returns before the player change animation and the manager updates.
            if (HiddenCutThroatRoundManager.instance.CurrentRoundCount < GBB.round_num)
            {
                
                    UIManager.instance.PlayRoundChangeAnimation(HiddenCutThroatRoundManager.instance.CurrentRoundCount);
                
                
            }

            if (HiddenCutThroatRoundManager.instance.CurrentRoundCount > GBB.round_num)
            {
                return;
            }

           
        }

        awardMovieCount = false;
        Log.i("プレイヤーナンバーを " + this.CurrentPlayerNumber + "に変更");

        RoundResultContainer.instance.ClearAllTest();
        // GetPlayer takes a 1-based player number.
        string playerName = GM.GJ.GetPlayer(this.CurrentPlayerNumber + 1).PlayerEntiy.nickname;
       

        // The final round's first turn by seat 0 gets the final-round animation instead of the
        // player change one.
        if(HiddenCutThroatRoundManager.instance.CurrentRoundCount == GBB.round_num && this.CurrentPlayerNumber == 0)
        {
            UIManager.instance.PlayFinalRoundAnimation(playerName, HiddenCutThroatRoundManager.instance.CurrentRoundCount);
        }
        else
        {
            UIManager.instance.PlayPlayerChangeAnimation(playerName);
        }

        PlayerScoreWindowGrid.instance.SetActivePlayer(this.CurrentPlayerNumber+1);
      
        // The managers are told about the new thrower only after the UI has switched, and the LED
        // controller also takes a 1-based number.
        HiddenCutThroatTargetManager.instance.ChangePlayer();
        HiddenCutThroatScoreManager.instance.ChangePlayer(this.CurrentPlayerNumber);
        HiddenCutThroatRoundManager.instance.ChangePlayer(this.CurrentPlayerNumber);
        TeldaDor.GM.LEDController.ChanagePlayer(this.CurrentPlayerNumber+1);
    }

    private void PreCache()
    {
        StandardCRRonudReverseCache.instance.NotifyPreCacheEvent();
    }
}
