/*
 * Routes dart hits, turn changes, round reverses and awards for the game, and keeps the dart count
 * and the current player. HitDartsEvent counts up to three darts per turn, hands each hit to the
 * target manager and finishes the turn on the third. ChangePlayerEvent pads a short turn, advances
 * the player and round, and switches the target, score and round managers in that order;
 * ResetRoundEvent rolls the same three managers back. Once the game has ended, ChangePlayerEvent
 * instead steps through the finish sequence according to UIManager.StopFinishAnime.
 */
using System.Collections;
using System.Collections.Generic;

public class HiddenCRSceneManager : MonoSingleton<HiddenCRSceneManager>
{
    /// <summary>
    /// Darts thrown in the current turn; it can rise above 3, but hits past the third are ignored.
    /// </summary>
    private int throwDartsCount;

    public int ThrewDartsCount
    {
        get { return throwDartsCount; }
    }

	public int CurrentPlayerNumber { get; private set; }

    public int CurrentRoundCount { get; private set; }

    public bool FinalRound { get; set; }
    public bool IsPlayedAward { get; private set; }
    /// <summary>
    /// Set after the first award movie of a turn so that later awards in that turn play no movie;
    /// it is cleared on reverse and on player change.
    /// </summary>
    bool awardMovieCount { get; set; }
    #region MonoBehaviour methods

    private void OnEnable()
	{
		TeldaDor.GM.GJ.hitDartsEvent += this.HitDartsEvent;
		DartsManager.changePlayerEvent += this.ChangePlayerEvent;
        StandardCRRoundReverseManager.resetRoundEvent += this.ResetRoundEvent;
        StandardCRAwardManager.achieveAwardEvent += this.AchieveAwardEvent;
	}

	private void OnDisable()
	{
		TeldaDor.GM.GJ.hitDartsEvent -= this.HitDartsEvent;
		DartsManager.changePlayerEvent -= this.ChangePlayerEvent;
        StandardCRRoundReverseManager.resetRoundEvent -= this.ResetRoundEvent;
        StandardCRAwardManager.achieveAwardEvent -= this.AchieveAwardEvent;
    }

    private void Start()
    {
        // Highlights the first player's window; skipped when no players are configured.
        if(GBB.player_num != 0)
        {
            PlayerScoreWindowGrid.instance.SetActivePlayer(this.CurrentPlayerNumber + 1);
        }
    }

    #endregion

    private void HitDartsEvent(string areaKey)
    {
        // Hits with this key, and any hit after game end, are not counted.
        if (areaKey == "RRV@" || UIManager.instance.GameEndFlag)
        {
            return;
        }
        throwDartsCount++;
        // A fourth or later hit still raises the count but is otherwise ignored.
        if (throwDartsCount > 3)
        {
            return;
        }
        HiddenCRTargetManager.instance.IsHitTarget(areaKey);
        // GameEndFlag is read again after IsHitTarget, so a third dart that ends the game hides
        // the change button instead of showing it.
        if (throwDartsCount == 3 && UIManager.instance.GameEndFlag)
        {
            DartsManager.instance.FinishPlayerTurn();
            HiddenCRUIManager.GetInstance.HidePlayerChangeButton();
        }
        else if (throwDartsCount == 3)
        {
            DartsManager.instance.FinishPlayerTurn();
            HiddenCRUIManager.GetInstance.ShowPlayerChangeButton();
        }
    }

    private void AchieveAwardEvent(Award.Type award, string movieName)
    {
        // LED number sent for the award; count, ton and bull awards return below with no LED and
        // no movie, and types not listed keep 0 and show a movie without lighting the LED.
        int LedData = 0;
        switch (award)
        {
            case Award.Type.HatTrick:
                LedData = 5;
                break;
            case Award.Type.ThreeInTheBlack:
                LedData = 2;
                break;
            case Award.Type.TonEighty:
                LedData = 3;
                break;
            case Award.Type.ThreeInABed:
                LedData = 6;
                break;
            case Award.Type.WhiteHorse:
                LedData = 4;
                break;
            case Award.Type.HighTon:
            case Award.Type.LowTon:
            case Award.Type.DBull:
            case Award.Type.SBull:
            case Award.Type.NineCount:
            case Award.Type.EightCount:
            case Award.Type.SevenCount:
            case Award.Type.SixCount:
            case Award.Type.FiveCount:
                return;
        }

        // A movie plays only once three darts are thrown, and only for the first qualifying award
        // in the turn.
        if(throwDartsCount < 3 || awardMovieCount)
        {
            return;
        }

        awardMovieCount = true;

        if(LedData != 0)
        {
            TeldaDor.GM.LEDController.LightUpAward(LedData, CurrentPlayerNumber + 1, true);
        }
        MoviePlayerUtil.instance.ShowMovie(movieName);
    }

    private void ResetRoundEvent()
	{
        // Nothing to undo when no dart has been thrown.
        if (throwDartsCount == 0)
        {
            return;
        }
        awardMovieCount = false;

        HiddenCRTargetManager.instance.ResetRound(CurrentPlayerNumber);
        HiddenCRScoreManager.instance.ResetRound();
        HiddenCRRoundManager.instance.ResetRound();
        // Zeroed only after the managers reset, because HiddenCRScoreManager.ResetRound reads
        // ThrewDartsCount to decide whether to remove a count award.
        this.throwDartsCount = 0;
    }

    public IEnumerator GameOver()
    {
        Log.i("8秒待機");
        // While the count animation runs, four seconds are added, so the result scene loads after
        // 12 seconds instead of 8.
        if (HiddenCRRoundManager.instance.CountAnime)
        {
            Log.i("4秒追加");
            yield return new UnityEngine.WaitForSeconds(4);
        }
        StartCoroutine(UIManager.instance.PlayFinishAnimation());
        UIManager.instance.StopFinishAnime = 0;
        yield return new UnityEngine.WaitForSeconds(8);
        UIManager.instance.GameOver();
        TeldaDor.GM.PM.LoadScene(Conster.SceneName.Result, false);

    }

    public void ChangePlayerEvent()
    {
        // After game end the change button drives the finish sequence: state 2 becomes 1 and
        // starts GameOver, state 1 starts GameOver, and state 0 goes straight to the result scene.
        if (UIManager.instance.GameEndFlag && UIManager.instance.StopFinishAnime == 2)
        {
            Log.i("チェンジボタンで消した ");
            UIManager.instance.StopFinishAnime = 1;
            this.StopCoroutine(UIManager.instance.FinishAnimationStop(0.0f));
            this.StartCoroutine(GameOver());
            return;
        }
        if (UIManager.instance.GameEndFlag && UIManager.instance.StopFinishAnime == 1)
        {
            Log.i("GameOverへ移動\u3000Flag:" + UIManager.instance.StopFinishAnime);
            this.StartCoroutine(GameOver());
            return;
        }
        if (UIManager.instance.GameEndFlag && UIManager.instance.StopFinishAnime == 0)
        {
            StopCoroutine(GameOver());
            UIManager.instance.GameOver();
            TeldaDor.GM.PM.LoadScene(Conster.SceneName.Result, false);
            return;
        }
        UIManager.instance.HidePlayerChangeButton();

        // A turn ended with fewer than three darts is padded in the round history before the
        // player changes.
        if (this.throwDartsCount < 3)
        {
            Log.i(this.CurrentPlayerNumber + "番目の人が");
            Log.i(this.throwDartsCount + "本目でチェンジ");
            HiddenCRRoundManager.instance.CheckTotalResultUntilNow(this.CurrentPlayerNumber, this.throwDartsCount);
        }

        Log.i("ChangePlayerEvent");
        // Runs while CurrentPlayerNumber still names the outgoing player.
        PreCache();
        this.CurrentPlayerNumber++;
        this.throwDartsCount = 0;
        // Wrapping past the last player starts the next round; if the round count then exceeds
        // GBB.round_num, the game is over and no switch is made.
        if (this.CurrentPlayerNumber >= GBB.player_num)
        {
            this.CurrentPlayerNumber = 0;
            DartsManager.instance.ChangeRound();
            if (HiddenCRRoundManager.instance.CurrentRoundCount < GBB.round_num)
            {
                UIManager.instance.PlayRoundChangeAnimation(HiddenCRRoundManager.instance.CurrentRoundCount);
            }

            if (HiddenCRRoundManager.instance.CurrentRoundCount > GBB.round_num)
            {
                return;
            }
        }
        awardMovieCount = false;
        Log.i("プレイヤーナンバーを " + this.CurrentPlayerNumber + "に変更");
        RoundResultContainer.instance.ClearAllTest();
        var playerName = TeldaDor.GM.GJ.GetPlayer(CurrentPlayerNumber + 1).PlayerEntiy.nickname;
        // The first player of the final round gets the final-round animation instead of the usual
        // player-change one.
        if(HiddenCRRoundManager.instance.CurrentRoundCount == GBB.round_num && CurrentPlayerNumber == 0)
        {
            UIManager.instance.PlayFinalRoundAnimation(playerName, HiddenCRRoundManager.instance.CurrentRoundCount);
        }
        else
        {
            UIManager.instance.PlayPlayerChangeAnimation(playerName);
        }
        PlayerScoreWindowGrid.instance.SetActivePlayer(CurrentPlayerNumber + 1);

        // The managers are switched only after CurrentPlayerNumber has advanced and the dart count
        // is zero.
        HiddenCRTargetManager.instance.ChangePlayer();
        HiddenCRScoreManager.instance.ChangePlayer(this.CurrentPlayerNumber);
        HiddenCRRoundManager.instance.ChangePlayer(this.CurrentPlayerNumber);
        TeldaDor.GM.LEDController.ChanagePlayer(CurrentPlayerNumber+1);
    }

    private void PreCache()
    {
        StandardCRRonudReverseCache.instance.NotifyPreCacheEvent();
    }
}
