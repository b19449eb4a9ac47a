/*
 * Drives the game screen for this darts mode by overriding the base GUI's event hooks (game start,
 * board hit, turn finish, player and round change, round reverse, game over and restart). Each
 * hook redraws the score board, darts board and player board from data read through
 * PairatesGameController. It also runs the aiming marker, bonus, miss, destroy and finish effects,
 * using timed Invoke calls and coroutines. The aiming marker plays a random animation, is hidden
 * by a hit, and is scheduled to come back. Game over schedules the finish animation and the
 * result, and HideAnimation can bring the result forward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DRAVOVIA.Game.UI.Nomal;
using TeldaDor;
using static TeldaDor.GameJudge;
using DRAVOVIA.Game.Pairates;

namespace DRAVOVIA.Game.UI.Pairates
{
	public class PairatesGUIController : BaseGameGUIControllor
	{
		public GameObject _BonusMode;
		public GameObject _BonusScore;
		public UISprite _BonusHitAnimation;
		public float _AimingDelayTime = 1.5f;
		public float _MissDelayTime = 0.6f;
		public float _TargetDelayTime = 2f;

		private Panel_Pairates_ScoreBoard mBombScoreBoard;
		private GameObject mCompleteAnimation;
		public GameObject _Aiming;
		private Animator mAimingAnimation;
		private bool mAimingSEPlay;
		private GameObject mMissEffect;
		public GameObject _Miss_Shot;
		public GameObject[] _Miss_ShotSpawn;
		public GameObject _DestroySpawn;
		public GameObject _DestroyEffect;
		private GameObject mDestroyEffect;
		/// <summary>
		/// Tracks the channel now playing, so ChangeBGM restarts the music only when the selection
		/// actually changes.
		/// </summary>
		private BGM.Channel mPlayNowBGM = BGM.Channel.Pirates;

		/// <summary>
		/// Looked up from the judge's current game controller on every access; it is not cached.
		/// </summary>
		private PairatesGameController PiratsGtl {
			get {
				return GM.GJ.GameCtl.GetComponent<PairatesGameController> ();
			}
		}

		/// <summary>
		/// Fetched from the base ScoreBoard on first use and kept in mBombScoreBoard after that.
		/// </summary>
		private Panel_Pairates_ScoreBoard PiratsScoreBoard {
			get {
				if (mBombScoreBoard == null) {
					mBombScoreBoard = this.ScoreBoard.GetComponent<Panel_Pairates_ScoreBoard> ();
				}
				return mBombScoreBoard;
			}
		}

		public void ResetBonusScoreAnimation ()
		{
			DisActiveBonus ();
		}


		public override void OnGameStart ()
		{
            base.OnGameStart ();
			ResetBonusScoreAnimation ();
			SetAnimation ();
		}

		/// <summary>
		/// The aiming marker is hidden before the boards are redrawn, and the base handler runs
		/// last. The darts board gets this throw's remaining keys from the game controller.
		/// </summary>
		public override void OnBoardHit (int round, int gThrow, string key)
		{
			int score = PiratsGtl.GetPlayerScore (GM.GJ.CurrentPlayerIndex);
			HideAiming(gThrow);
			PiratsScoreBoard.RefreshScore (round, PiratsGtl.GetPairatesGBplayer (GM.GJ.CurrentPlayerIndex));
			DartsBoard.Refresh (gThrow, PiratsGtl.GetRemainKey (GM.GJ.CurrentPlayerIndex, gThrow, round));
			PlayerBoard.Refresh (GM.GJ.CurrentPlayerIndex, score.ToString ());
            base.OnBoardHit (round, gThrow, key);
        }

		/// <summary>
		/// While the controller reports shaking, the change-player display waits 3 seconds instead
		/// of appearing at once. If this turn ended the game, it is hidden again right after the
		/// score board update.
		/// </summary>
		public override void OnTurnFinish ()
		{			
			if (PiratsGtl.Shaking ()) {
				ShowChangePlayerObjec (3.0f);
			} else {
				ShowChangePlayerObjec (0f);
			}
			PiratsScoreBoard.RefreshScore (GM.GJ.CurrentRound, PiratsGtl.GetPairatesGBplayer (GM.GJ.CurrentPlayerIndex));
			if (GM.GJ.IsOver) {
				HideChangePlayerObject ();
			}
		}

		/// <summary>
		/// Undo of a round: the boards are redrawn from the reverted controller data. Clearing
		/// mAimingSEPlay before ActiveAnimation makes the restarted marker move silently the first
		/// time.
		/// </summary>
		public override void OnRoundReverse (List<string> keys)
		{
            base.OnRoundReverse(keys);
			ResetBonusScoreAnimation ();
			int score = PiratsGtl.GetPlayerScore (GM.GJ.CurrentPlayerIndex);
			DartsBoard.Clean ();
			PiratsScoreBoard.RefreshScore (GM.GJ.CurrentRound, PiratsGtl.GetPairatesGBplayer (GM.GJ.CurrentPlayerIndex));
			PlayerBoard.Refresh (GM.GJ.CurrentPlayerIndex, score.ToString ());
			mAimingSEPlay = false;
			ActiveAnimation();

		}

		/// <summary>
		/// As in OnRoundReverse, the flag is cleared before ActiveAnimation, so the first aiming
		/// move for the new player makes no sound.
		/// </summary>
		public override void OnPlayerChange ()
		{
            base.OnPlayerChange ();
			ResetBonusScoreAnimation ();
			DartsBoard.Clean ();
			PiratsScoreBoard.RefreshScore (GM.GJ.CurrentRound, PiratsGtl.GetPairatesGBplayer (GM.GJ.CurrentPlayerIndex));
			PlayerBoard.ActivePlayer (GM.GJ.CurrentPlayerIndex);
			PlayerChangeBoard.ShowUp (GM.GJ.CurrentPlayer);
			mAimingSEPlay = false;
			ActiveAnimation();
		}

		public override void OnRoundChange ()
		{
            base.OnRoundChange ();
			ResetBonusScoreAnimation ();
			DartsBoard.Clean ();
			RoundChangeBoard.ShowUp (GM.GJ.CurrentRound, GM.GJ.FinalRound);
			PiratsScoreBoard.RefreshScore (GM.GJ.CurrentRound, PiratsGtl.GetPairatesGBplayer (GM.GJ.CurrentPlayerIndex));
		}

		public override void ShowFinishAnimation ()
		{
			StopBGM ();
			GM.LEDController.GameEnd ();
			GM.Sound.PlaySE (SE.Channel.Pirates_Finish);
			mFinishAnimation = NGUITools.AddChild (gameObject, _FinishObject);
		}

		/// <summary>
		/// Uses longer delays (finish at 3 s and result at 10 s, instead of 1 s and 8 s) when any
		/// of these holds: the controller is shaking, a destroy effect object still exists, or the
		/// bonus score is showing.
		/// </summary>
		public override void OnGameOver ()
		{
            base.OnGameOver ();
			HideChangePlayerObject ();
			if (PiratsGtl.Shaking () || mDestroyEffect!=null || _BonusScore.activeSelf) {
				Invoke ("ShowFinishAnimation", 3f);
				Invoke ("ShowResult", 10f);

			} else {
				Invoke ("ShowFinishAnimation", 1f);
				Invoke ("ShowResult", 8f);
			}
		}

		public override void OnGameRestart ()
		{
            base.OnGameRestart ();
			ResetBonusScoreAnimation ();
			SetAnimation ();
			NGUITools.SetActive (DartsBoard.gameObject, true);
			NGUITools.SetActive (PlayerBoard.gameObject, true);
			NGUITools.SetActive (this.ScoreBoard.gameObject, true);
			NGUITools.SetActive (ResultBoard.gameObject, false);
			ResultBoard.Clean ();
			DartsBoard.Clean ();
			this.ScoreBoard.Reset ();
			PlayerBoard.Reset ();
		}

		/// <summary>
		/// Does nothing until the judge reports the game over.
		/// </summary>
		public override void ShowResult ()
		{
			if (!GM.GJ.IsOver) {
				return;
			}
			GM.Sound.PlaySE (SE.Channel.GAME_FINISH);
			CalculateRank ();
			PiratsGtl.Delete3Dobject ();
			base.ShowResult ();
		}

		/// <summary>
		/// A player's rank ends as 1 plus the number of players with a higher score, so tied
		/// players share a rank. For example, scores 300, 200 and 200 give ranks 1, 2 and 2.
		/// Players are numbered from 1. A lone player gets rank 0.
		/// </summary>
		public void CalculateRank ()
		{
			for (int i = 0; i < GM.GJ.PlayerCount; i++) {
				GM.GJ.GetPlayer (i + 1).GBResult.Rank = 1;
			}

			if (GM.GJ.PlayerCount == 1) {
				GM.GJ.GetPlayer (1).GBResult.Rank = 0;
				return;
			}

			for (int i = 1; i <= GM.GJ.PlayerCount; i++) {
				PairatesGBPlayer player1 = PiratsGtl.GetPairatesGBplayer (i);
				for (int j = 1; j <= GM.GJ.PlayerCount; j++) {

					GBPlayer player = GM.GJ.GetPlayer (j);
					PairatesGBPlayer player_2 = PiratsGtl.GetPairatesGBplayer (j);

					// Each player i who scored higher than player j raises j's rank by one. The
					// case i == j never counts, because the two scores are equal.
					if (player1.Score > player_2.Score) {
						player.GBResult.Rank++;
					} 
	
				}
			}

		}


		/// <summary>
		/// Runs only after the game is over. It cancels a pending finish animation and hides it. If
		/// the result is still waiting on its timer, the result is shown at once instead.
		/// </summary>
		public override void HideAnimation ()
		{
			if (!GM.GJ.IsOver) {
				return;
			}
			if (IsInvoking ("ShowFinishAnimation")) {
				CancelInvoke ("ShowFinishAnimation");
			}
			HideFinishAnimation ();

			if (IsInvoking ("ShowResult")) {
				CancelInvoke ("ShowResult");
				ShowResult ();
			}
		}

		/// <summary>
		/// Must run before any aiming call, because it caches the Animator that MoveAimingAnimation
		/// plays on.
		/// </summary>
		private void SetAnimation ()
		{
			mAimingAnimation = _Aiming.GetComponent<Animator> ();
            ActiveAnimation ();
		}

		public void StartBGM ()
		{
			mPlayNowBGM = BGM.Channel.Pirates;
			GM.Sound.PlayBGM (mPlayNowBGM);
		}

		private void StopBGM ()
		{
			GM.Sound.StopBGM ();
		}

		/// <summary>
		/// Ship number 2 picks the storm track and 3 or more picks the bonus track. Anything else,
		/// including 0 or negative numbers, picks the normal track. Repeat calls that resolve to
		/// the current channel do nothing.
		/// </summary>
		public void ChangeBGM (int shipnumber)
		{
			BGM.Channel bgmChannel = BGM.Channel.Pirates;
			if (shipnumber == 2) {
				bgmChannel = BGM.Channel.PiratesStorm;
			} else if (shipnumber >= 3) {
				bgmChannel = BGM.Channel.PiratesBonus;
			} else {
				bgmChannel = BGM.Channel.Pirates;
			}
			if (bgmChannel != mPlayNowBGM) {
				GM.Sound.StopBGM ();
				mPlayNowBGM = bgmChannel;
				GM.Sound.PlayBGM (mPlayNowBGM);
			}
		}


		/// <summary>
		/// Cancels any scheduled move so the marker is not moved twice, then moves it right away.
		/// </summary>
		private void ActiveAnimation ()
		{
			if (IsInvoking ("MoveAimingAnimation")) {
				CancelInvoke ("MoveAimingAnimation");
			}
			MoveAimingAnimation ();
		}

		private void MoveAimingAnimation ()
		{
			_Aiming.SetActive (true);

			// The int overload of Random.Range excludes its upper bound, so the result is 0 to 3
			// and every call hits one of the four cases.
			switch (Random.Range (0, 4)) {
			case 0:
				mAimingAnimation.Play ("Aimingdown", 0, 0f);        
				break;
			case 1:
				mAimingAnimation.Play ("Aimingup", 0, 0f);        
				break;
			case 2:
				mAimingAnimation.Play ("AimingleftIn", 0, 0f);        
				break;
			case 3:
				mAimingAnimation.Play ("AimingrightIn", 0, 0f);        
				break;
			}
			// The move sound is skipped on the first move after mAimingSEPlay is cleared, and
			// plays on every later move.
			if (mAimingSEPlay) {
				GM.Sound.PlaySE (SE.Channel.Pirates_MoveAiming);
			}
			mAimingSEPlay = true;
		}

		public void HideAiming (int gThrow)
		{
			// If a return is already scheduled, the marker is left alone, so repeated hits do not
			// push the timer back.
			if (IsInvoking ("MoveAimingAnimation"))
				return;
			
			_Aiming.SetActive (false);
			// On throw 3 no return is scheduled. The marker stays hidden until ActiveAnimation
			// runs again, on game start, player change or round reverse.
			if(gThrow!=3)
				Invoke ("MoveAimingAnimation", _AimingDelayTime);

		}
		public void ShowBonusMode ()
		{
			// This per-player flag is set only inside BonusMode, after its delay has passed.
			if (PiratsGtl.GetPairatesGBplayer (GM.GJ.CurrentPlayerIndex).ShowBounusMode) {
				return;
			}
			// The coroutine is started on GM.PM rather than on this component.
			GM.PM.StartCoroutine (BonusMode ());
		}

		IEnumerator BonusMode ()
		{
			// Waits 1.1 seconds, plus one more second if the round-change label is still showing,
			// before the bonus sound and display.
			yield return new WaitForSeconds (1.1f);
			if (RoundChangeBoard.gameObject.GetComponentInChildren<Panel_RoundChange> ()._Lab_Round.gameObject.activeSelf) {
				yield return new WaitForSeconds (1f);
			}
			GM.Sound.PlaySE (SE.Channel.Pirates_BonusTime);	
			PiratsGtl.GetPairatesGBplayer (GM.GJ.CurrentPlayerIndex).ShowBounusMode = true;
			_BonusMode.SetActive (true);
			GM.LEDController.ChanseMode ();
		}

		public void ShowBonusScore (int BonusScore)
		{
			// A bonus already on screen is hidden first, along with the bonus mode display and the
			// hit sprite.
			if (_BonusScore.activeSelf) {
				DisActiveBonus ();
			}
			// The chest sound and the CloseChest call come half a second after the score appears.
			Invoke ("OpenChestSE", 0.5f);
			_BonusScore.SetActive (true);
			// The sprite is picked by the bonus amount written as text, so each possible amount
			// needs a sprite with that name in the atlas.
			_BonusHitAnimation.spriteName = BonusScore.ToString();
		}

		private void OpenChestSE ()
		{
			GM.Sound.PlaySE (SE.Channel.Pirates_BonusHit);
			PiratsGtl.CloseChest ();
		}

		public void DisActiveBonus ()
		{
			_BonusScore.SetActive (false);
			_BonusMode.SetActive (false);
			_BonusHitAnimation.gameObject.SetActive (false);
		}

		/// <summary>
		/// Any destroy effect still on screen is removed first. The key "8.0@" plays the attack
		/// sound and any other key plays the other hit sound, each after 0.1 seconds.
		/// </summary>
		public void HitEffect (string key)
		{
			DeleteDestroyEffect ();
			if (key.Equals ("8.0@")) {
				Invoke ("ShowHitEffect", 0.1f);
			} else {
				Invoke ("ShowDbullHitEffect", 0.1f);
			}
		}

		private void ShowHitEffect ()
		{
			GM.Sound.PlaySE (SE.Channel.Pirates_PlayerAttack);
		}

		private void ShowDbullHitEffect ()
		{
			GM.Sound.PlaySE (SE.Channel.Pirates_DbullHit);
		}

		public void MissEffect (int number)
		{
			// Only one miss effect at a time: calls are ignored while the spawned object exists. A
			// destroyed Unity object compares equal to null, so destroying it allows the next one.
			if (mMissEffect != null) {
				return;
			}
			GM.Sound.PlaySE (SE.Channel.Pirates_MissShot);
			GM.PM.StartCoroutine (ShowMissEffect (number));
		}

		private IEnumerator ShowMissEffect (int number)
		{
			yield return new WaitForSeconds (_MissDelayTime);
			// The number argument indexes _Miss_ShotSpawn and must be within that array's length.
			mMissEffect = NGUITools.AddChild (_Miss_ShotSpawn [number], _Miss_Shot);
		}

		public void ShowDestroyEffect ()
		{
			// The reference is kept so HitEffect can remove it and OnGameOver can lengthen its
			// delays while it exists.
			mDestroyEffect = NGUITools.AddChild (_DestroySpawn, _DestroyEffect);
			GM.LEDController.DestroyPirates();
		}

		private void DeleteDestroyEffect ()
		{
			if (mDestroyEffect != null) {
				Destroy (mDestroyEffect);
			}
		}
	}
}
