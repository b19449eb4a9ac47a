/*
 * Drives the HyperBull screen from game flow events, reading each player's score and stored keys
 * from the HyperBullGameController. It refreshes the score board, player board, center score, dart
 * board, effects and LEDs. Bull hits spawn one hit animation at a time. At game over it waits
 * longer while an award plays, then schedules the finish animation and the result screen, which
 * ranks players, fills the result rows and starts the upload.
 */
using System.Collections.Generic;
using DRAVOVIA.Game.CricketCountUp;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game.UI.CricketCountUp;
using UnityEngine;

namespace DRAVOVIA.Game.UI.HyperBull
{

	public class HyperBullGUIController : BaseGameGUIControllor
	{


		public HatBullAnimation  _Bull;
		private GameObject bull;
		public GameObject _BullHitActionspawn;
		public GameObject _50BullHitAction;
		public GameObject _75BullHitAction;
		public GameObject _100BullHitAction;
		private Game.HyperBull.HyperBullGameController mHyperBullGtl;

		/// <summary>
		/// Looked up on first use and cached from then on.
		/// </summary>
		private Game.HyperBull.HyperBullGameController _HyperBullGtl
		{
			get
			{
				if (this.mHyperBullGtl==null)
				{
					this.mHyperBullGtl = TeldaDor.GM.GJ.GameCtl.GetComponent<Game.HyperBull.HyperBullGameController>();
				}
					return this.mHyperBullGtl;
			}
		}

		private MultipleCricketScoreBoard mScoreBoard;
		/// <summary>
		/// Cached the same way on the score board object.
		/// </summary>
		private MultipleCricketScoreBoard _ScoreBoard
		{
			get
			{
				if (this.mScoreBoard == null)
				{
					this.mScoreBoard = this.ScoreBoard.GetComponent<MultipleCricketScoreBoard>();
				}
				return this.mScoreBoard;
			}
		}

		#region Game Event
		public override void OnGameStart()
		{
			base.OnGameStart();
			this.ShowCenterScore(0);
			this.PlayerBoard.Reset();
		}

		public override void OnGameRestart()
		{
			base.OnGameRestart();
			NGUITools.SetActive(base.DartsBoard.gameObject, true);
			NGUITools.SetActive(this.PlayerBoard.gameObject, true);
			NGUITools.SetActive(this.ScoreBoard.gameObject, true);
			NGUITools.SetActive(this.ResultBoard.gameObject, false);
			this.ResultBoard.Clean();
			base.DartsBoard.Clean();
			this.ScoreBoard.Reset();
			this.PlayerBoard.Reset();
			this.ShowCenterScore(0);
		}

		public override void OnBoardHit(int round, int gThrow, string key)
		{
			base.OnBoardHit(round, gThrow, key);

			CricketCountUpGBPlayer player = this._HyperBullGtl.GetCricketCountUpGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex);
			int playerOriginalScore = player.Score;
			// Replaces the raw key with the one the game controller stored for this dart, so
			// effects, bull animation, LEDs and dart board all show the simplified key.
			key = player.GetKey(round, gThrow);
			this._ScoreBoard.RefreshScore(round, player, key, false);
			this.PlayerBoard.Refresh(TeldaDor.GM.GJ.CurrentPlayerIndex, playerOriginalScore.ToString());
			this.ShowCenterScore(playerOriginalScore);
			
			this.Effect.ShowEffect(key);
			this._Bull.Action(key);
			TeldaDor.GM.LEDController.TargetHit(key, "00007D", "00CC7D", TeldaDor.GM.GJ.CurrentPlayerIndex);
			base.DartsBoard.Refresh(gThrow, key);
		}

		public override void OnPlayerChange()
		{
			base.OnPlayerChange();

			GBPlayer player = TeldaDor.GM.GJ.CurrentPlayer;
			CricketCountUpGBPlayer cricketPlayer = this._HyperBullGtl.GetCricketCountUpGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex);
			int playerOriginalScore = cricketPlayer.Score;
			
			base.DartsBoard.Clean();
			this._ScoreBoard.RefreshScore(TeldaDor.GM.GJ.CurrentRound, cricketPlayer, string.Empty, false);
			this.PlayerBoard.ActivePlayer(TeldaDor.GM.GJ.CurrentPlayerIndex);
			this.ShowCenterScore(playerOriginalScore);
			this.PlayerChangeBoard.ShowUp(player);
		}

		/// <summary>
		/// The award controller is given this player and round before ShowAward runs. The flag it
		/// returns picks change-player object 1 if true and 0 if false.
		/// </summary>
		public override void OnTurnFinish()
		{
			bool flag = false;
			this.PlayerBoard.Refresh(TeldaDor.GM.GJ.CurrentPlayerIndex, this._HyperBullGtl.GetCricketCountUpGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex).Score.ToString());
			this.Award.GetComponentInChildren<CricketCountUpAwardController>().mPlayerIndex = TeldaDor.GM.GJ.CurrentPlayerIndex;
			this.Award.GetComponentInChildren<CricketCountUpAwardController>().mRoundIndex = TeldaDor.GM.GJ.CurrentRound;
			this.Award.ShowAward(TeldaDor.GM.GJ.CurrentPlayer.GetKeys(TeldaDor.GM.GJ.CurrentRound), out flag);

			if (flag)
			{
				this.ShowChangePlayerObjec(1);
			}
			else
			{
				this.ShowChangePlayerObjec(0);
			}
		}

		public override void OnRoundChange()
		{
			base.OnRoundChange();
            this.DartsBoard.Clean();
            this.RoundChangeBoard.ShowUp(TeldaDor.GM.GJ.CurrentRound, TeldaDor.GM.GJ.FinalRound);

			this.ScoreBoard.Refresh(TeldaDor.GM.GJ.CurrentRound, TeldaDor.GM.GJ.CurrentPlayer);
        }

		/// <summary>
		/// Reverses the award first, then redraws the boards with the score the game controller has
		/// already restored.
		/// </summary>
		public override void OnRoundReverse(List<string> keys)
		{
			base.OnRoundReverse(keys);

			CricketCountUpGBPlayer _cricketPlayer = this._HyperBullGtl.GetCricketCountUpGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex);
			int playerOriginalScore = _cricketPlayer.Score;
			
			this.Award.ReverseAward(TeldaDor.GM.GJ.CurrentPlayer, TeldaDor.GM.GJ.CurrentRound);
			
			this.DartsBoard.Clean();
			this._ScoreBoard.RefreshScore(TeldaDor.GM.GJ.CurrentRound, _cricketPlayer, string.Empty, false);
			this.ScoreBoard.Refresh(TeldaDor.GM.GJ.CurrentRound, TeldaDor.GM.GJ.CurrentPlayer);

			this.PlayerBoard.Refresh(TeldaDor.GM.GJ.CurrentPlayerIndex, playerOriginalScore.ToString());
			this.ShowCenterScore(playerOriginalScore);
		}

		public override void OnGameOver()
		{
            base.OnGameOver();
			this.HideChangePlayerObject();

            bool hasAward = false;
            // An award is checked only when the last turn ended before its third dart.
            if (TeldaDor.GM.GJ.CurrentThrow < 3)
            {
                this.Award.CheckAward(TeldaDor.GM.GJ.CurrentPlayer.GetKeys(TeldaDor.GM.GJ.CurrentRound), out hasAward);
            }

            this.ScoreBoard.Refresh(TeldaDor.GM.GJ.CurrentRound, TeldaDor.GM.GJ.CurrentPlayer);

            // The finish animation always comes 7 s before the result screen, and the pair starts
            // 7 s later while an award is showing or playing.
            if (hasAward || this.Award.IsPlaying())
            {
                this.Invoke("ShowFinishAnimation", 7f);
                this.Invoke("ShowResult", 14f);
            }
            else
            {
                this.Invoke("ShowFinishAnimation", 0f);
                this.Invoke("ShowResult", 7f);
            }

        }

		/// <summary>
		/// Ranks are computed before the result board is shown and refreshed.
		/// </summary>
		public override void ShowResult()
		{
            TeldaDor.GM.GJ.IsOver = false;

            TeldaDor.GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);

            NGUITools.SetActive(base.DartsBoard.gameObject, false);
			NGUITools.SetActive(this.PlayerBoard.gameObject, false);
			NGUITools.SetActive(this.ScoreBoard.gameObject, false);

			TeldaDor.GM.GJ.GameCtl.GetComponentInChildren<DRAVOVIA.Game.HyperBull.HyperBullGameController>().CalculateRank();

            NGUITools.SetActive(this.ResultBoard.gameObject, true);
            this.ResultBoard.Refresh();
            List<Transform> tChildren = this.ResultBoard._Score_Grid.GetChildList();

            int ts = tChildren.Count;
            // Result rows are matched to players by child order, so child i - 1 shows player i.
            for (int i = 1; i <= ts; i++)
            {
                CricketCountUpResultScoreItem score = tChildren[i - 1].GetComponent<CricketCountUpResultScoreItem>();

				score.SetScore(this._HyperBullGtl.GetCricketCountUpGBPlayer(i), false);
            }
            this.PlayerChangeBoard.CloseDown();
            this.HideOptionMenu();
            this.HideCenterScore();
            this.HideChangePlayerObject();

            // Results were queued per player during the game controller's OnGameOver.
            TeldaDor.GM.NM.GameNet.UploadResult();
        }

		public void SetLowTonAward(int playerCount, int roundCount, bool flag)
		{
			this.Award.GetComponentInChildren<CricketCountUpAwardController>().SetLowTonAward(playerCount, roundCount, flag);
		}

		/// <summary>
		/// Destroys the previous animation so at most one is shown. "50" and "75" pick their
		/// prefabs, and any other string, including "100", uses the 100 prefab.
		/// </summary>
		public void HitBull(string score)
		{
			if (bull != null)
			{
				Destroy(bull);
			}

			if (score.Equals("50"))
			{
				this.bull = NGUITools.AddChild(this._BullHitActionspawn, this._50BullHitAction);
			}
			else if (score.Equals("75"))
			{
				this.bull = NGUITools.AddChild(this._BullHitActionspawn, this._75BullHitAction);
			}
			else
			{
				this.bull = NGUITools.AddChild(this._BullHitActionspawn, this._100BullHitAction);
			}
		}

		#endregion
	}
}
