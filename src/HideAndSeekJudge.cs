/*
 * Runs one game of the hide-and-seek mode. Each dart from HitDarts takes either the bull path,
 * which adds a penalty target, or the numbered path, which opens or breaks the window whose target
 * number matches. Turn-end checks apply the half, minus 100 or bonus scoring, and ChangePlayer
 * builds a fresh target layout for the next player. Before a turn's first throw, PreCache hands
 * the game info, scores and targets to the round reverse manager, and RoundReverse restores them
 * from there. Init must run first, because every other method uses the managers it fetches.
 */
using System;
using TeldaDor;
using UnityEngine;

public class HideAndSeekJudge : MonoBehaviour
{
    private HideAndSeekTargetManager mTargetManager;
    private HideAndSeekScoreManager mScoreManager;
    private HideAndSeekRoundReverseManager mRoundReverseManager;
    private HideAndSeekUIManager mUIManager;
    private HideAndSeekAnimationManager mAnimationManager;
    private HideAndSeekGameInfo mGameInfo;

    /// <summary>
    /// Raised with the score array once the finish animation completes. With no subscriber the game
    /// is still marked finished, but no finish animation plays.
    /// </summary>
    public static event Action<HideAndSeekScore[]> finishedGameEvent;
    
	public void Init() {
		this.mTargetManager = GetComponentInChildren<HideAndSeekTargetManager>();
		this.mScoreManager = GetComponentInChildren<HideAndSeekScoreManager>();
		this.mRoundReverseManager =
			GetComponentInChildren<HideAndSeekRoundReverseManager>();
		this.mUIManager =
			GetComponentInChildren<HideAndSeekUIManager>();
		this.mAnimationManager =
			GetComponentInChildren<HideAndSeekAnimationManager>();
		this.mGameInfo =
			new HideAndSeekGameInfo();
		// Targets are created before the UI init because the UI builds its windows from this
		// target array.
		this.mTargetManager.CreateTargetArray(this.mGameInfo.PenaltyCount);
		this.mScoreManager.Init();
		this.mRoundReverseManager.Init();
		this.mUIManager.Init(this.mTargetManager.GetTargetArray());
		this.mAnimationManager.Init();

		// Takes the first snapshot, so a reverse before any throw restores the starting state.
		this.PreCache();
	}

	public void HitDarts(string areaKey) {
		if (this.mGameInfo.IsFinishedGame) return;
		if (this.mGameInfo.IsFinishedPlayerTurn()) return;
		// Checked before ThrewDartsCount++, so the snapshot holds the state from before this
		// turn's first dart.
		if (this.mGameInfo.IsFirstThrow()) this.PreCache();

		this.mGameInfo.ThrewDartsCount++;
		var type =
			DartsUtil.ToAreaType(areaKey);
		if (type == AreaType.SingleBull || type == AreaType.DoubleBull) {
            GM.LEDController.HideAndSeekMissHit();
			this.HitBullAreaHandler();
        } else {
			this.HitWithoutBullAreaHandler(areaKey,type);
		}

		// Runs after this dart is scored, so the turn-end checks see its counts.
		if (this.mGameInfo.IsFinishedPlayerTurn()) {
			this.mUIManager.ShowPlayerChangeButton();
			this.FinishPlayerTurnHandler();
		}

		this.mUIManager.SetRoundResultContainer(areaKey,
        this.mGameInfo.ThrewDartsCount);
		var score =
			this.mScoreManager.GetPlayerScore(this.mGameInfo.CurrentPlayerNumber);
		this.mUIManager.Invalidate(
			this.mGameInfo,
			this.mTargetManager.GetTargetArray(),
			score
		);
		if (this.mGameInfo.IsFinishedGameByHitDarts()) {
			this.mUIManager.HidePlayerChangeButton();
			this.FinishGameHandler();
		}
	}

	private void FinishPlayerTurnHandler() {
		// A bull hit or a broken window in this turn skips all turn-end scoring.
		if (this.mGameInfo.BullHitCount > 0) return;
		if (this.mGameInfo.BreakWindowCount > 0) return;
		var score = this.mScoreManager.GetPlayerScore(this.mGameInfo.CurrentPlayerNumber);
		var hitTargetCount = score.HitTargetCount;
		var totalScore = score.TotalScore;
        //hald処理
		if (hitTargetCount == 0 && totalScore > 0) {
			// No target hit this turn but a positive total: half the total is taken off, rounded
			// down by integer division, so 155 loses 77. The -100 and bonus checks are then
			// skipped.
			var minusScore = totalScore / 2;
			this.AddScoreToCurrentPlayer(-minusScore);
			this.mScoreManager.AddHalf(this.mGameInfo.CurrentPlayerNumber,
				this.mGameInfo.CurrentRoundCount);
			this.mAnimationManager.PlayHalfAnimation();
            GM.Sound.PlaySE(SE.Channel.HideAndSeek_Half, true);
            GM.LEDController.Half();
			return;
		}
        //マイナス100処理
        if (score.FindAnimalCount == 0) {
            // Reached when a target was hit or the total is not positive, and no new animal was
            // found this turn. The counts are per turn because ScoreManager.ChangePlayer clears
            // them.
            this.AddScoreToCurrentPlayer(-100);
            this.mAnimationManager.PlayMinus100Animation();
            GM.Sound.PlaySE(SE.Channel.HideAndSeek_Munus_100, true);
            GM.LEDController.HideAndSeekMiss();
        }
        //特殊ボーナス処理
		if (score.FindAnimalCount == 3) {
			this.AddScoreToCurrentPlayer(200);
			this.mAnimationManager.PlaySpecialBonusAnimation();
			GM.LEDController.OneLineRainbowLoop();
		}
	}

	private void HitBullAreaHandler() {

		// Once the penalty cap is reached, a bull only shows a crack and adds no penalty target.
		if (this.mGameInfo.IsReachedMaxPenaltyCount()) {
			this.ShowCrock();
			return;
		}

		this.mGameInfo.BullHitCount++;
        GM.Sound.PlaySE(SE.Channel.HideAndSeek_Bull, true);
		this.mAnimationManager.PlayBullHitAnimation();

		// The raised PenaltyCount goes to CreateTargetArray at every player change, so the added
		// penalty targets carry into later turns.
		this.mGameInfo.PenaltyCount++;
		this.mTargetManager.AddPenaltyTarget();
	}
    
	private void HitWithoutBullAreaHandler(string areaKey, AreaType areaType) {
        // Out and miss areas give -1, which matches none of the target numbers 1 to 20, so they
        // end in ShowCrock just like an unused number.
        var targetNumber = DartsUtil.ToNumber(areaKey);
		var hitTarget =
			this.mTargetManager.FindTargetByTargetNumber(targetNumber);

		if (hitTarget == null) {
            GM.LEDController.HideAndSeekMissHit();
			this.ShowCrock();
			return;
		}

		// Counted before the penalty check, so a penalty hit also keeps the turn from being
		// halved.
		this.mScoreManager.IncrementHitTargetCount(this.mGameInfo.CurrentPlayerNumber);

		if (hitTarget.IsPenalty) {
			this.HitPenaltyTargetHandler(hitTarget);
            GM.LEDController.HideAndSeekFindAngryAnimal();
        } else {
			this.HitTargetHandler(hitTarget, areaType);
		}
	}

	private void ShowCrock() {
		this.mUIManager.ShowInActiveCrock();
		this.mAnimationManager.PlayShakeAnimation();
        GM.Sound.PlaySE(SE.Channel.HideAndSeek_Cracks, true);
	}
    
	private void HitPenaltyTargetHandler(HideAndSeekTarget hitTarget) {
	    this.mScoreManager.IncrementPenaltyCount(this.mGameInfo.CurrentPlayerNumber);
		var score = hitTarget.Score;
		// Called before IsOpened is set, so the window is drawn from its state before this hit.
		this.mUIManager.BreakWindow(hitTarget, score);
		// An already open penalty window costs a flat 100. An unopened one costs its own score and
		// counts as a broken window, which skips turn-end scoring.
		if (hitTarget.IsOpened) {
            //マイナス100処理
            this.AddScoreToCurrentPlayer(-100);
            this.mAnimationManager.PlayMinus100Animation();
            GM.Sound.PlaySE(SE.Channel.HideAndSeek_Munus_100, true);
        } else {
            // ブレイク処理
            this.AddScoreToCurrentPlayer(-score);
			this.mGameInfo.BreakWindowCount++;
            GM.Sound.PlaySE(SE.Channel.HideAndSeek_BreakWindow, true);
		}
        GM.Sound.PlaySE(SE.Channel.HideAndSeek_Penalty, true);
		hitTarget.IsOpened = true;
	}

	private void HitTargetHandler(HideAndSeekTarget hitTarget, AreaType areaType) {
		this.mUIManager.OpenWindow(hitTarget.Index, hitTarget.Score);

		GM.Sound.PlaySE(SE.Channel.HideAndSeek_OpenWindow, true);
        
		// AnimalId 0 is an empty window; returning here leaves IsOpened unchanged.
		if (hitTarget.AnimalId == 0) {
			GM.Sound.PlaySE(SE.Channel.HideAndSeek_NotFound, true);
			GM.LEDController.HideAndSeekNotFindAnimal();
            return;
        }
        
        GM.LEDController.HideAndSeekFindAnimal();
        
        // Only scores above 50, that is 70 and up, get the high sound.
        if (hitTarget.Score > 50) {
			GM.Sound.PlaySE(SE.Channel.HideAndSeek_ExistAnimalHigh, true);
		} else {
			GM.Sound.PlaySE(SE.Channel.HideAndSeek_ExistAnimalLow, true);
		}

		//ボーナス処理
		if (hitTarget.IsOpened) {
			// A bonus needs the window to be open already: single adds 20, double 100, triple 150,
			// and any other type adds nothing.
			switch (areaType) {
				case AreaType.Single:
					this.AddScoreToCurrentPlayer(20);
					this.mAnimationManager.PlaySingleBonusAnimation();
					GM.Sound.PlaySE(SE.Channel.HideAndSeek_SingleBonus, true);
					break;
				case AreaType.Double:
					this.AddScoreToCurrentPlayer(100);
					this.mAnimationManager.PlayDoubleBonusAnimation();
					GM.Sound.PlaySE(SE.Channel.HideAndSeek_DoubleBonus, true);
					break;
				case AreaType.Triple:
					this.AddScoreToCurrentPlayer(150);
					this.mAnimationManager.PlayTripleBonusAnimation();
					GM.Sound.PlaySE(SE.Channel.HideAndSeek_TripleBonus, true);
					break;
			}
		} else {
			//animal発見時処理
			this.mScoreManager.IncrementFindAnimalCount(this.mGameInfo.CurrentPlayerNumber);
			this.mAnimationManager.PlayFoundAnimation();
			this.AddScoreToCurrentPlayer(hitTarget.Score);
		}

		hitTarget.IsOpened = true;
	}

	public void ChangePlayer() {
		if (this.mGameInfo.IsFinishedGame) return;
		// With no throws this turn, no snapshot was taken yet, so one is taken now.
		if (this.mGameInfo.ThrewDartsCount == 0) this.PreCache();
		//additional Process
		if (this.mGameInfo.ThrewDartsCount != 3) {
			// For any dart count other than 3 the turn-end checks run here, so a turn ended early
			// by the button is still judged.
			this.FinishPlayerTurnHandler();
			this.mUIManager.Invalidate(
				this.mGameInfo,
				this.mTargetManager.GetTargetArray(),
				this.mScoreManager.GetPlayerScore(this.mGameInfo.CurrentPlayerNumber)
			);
		}
		if (this.mGameInfo.IsFinishedGameByPlayerChange()) {
			this.FinishGameHandler();
			return;
		}
		// Per-turn counters reset, and a fresh layout is built with the current penalty count.
		this.mGameInfo.ThrewDartsCount = 0;
		this.mGameInfo.BullHitCount = 0;
		this.mGameInfo.BreakWindowCount = 0;
		this.mTargetManager.CreateTargetArray(this.mGameInfo.PenaltyCount);
		// After the last player the number wraps to 1 and the round count rises.
		if (this.mGameInfo.IsFinalPlayerOfRound()) {
			this.mGameInfo.CurrentPlayerNumber = 1;
			this.mGameInfo.CurrentRoundCount++;
			this.mAnimationManager.PlayRoundChangeAnimation(this.mGameInfo);
		} else {
			this.mGameInfo.CurrentPlayerNumber++;
		}
        GM.LEDController.ChanagePlayer(this.mGameInfo.CurrentPlayerNumber);
        // Clears the per-turn hit and find counts of the incoming player.
        this.mScoreManager.ChangePlayer(this.mGameInfo.CurrentPlayerNumber);
		this.mUIManager.Invalidate(
			this.mGameInfo,
			this.mTargetManager.GetTargetArray(),
			this.mScoreManager.GetPlayerScore(this.mGameInfo.CurrentPlayerNumber)
		);
		this.mAnimationManager.PlayPlayerChangeAnimation(this.mGameInfo.CurrentPlayerNumber);
	}

	public void RoundReverse() {
		// Game info is restored first, so the player and round used below come from the snapshot.
		this.mGameInfo =
			this.mRoundReverseManager.GameInfo.Clone();
		this.mGameInfo.ThrewDartsCount = 0;
		this.mGameInfo.BullHitCount = 0;
		this.mGameInfo.BreakWindowCount = 0;
		this.mScoreManager.RoundReverse(
			this.mRoundReverseManager.ScoreArray
		);
		this.mScoreManager.ChangePlayer(this.mGameInfo.CurrentPlayerNumber);
		this.mTargetManager.RoundReverse(
			this.mRoundReverseManager.TargetArray
		);
		var score =
			this.mScoreManager.GetPlayerScore(this.mGameInfo.CurrentPlayerNumber);
		// On top of the restored scores, the current player's score and half flag for this round
		// are cleared.
		score.ClearScore(this.mGameInfo.CurrentRoundCount);
		score.ClearHalf(this.mGameInfo.CurrentRoundCount);
		this.mUIManager.Invalidate(
			this.mGameInfo,
			this.mTargetManager.GetTargetArray(),
			score
		);
	}

	/// <summary>
	/// Every score change goes to the current player's entry for the current round.
	/// </summary>
	private void AddScoreToCurrentPlayer(int score) {
		this.mScoreManager.AddScore(this.mGameInfo.CurrentPlayerNumber, this.mGameInfo.CurrentRoundCount, score);
	}

	private void PreCache() {
		this.mRoundReverseManager.PreCacheGameInfo(this.mGameInfo);
		this.mRoundReverseManager.PreCacheScoreArray(
			this.mScoreManager.GetScoreArray()
		);
		this.mRoundReverseManager.PreCacheTargetArray(
			this.mTargetManager.GetTargetArray()
		);
	}

	private void FinishGameHandler() {
		this.mGameInfo.IsFinishedGame = true;
		// The finished flag is set first, so later hits and player changes are ignored even with
		// no subscriber.
		if (finishedGameEvent == null) return;
		
		// Reporting waits for the finish animation, because this handler only runs when that
		// animation completes.
		this.mAnimationManager.completeFinishAnimationEvent +=
			() => finishedGameEvent(this.mScoreManager.GetScoreArray());
		this.mAnimationManager.PlayGameFinishAnimation();
        GM.Sound.PlaySE(SE.Channel.GameEnd, true);
        GM.LEDController.GameEnd();
    }
}
