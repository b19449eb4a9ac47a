/*
 * Drives the screen for the animal game. The game controller's hit, turn, round, reverse, start,
 * restart and game-over callbacks arrive here as overrides, and each one refreshes the darts,
 * score, player and center-score boards from the AnimalCRGameController that is looked up lazily
 * on GJ.GameCtl. LED target lighting runs in the private ShowTarget method through Unity's Invoke,
 * and most callbacks cancel any pending ShowTarget before scheduling a new one, so at most one is
 * queued. During the animal's turn a virtual board and a throw-point overlay take the place of the
 * darts board. At game over, the finish animation and the result board are scheduled with delays
 * that depend on whether an award is playing.
 */
using System;
using System.Collections.Generic;
using DRAVOVIA.Game;
using DRAVOVIA.Game.AnimalCR;
using DRAVOVIA.Game.StandardCR;
using DRAVOVIA.Game.UI.StandardCR;
using static TeldaDor.GM;
using UnityEngine;

namespace DRAVOVIA.Game.UI.AnimalCR
{
	public class AnimalCRGUIController : BaseGameGUIControllor
	{
		public OnlineBoard _AnimalBoard;

		public AnimalThrowPoint _ThrowPoint;

		public UITexture _BG;

		public GameObject _RoundReverseBtn;

		public UILabel _AnimalThrowPoint;

		public StandardCRCenterScore centerScore;

		private AnimalCRGameController mStandardCRGtl;

		private Panel_StandardCR_ScoreBoard mCRScoreBoard;

		public Offline_realtimestats _RealTimeStats;

		public GameObject[] _OptionBtn;

		public BaseGameResultboard _MedleyResultBoard;

		/// <summary>
		/// Maps the integer state passed to PlayAnimalAnimation (0 to 4) to an animation. Index 1
		/// gives Happy and index 4 gives Crying.
		/// </summary>
		private AnimalSSPJController.AnimalAnimations[] AnimalAnimationState = new AnimalSSPJController.AnimalAnimations[]
		{
			AnimalSSPJController.AnimalAnimations.Nomal,
			AnimalSSPJController.AnimalAnimations.Happy,
			AnimalSSPJController.AnimalAnimations.Trouble,
			AnimalSSPJController.AnimalAnimations.Anger,
			AnimalSSPJController.AnimalAnimations.Crying
		};

		/// <summary>
		/// Resolved on first access from GJ.GameCtl and cached, so the game controller must already
		/// carry the component by the time any callback runs.
		/// </summary>
		private AnimalCRGameController _StandardCRGtl
		{
			get
			{
				if (this.mStandardCRGtl == null)
				{
					this.mStandardCRGtl = GJ.GameCtl.GetComponent<AnimalCRGameController>();
				}
				return this.mStandardCRGtl;
			}
		}

		/// <summary>
		/// Cached the same way from the inherited ScoreBoard object. It gives access to the
		/// CR-specific RefreshScore overload.
		/// </summary>
		private Panel_StandardCR_ScoreBoard _CRScoreBoard
		{
			get
			{
				if (this.mCRScoreBoard == null)
				{
					this.mCRScoreBoard = this.ScoreBoard.GetComponent<Panel_StandardCR_ScoreBoard>();
				}
				return this.mCRScoreBoard;
			}
		}

		public void Show_RealTimeStats(int playernumber, float getstats, float nowstats, int PPRFlag)
		{
			// A NaN value, for example a rate computed before any dart counts, resets the player's
			// stats panel to its defaults instead of showing NaN.
			if (nowstats.ToString() == "NaN")
			{
				this._RealTimeStats.Set_default(playernumber);
			}
			else
			{
				this._RealTimeStats.Update_Stats(playernumber, getstats, nowstats, PPRFlag);
			}
		}

		public override void Init()
		{
			base.Init();
			this.centerScore.Init();
			CloseLine.instance.Init();
			this.Award.GetComponentInChildren<StandardCRAwardController>().Reset();
		}

		/// <summary>
		/// The id is 1-based, so id 1 selects array[0] of the textures loaded from the folder.
		/// </summary>
		public void SetBackGround(int id)
		{
			Texture[] array = Resources.LoadAll<Texture>("Textures/GameSelect/AnimalButtle");
			this._BG.mainTexture = array[id - 1];
		}

		/// <summary>
		/// Handles one dart. The area overlay uses the raw key, while scoring, effects and the base
		/// handler use the key returned by GetKeyCheck.
		/// </summary>
		public override void OnBoardHit(int round, int gThrow, string key)
		{
			if (!GJ.IsAnimalTurn)
			{
				OptionBoard._OpenReset = true;
			}
			// The remaining count is read before the boards are refreshed, and this earlier value
			// is what SetScore shows.
			int remainCount = this._StandardCRGtl.GetRemainCount();
			this.ShowTargetArea(key);
			this.DartsBoard.Refresh(gThrow, key);
			key = this._StandardCRGtl.GetKeyCheck();
			Effect.ShowEffect(this._StandardCRGtl.GetSoundKeyCheck());
			int remainScore = this._StandardCRGtl.GetRemainScore();
			this._CRScoreBoard.RefreshScore(round, this._StandardCRGtl.GetCurrentPlayerCRGBPlayer(GJ.CurrentPlayerIndex));
			this.PlayerBoard.Refresh(GJ.CurrentPlayerIndex, remainScore.ToString());
			// Once the controller reports the area closed, the center shows the close state and
			// the close line instead of the score.
			if (this._StandardCRGtl.IsClosed)
			{
				this.centerScore.SetClose(this._StandardCRGtl.GetCloseArea());
				this._StandardCRGtl.ShowCloseLine(this._StandardCRGtl.GetCloseArea());
			}
			else
			{
				this.centerScore.SetScore(GJ.CurrentPlayerIndex, key, remainCount);
			}
			TeldaDor.GM.LEDController.TargetHit(this._StandardCRGtl.GetSoundKeyCheck(), PlayerPrefs.GetString("CustomHitLEDColor2", "02E702"), PlayerPrefs.GetString("CustomHitLEDColor3", "75FE1A"), GJ.CurrentPlayerIndex);
			base.OnBoardHit(round, gThrow, key);
			// After the first or second dart, the LED target is relit 1.5 s later. The third dart
			// schedules nothing here, because OnTurnFinish takes over the scheduling.
			if (gThrow < 3)
			{
				if (base.IsInvoking("ShowTarget"))
				{
					base.CancelInvoke("ShowTarget");
				}
				base.Invoke("ShowTarget", 1.5f);
			}
			if (this._StandardCRGtl.IsEndFlag)
			{
				this._StandardCRGtl.GameEndCheck();
			}
		}

		public override void OnTurnFinish()
		{
			bool flag = false;
			this.Award.GetComponentInChildren<StandardCRAwardController>()._PlayerIndex = GJ.CurrentPlayerIndex;
			this.Award.GetComponentInChildren<StandardCRAwardController>()._RoundIndex = GJ.CurrentRound;
			this.Award.ShowAward(GJ.CurrentPlayer.GetKeys(GJ.CurrentRound), out flag);
			// Both calls write the same flag, so the value that decides the change-player delay
			// comes from CheckAward.
			this.Award.CheckAward(GJ.CurrentPlayer.GetKeys(GJ.CurrentRound), out flag);
			this._StandardCRGtl._IsAward = this.Award.IsPlaying();
			this.ScoreBoard.Refresh(GJ.CurrentRound, GJ.CurrentPlayer);
			if (flag)
			{
				this.ShowChangePlayerObjec(1f);
			}
			else
			{
				this.ShowChangePlayerObjec(0f);
			}
			// The LED relight waits for any award: 8.5 s while an award plays, 4.5 s for a
			// play-count award, and 1.5 s otherwise.
			if (base.IsInvoking("ShowTarget"))
			{
				base.CancelInvoke("ShowTarget");
			}
			if (this.Award.IsPlaying())
			{
				base.Invoke("ShowTarget", 8.5f);
			}
			else if (this.Award.GetComponentInChildren<StandardCRAwardController>()._PlayCountAward)
			{
				base.Invoke("ShowTarget", 4.5f);
			}
			else
			{
				base.Invoke("ShowTarget", 1.5f);
			}
			// When the game is over or the animal is about to throw, the change-player button is
			// hidden again right after being shown.
			if (GJ.IsOver || this._StandardCRGtl.AnimalTurn)
			{
				this.HideChangePlayerObject();
			}
		}

		public override void OnRoundReverse(List<string> keys)
		{
			base.OnRoundReverse(keys);
			this.DartsBoard.Clean();
			this._CRScoreBoard.RefreshScore(GJ.CurrentRound, this._StandardCRGtl.GetCurrentPlayerCRGBPlayer(GJ.CurrentPlayerIndex));
			// Players are 1-based, so every player from 1 to PlayerCount has its center score
			// rebuilt from its own data and the current closed marks.
			for (int i = 1; i <= GJ.PlayerCount; i++)
			{
				this.centerScore.ResetScore(i, this._StandardCRGtl.GetCurrentPlayerCRGBPlayer(i), this._StandardCRGtl.ClosedMark);
			}
			this.PlayerBoard.Refresh(GJ.CurrentPlayerIndex, this._StandardCRGtl.ReverseScore(GJ.CurrentPlayerIndex).ToString());
		}

		public override void OnPlayerChange()
		{
			base.OnPlayerChange();
			OptionBoard._OpenReset = false;
			this.DartsBoard.Clean();
			this._CRScoreBoard.RefreshScore(GJ.CurrentRound, this._StandardCRGtl.GetCurrentPlayerCRGBPlayer(GJ.CurrentPlayerIndex));
			this.PlayerBoard.ActivePlayer(GJ.CurrentPlayerIndex);
			this.PlayerChangeBoard.ShowUp(GJ.CurrentPlayer);
			if (base.IsInvoking("ShowTarget"))
			{
				base.CancelInvoke("ShowTarget");
			}
			base.Invoke("ShowTarget", 3f);
		}

		public override void OnRoundChange()
		{
			base.OnRoundChange();
			this.DartsBoard.Clean();
			this.RoundChangeBoard.ShowUp(GJ.CurrentRound, GJ.FinalRound);
			this._CRScoreBoard.RefreshScore(GJ.CurrentRound, this._StandardCRGtl.GetCurrentPlayerCRGBPlayer(GJ.CurrentPlayerIndex));
		}

		/// <summary>
		/// The background is chosen from the controller's _AnimalID, so that id must be set before
		/// the game starts.
		/// </summary>
		public override void OnGameStart()
		{
			base.OnGameStart();
			this._RealTimeStats.Init();
			this.SetBackGround(this._StandardCRGtl._AnimalID);
			OptionBoard._OpenReset = false;
			base.Invoke("ShowTarget", 1.5f);
		}

		/// <summary>
		/// Restores every board that ShowResult hid or filled, and reinitializes the center score,
		/// close line and stats to match a fresh start.
		/// </summary>
		public override void OnGameRestart()
		{
			base.OnGameRestart();
			base.Invoke("ShowTarget", 1.5f);
			NGUITools.SetActive(this.DartsBoard.gameObject, true);
			NGUITools.SetActive(this.PlayerBoard.gameObject, true);
			NGUITools.SetActive(this.ScoreBoard.gameObject, true);
			NGUITools.SetActive(this.ResultBoard.gameObject, false);
			NGUITools.SetActive(this._MedleyResultBoard.gameObject, false);
			this._MedleyResultBoard.Clean();
			this.ResultBoard.Clean();
			this.DartsBoard.Clean();
			this.ScoreBoard.Reset();
			this.PlayerBoard.Reset();
			this.centerScore.Init();
			CloseLine.instance.Init();
			this._RealTimeStats.Init();
			this.SetBackGround(this._StandardCRGtl._AnimalID);
		}

		/// <summary>
		/// In medley mode the red button advances the medley result screen, but only while that
		/// screen is active.
		/// </summary>
		public override void OnRedButtonPressed()
		{
			base.OnRedButtonPressed();
			if (this._StandardCRGtl.MedleyMode && this._MedleyResultBoard.gameObject.activeSelf)
			{
				this._MedleyResultBoard.GetComponent<Panel_MedleyAnimalGame_Result>().NextButtonClick();
			}
		}

		public override void OnGameOver()
		{
			base.OnGameOver();
			this.HideChangePlayerObject();
			bool flag = false;
			this.Award.CheckAward(GJ.CurrentPlayer.GetKeys(GJ.CurrentRound), out flag);
			// The game-end award check runs only when the game ended before the third dart.
			if (this.mStandardCRGtl.ThrowCount < 3)
			{
				this.Award.GetComponentInChildren<StandardCRAwardController>()._PlayCountAward = this.mStandardCRGtl.GameEndAwardCheck(GJ.CurrentPlayerIndex, GJ.CurrentRound);
			}
			this._StandardCRGtl.AnimalGameOver();
			this._StandardCRGtl._IsAward = this.Award.IsPlaying();
			if (base.IsInvoking("ShowTarget"))
			{
				base.CancelInvoke("ShowTarget");
			}
			// The result always appears 7 s after the finish animation: 7 s and 14 s when an award
			// plays, 3 s and 10 s for a play-count award, and 0 s and 7 s otherwise.
			if (flag || this.Award.IsPlaying())
			{
				base.Invoke("ShowFinishAnimation", 7f);
				base.Invoke("ShowResult", 14f);
			}
			else if (this.Award.GetComponentInChildren<StandardCRAwardController>()._PlayCountAward)
			{
				base.Invoke("ShowFinishAnimation", 3f);
				base.Invoke("ShowResult", 10f);
			}
			else
			{
				base.Invoke("ShowFinishAnimation", 0f);
				base.Invoke("ShowResult", 7f);
			}
		}

		/// <summary>
		/// Hides the play boards, removes the animal, and fills either the medley result board or
		/// the standard one. Only the medley branch leaves GJ.IsOver set to true.
		/// </summary>
		public override void ShowResult()
		{
			GJ.IsOver = false;
			TeldaDor.GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);
			NGUITools.SetActive(this.DartsBoard.gameObject, false);
			NGUITools.SetActive(this.PlayerBoard.gameObject, false);
			NGUITools.SetActive(this.ScoreBoard.gameObject, false);
			this.DeleteAnimal();
			if (this._StandardCRGtl.MedleyMode)
			{
				GJ.IsOver = true;
				NGUITools.SetActive(this._MedleyResultBoard.gameObject, true);
				this._StandardCRGtl.ResetRank();
				this._MedleyResultBoard.Refresh();
				List<Transform> childList = this._MedleyResultBoard._Score_Grid.GetChildList();
				// Rows are matched by position, so child i-1 of the grid receives the data for
				// player i.
				for (int i = 1; i <= childList.Count; i++)
				{
					StandardCRResultScoreItem scoreItem = childList[i - 1].GetComponent<StandardCRResultScoreItem>();
					scoreItem.SetScore(this._StandardCRGtl.GetCurrentPlayerCRGBPlayer(i));
					MedleyStandardCRResultScoreItem medleyItem = childList[i - 1].GetComponent<MedleyStandardCRResultScoreItem>();
					// Reads the ppr label after SetScore has written it, so the MPR shown is the
					// value just set.
					medleyItem.SetMPR(scoreItem.pprLabel.text);
				}
			}
			else
			{
				NGUITools.SetActive(this.ResultBoard.gameObject, true);
				this.ResultBoard.Refresh();
				List<Transform> resultChildList = this.ResultBoard._Score_Grid.GetChildList();
				for (int j = 1; j <= resultChildList.Count; j++)
				{
					StandardCRResultScoreItem resultItem = resultChildList[j - 1].GetComponent<StandardCRResultScoreItem>();
					resultItem.SetScore(this._StandardCRGtl.GetCurrentPlayerCRGBPlayer(j));
				}
			}
			this.PlayerChangeBoard.CloseDown();
			this.HideOptionMenu();
			this.HideCenterScore();
			this.HideChangePlayerObject();
			TeldaDor.GM.NM.GameNet.UploadResult();
		}

		public override void HideAnimation()
		{
			if (base.IsInvoking("ShowTarget"))
			{
				base.CancelInvoke("ShowTarget");
			}
			base.HideAnimation();
		}

		/// <summary>
		/// Runs the award display for any player and round without touching turn state, and returns
		/// the flag that ShowAward sets.
		/// </summary>
		public bool CheckAward(int index, int round)
		{
			bool result = false;
			this.Award.GetComponentInChildren<StandardCRAwardController>()._PlayerIndex = index;
			this.Award.GetComponentInChildren<StandardCRAwardController>()._RoundIndex = round;
			this.Award.ShowAward(GJ.GetPlayer(index).GetKeys(round), out result);
			return result;
		}

		/// <summary>
		/// Disables the option buttons' colliders while the animal's virtual board is up.
		/// DeleteVirtualBoard re-enables them and swaps the real darts board back in.
		/// </summary>
		public void ShowVirtualBoard()
		{
			GameObject[] optionBtn = this._OptionBtn;
			for (int i = 0; i < optionBtn.Length; i++)
			{
				optionBtn[i].GetComponentInChildren<BoxCollider>().enabled = false;
			}
			this._RealTimeStats.NotShowActiveRTS();
			this.DartsBoard.gameObject.SetActive(false);
			this._AnimalThrowPoint.text = string.Empty;
			this._AnimalBoard.HideAllChild();
			this._ThrowPoint.HideAllChild();
			this._AnimalBoard.gameObject.SetActive(true);
			this._ThrowPoint.gameObject.SetActive(true);
		}

		/// <summary>
		/// Only acts during the animal's turn. The target area is always highlighted, and the label
		/// then shows the dart.
		/// </summary>
		public void ShowTargetArea(string key)
		{
			if (this._StandardCRGtl.AnimalTurn)
			{
				this._AnimalBoard.ShowTragetArea(GJ.GetAreaName(key));
				Color color = Color.white;
				// S-BULL, D-BULL and T20 leave the label empty, after the area is already shown.
				if (GJ.GetDart(key).Equals("S-BULL"))
				{
					this._AnimalThrowPoint.text = string.Empty;
					return;
				}
				if (GJ.GetDart(key).Equals("D-BULL"))
				{
					this._AnimalThrowPoint.text = string.Empty;
					return;
				}
				if (GJ.GetDart(key).Equals("T20"))
				{
					this._AnimalThrowPoint.text = string.Empty;
					return;
				}
				// D is tested first, so a dart name containing both D and T is shown green. Names
				// with neither are shown white.
				if (GJ.GetDart(key).Contains("D"))
				{
					color = Color.green;
				}
				else if (GJ.GetDart(key).Contains("T"))
				{
					color = Color.red;
				}
				this._AnimalThrowPoint.text = GJ.GetDart(key);
				this._AnimalThrowPoint.color = color;
			}
		}

		public void ShowThrowArea(string key)
		{
			if (this._StandardCRGtl.AnimalTurn)
			{
				this._ThrowPoint.ShowTragetArea(GJ.GetAreaName(key));
			}
		}

		/// <summary>
		/// Clears the overlay, then lights the two areas derived from two fixed keys.
		/// </summary>
		public void ShowThrowBullArea()
		{
			if (this._StandardCRGtl.AnimalTurn)
			{
				this._ThrowPoint.HideAllChild();
				this._ThrowPoint.ShowTragetArea(GJ.GetAreaName("4.0@"));
				this._ThrowPoint.ShowTragetArea(GJ.GetAreaName("8.0@"));
			}
		}

		public void DeleteVirtualBoard()
		{
			GameObject[] optionBtn = this._OptionBtn;
			for (int i = 0; i < optionBtn.Length; i++)
			{
				optionBtn[i].GetComponentInChildren<BoxCollider>().enabled = true;
			}
			this._AnimalThrowPoint.text = string.Empty;
			this._RealTimeStats.ShowActiveRTS();
			this.DartsBoard.gameObject.SetActive(true);
			this._AnimalBoard.HideAllChild();
			this._ThrowPoint.HideAllChild();
			this._ThrowPoint.gameObject.SetActive(false);
			this._AnimalBoard.gameObject.SetActive(false);
		}

		/// <summary>
		/// The animal board and the throw point share one local position, so the two overlays sit
		/// on top of each other.
		/// </summary>
		public void RePositionChangeButton()
		{
			this._ChangePlayerObject.transform.localPosition = new Vector3(-300f, -115f, 0f);
			this._AnimalBoard.gameObject.transform.localPosition = new Vector3(-339f, -155f, 0f);
			this._ThrowPoint.gameObject.transform.localPosition = new Vector3(-339f, -155f, 0f);
		}

		public override void ShowFinishAnimation()
		{
			base.ShowFinishAnimation();
			this.mFinishAnimation.layer = LayerMask.NameToLayer("Particle");
		}

		/// <summary>
		/// The state must be 0 to 4. Any other value throws IndexOutOfRangeException when the array
		/// is indexed.
		/// </summary>
		public void PlayAnimalAnimation(int state)
		{
			int animationIndex = -1;
			AnimalSSPJController.instance.PlayAnimation(this.AnimalAnimationState[state], animationIndex);
		}

		private void DeleteAnimal()
		{
			AnimalSSPJController.instance.DestroyAnimal();
		}

		/// <summary>
		/// Does nothing once the game is over. Otherwise it sends one pattern string to the LED
		/// controller.
		/// </summary>
		private void ShowTarget()
		{
			if (GJ.IsOver)
			{
				return;
			}
			string pattern = "0000000000000000000000000000";
			// Walks ClosedMark from its second-to-last entry down to index 0 and appends two
			// characters per entry: "00" when the mark is 1 or more, "04" otherwise. For a 7-entry
			// array this adds 12 characters to the 28 starting zeros, giving 40.
			for (int i = this._StandardCRGtl.ClosedMark.Length - 2; i >= 0; i--)
			{
				string markCode = "04";
				if (1 <= this._StandardCRGtl.ClosedMark[i])
				{
					markCode = "00";
				}
				pattern += markCode;
			}
			TeldaDor.GM.LEDController.LightUpTarget(pattern);
		}
	}
}
