/*
 * Runs the turn flow of the two-player game. It counts darts per turn, passes each hit to
 * TwoLineJudge, and advances player and round on a player change. It ends the game with result
 * posting and a fade to the result scene. Before the first dart of a turn it triggers the
 * round-reverse snapshot, and on a reverse it takes the cached round and player back. The current
 * player number also fixes the colour, Red for 0 and Orange for 1, that the judge and score
 * manager compare against.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TwoLineSceneManager : MonoSingleton<TwoLineSceneManager>
{
    public TwoLineJudge twoLineJudge;
    /// <summary>
    /// Darts thrown in the current turn, 0 to 3. It is reset on a player change and on a round
    /// reverse.
    /// </summary>
    private int mThrewDartsCount;

    private void OnEnable()
    {
        TeldaDor.GM.GJ.hitDartsEvent += HitDartsEvent;
        AwardManager.achieveAwardEvent += AchieveAwardEvent;
        DartsManager.changePlayerEvent += ChangePlayerEvent;
        TwoLineRoundReverseManager.roundReverseEvent += RoundReverseEvent;
    }

    private void OnDisable()
    {
        TeldaDor.GM.GJ.hitDartsEvent -= HitDartsEvent;
        AwardManager.achieveAwardEvent -= AchieveAwardEvent;
        DartsManager.changePlayerEvent -= ChangePlayerEvent;
        TwoLineRoundReverseManager.roundReverseEvent -= RoundReverseEvent;
    }
    
	private void Start()
	{
		MonoSingleton<UIManager>.instance.GameStart();
		TeldaDor.GM.Sound.PlaySE(SE.Channel.GAME_START, true);
		CurrentRoundCount = 1;


		MonoSingleton<PlayerScoreWindowGrid>.instance.SetActivePlayer(CurrentPlayerNumber + 1);
        TeldaDor.GM.LEDController.GameStart();

	}

    private void HitDartsEvent(string areaKey)
    {
        // Hits after the third dart of a turn are ignored.
        if (mThrewDartsCount >= 3)
        {
            return;
        }
        mThrewDartsCount++;
        // The snapshot is taken before the first hit is judged, so a reverse restores the board
        // and scores as they were at the start of the turn.
        if (mThrewDartsCount == 1)
        {
            PreCache();
        }
        twoLineJudge.Judge(areaKey);
        MonoSingleton<RoundResultContainer>.instance.SetResultScore(mThrewDartsCount, areaKey);

        // LED hit colours are chosen by player colour: Orange uses one pair and every other colour
        // uses the other.
        if (CurrentPlayerColor == TwoLineColor.Orange)
        {
            TeldaDor.GM.LEDController.TargetHit(areaKey, "00007D", "00CC7D", TeldaDor.GM.GJ.CurrentPlayerIndex);
        }
        else
        {
            TeldaDor.GM.LEDController.TargetHit(areaKey, "7D0000", "7D3200", TeldaDor.GM.GJ.CurrentPlayerIndex);
        }

        // After a game-ending hit the turn is not finished, so no player-change button appears.
        if (IsGameOver)
        {
            return;
        }
        if (mThrewDartsCount >= 3)
        {
            MonoSingleton<DartsManager>.instance.FinishPlayerTurn();
            MonoSingleton<UIManager>.instance.ShowPlayerChangeButton();
        }
    }

    private void AchieveAwardEvent(Award.Type award, string movieName)
    {
        switch (award)
        {
            // These award types are suppressed; any other type shows its movie.
            case Award.Type.HatTrick:
            case Award.Type.HighTon:
            case Award.Type.LowTon:
            case Award.Type.DBull:
            case Award.Type.SBull:
            case Award.Type.ThreeInTheBlack:
                return;
            default:
                MonoSingleton<MoviePlayerUtil>.instance.ShowMovie(movieName);
                return;
        }
    }

    private void ChangePlayerEvent()
    {
        // A turn with no darts never reached the pre-cache in HitDartsEvent, so the snapshot is
        // taken here instead.
        if (mThrewDartsCount == 0)
        {
            PreCache();
        }

        CurrentPlayerNumber++;
        // After the last of GBB.player_num players it wraps to player 0 and starts the next round;
        // e.g. with 2 players, 1 goes to 0 and the round goes up by one.
        if (CurrentPlayerNumber >= GBB.player_num)
        {
            CurrentPlayerNumber = 0;
            CurrentRoundCount++;

            MonoSingleton<RoundChangeAnimation>.instance.Play(CurrentRoundCount, false);
        }
        mThrewDartsCount = 0;

        MonoSingleton<RoundResultContainer>.instance.ClearAllTest();
        // GetPlayer takes 1-based numbers, hence the + 1.
        PlayerEntity playerEntity = TeldaDor.GM.GJ.GetPlayer(CurrentPlayerNumber + 1).PlayerEntiy;
        string playerName = playerEntity.nickname;
        MonoSingleton<PlayerChangeCutInAnimation>.instance.Play(playerName, false);

        MonoSingleton<PlayerScoreWindowGrid>.instance.SetActivePlayer(CurrentPlayerNumber + 1);
        // Order matters. Counts are zeroed and flashing blocks settled, then bingo and reach are
        // recomputed for the new player's colour, since CurrentPlayerNumber has already been
        // advanced.
        MonoSingleton<TwoLineScoreManager>.instance.ResetBingoCount();

        twoLineJudge.ResetLightingBlock();
        twoLineJudge.CheckBingAllLines();
        twoLineJudge.CheckReachAllLines();

        TeldaDor.GM.LEDController.ChanagePlayer(CurrentPlayerNumber + 1);

    }

    private void RoundReverseEvent()
    {
        mThrewDartsCount = 0;

        // PreCache stored these values; the board and scores are restored by the judge's and the
        // score manager's own handlers of the same event.
        CurrentRoundCount = MonoSingleton<TwoLineRoundReverseManager>.instance.RoundCount;
        CurrentPlayerNumber = MonoSingleton<TwoLineRoundReverseManager>.instance.PlayerNumber;

        MonoSingleton<PlayerScoreWindowGrid>.instance.SetActivePlayer(CurrentPlayerNumber + 1);
    }

    public int CurrentPlayerNumber
    {
        get;
        private set;
    }

    public int CurrentRoundCount
    {
        get;
        private set;
    }

    public bool IsGameOver
    {
        get;
        private set;
    }

    /// <summary>
    /// Player numbers other than 0 and 1 give None.
    /// </summary>
    public TwoLineColor CurrentPlayerColor
    {
        get
        {
            int currentPlayerNumber = CurrentPlayerNumber;
            switch (currentPlayerNumber)
            {
                case 0:
                    return TwoLineColor.Red;
                case 1:
                    return TwoLineColor.Orange;
            }
            return TwoLineColor.None;
        }
    }

    /// <summary>
    /// The judge calls this with a 3-second delay and the score manager with 4 seconds. Setting
    /// IsGameOver stops further bingo counting and turn changes.
    /// </summary>
    public void GameOver(float delayTime)
    {
        Log.i("ゲームオーバー");
        IsGameOver = true;

        TeldaDor.GM.LEDController.GameEnd();
        PostTwoLineResult(MonoSingleton<ResultManager>.instance.TwoLineScoreArray);
        StartCoroutine(FadeOutCoroutine(delayTime));
    }
    public void PostTwoLineResult(TwoLineScore[] twoLineScoreArray)
    {
        Log.i("length" + twoLineScoreArray.Length);
        // Entry i belongs to player i + 1; players whose dranetecId is empty are skipped.
        for (int i = 0; i < twoLineScoreArray.Length; i++)
        {
            string dranetecId = TeldaDor.GM.GJ.GetPlayer(i + 1).PlayerEntiy.dranetecId;
            if (dranetecId == string.Empty)
            {
                continue;
            }
            TeldaDor.GM.NM.GameNet.PrepareResult(0, dranetecId, 502, GBB.player_num, "401", string.Empty, string.Empty, string.Empty, "0", "0", "0", string.Empty);
            Log.i("userid" + dranetecId);
        }
    }

    private IEnumerator FadeOutCoroutine(float delayTime)
    {
        // Waits the delay, then starts a 2-second fade-out and hands Transition to the fade-out
        // container.
        yield return new WaitForSeconds(delayTime);
        MonoSingleton<FadeOutContainer>.instance.StartFadeOut(Transition, 2f);
    }

    private void Transition()
    {
        MonoSingleton<UIManager>.instance.GameOver();

        TeldaDor.GM.PM.LoadScene(Conster.SceneName.Result, false);
    }

    private void PreCache()
    {
        // The event is raised first so the judge and score manager store their board and score
        // copies; round and player are stored after.
        MonoSingleton<TwoLineRoundReverseManager>.instance.NotifyPreCacheEvent();
        MonoSingleton<TwoLineRoundReverseManager>.instance.PreCacheRoundCount(CurrentRoundCount);
        MonoSingleton<TwoLineRoundReverseManager>.instance.PreCachePlayerNumber(CurrentPlayerNumber);
    }
}
