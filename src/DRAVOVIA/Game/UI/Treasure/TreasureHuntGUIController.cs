/*
 * Drives the on-screen side of the treasure hunt darts game. It answers the base game events
 * (start, restart, board hit, turn, player and round changes, game over) by refreshing the player
 * boards, labels, background music and result board. It also exposes Hit* and Show* methods that
 * spawn 3D items, 2D messages, sounds and LED patterns. Every Hit* method and the switch, treasure
 * and half messages first call DestroyObjects, so only the newest effect plays. Delayed steps run
 * through Invoke and coroutines, and CanselInvoke drops pending round and bull skull messages that
 * no longer apply after a player change or round reverse.
 */
using UnityEngine;
using DRAVOVIA;
using System.Collections;
using DRAVOVIA.Game.UI.Nomal;
using DRAVOVIA.Game.Treasure;
using System.Linq;
using TeldaDor;
using static TeldaDor.GM;

namespace DRAVOVIA.Game.UI.Treasure
{
	public class TreasureHuntGUIController : BaseGameGUIControllor
	{

		public CoinGameSoundManager Sound;
		public GameObject TresureBoard;
		public GameObject _RoundLabelobject;
		public GameObject _TresureRoundImage;
		public GameObject _SwitchRoundImage;

		public UILabel _RoundLabel;
		public UILabel _MaxRoundLabel;
		public Tresurehunt3DAnimation _3Danimation;
		TreasureHuntGameController mTresureHuntGtl;
		/// <summary>
		/// Looks up the TreasureHuntGameController on GJ.GameCtl on first use and caches it. While
		/// the lookup yields null, it is retried on each access.
		/// </summary>
		TreasureHuntGameController _TresureHuntGtl
		{
			get
			{
				if (mTresureHuntGtl == null)
				{	
					mTresureHuntGtl = GJ.GameCtl.GetComponent<TreasureHuntGameController>();
				}
				return mTresureHuntGtl;
			}
		}
		public Color _DownColor;
		public Color _DefaultColor;
		public UITexture _BackGround;
		public UITexture _BoardSpider;
		public UITexture _BoardSpiderBG;
		public GameObject _MessageSpawn;
		public GameObject _GetScore;
		public GameObject _DualScore;

		public GameObject _SwitchRound;
		public GameObject _TresureRound;

		public GameObject _HalfScore;
		public GameObject _Halfparticle;
		public GameObject _GoldMesage;
		public GameObject _BUllSkullMessage;
		public GameObject _BUllSkullBoard;
		public GameObject _GameOver;

		/// <summary>
		/// Set by HitBullSkull and cleared by DestroyObjects, so at game over it is true only if
		/// the last effect shown was a bull skull.
		/// </summary>
		bool _Bullskull = false;
		/// <summary>
		/// Round in which ShowBullSkullBoard last scheduled its board. OnTurnFinish and
		/// CanselInvoke compare it with GJ.CurrentRound.
		/// </summary>
		int _BullskullRound = 0;

		public override void OnGameStart()
		{
			base.OnGameStart();
			InitUI();
		}

		public override void OnGameRestart()
		{
			base.OnGameRestart();
			// Re-shows the play boards and hides the result board that ShowResult swapped in, then
			// resets as on a fresh start.
			NGUITools.SetActive(DartsBoard.gameObject, true);
			NGUITools.SetActive(PlayerBoard.gameObject, true);
			NGUITools.SetActive(ScoreBoard.gameObject, true);
			NGUITools.SetActive(ResultBoard.gameObject, false);

			InitUI();
		}

		void InitUI()
		{
			ResultBoard.Clean();
			DartsBoard.Clean();
			ScoreBoard.Reset();
			PlayerBoard.Reset();

			ShowCenterScore(0);
			// In all-target mode the max round label reads FREE and the round label object shifts
			// 60 units left; otherwise the label reads 10 and sits at the origin.
			if (_TresureHuntGtl.AllTartgetMode)
			{
				_MaxRoundLabel.text = "FREE";
				_RoundLabelobject.transform.localPosition = new Vector3(-60, 0, 0);
			}
			else
			{
				_MaxRoundLabel.text = "10";
				_RoundLabelobject.transform.localPosition = new Vector3(0, 0, 0);
			}

			_RoundLabel.text = "1";

			DestroyObjects();
			RefreshPlayersScore(false);
			StartBGM();
			// Reset so a round recorded in the previous game cannot match a round of this one in
			// OnTurnFinish or CanselInvoke.
			_BullskullRound = 0;
		}

		public override void OnBoardHit(int round, int gThrow, string key)
		{
			base.OnBoardHit(round, gThrow, key);
			RefreshPlayersScore(true);

			// GJ player indices are 1-based while the player array is 0-based, hence the -1. A
			// "MISS@" key shows the miss effect and is swapped for a fixed key before the LED
			// target hit call.
			string MissString = _TresureHuntGtl.TresureHuntGBPlayer[GJ.CurrentPlayerIndex-1].HitKey;
			if (MissString.Equals("MISS@"))
            {
				Effect.ShowEffect(MissString);
				MissString = "4.0@";
				GM.LEDController.TargetHit(MissString, "7D0D4A", "FDB2EA", GJ.CurrentPlayerIndex);
            }
        }

		public override void OnTurnFinish()
		{
			int score = _TresureHuntGtl.TresureHuntGBPlayer[GJ.CurrentPlayerIndex - 1].Score;
			PlayerBoard.Refresh(GJ.CurrentPlayerIndex, score.ToString());
			float delay = 0;
			// When a bull skull board was scheduled this round, the player-change object waits as
			// long as ShowBullSkullBoard's delay (3 s, or 5 s for player 1 in a treasure or switch
			// round), so the board shows first.
			if (_BullskullRound == GJ.CurrentRound)
			{
				delay = 3f;
				if (GJ.CurrentPlayerIndex == 1)
				{
					if (_TresureHuntGtl._TresureRound || _TresureHuntGtl._SwitchRound)
					{
						delay = 5f;
					}
				}
			}

			ShowChangePlayerObjec(delay);

			// At game over the object that was just scheduled is hidden at once.
			if (GJ.IsOver) HideChangePlayerObject();
		}

		public override void OnPlayerChange()
		{
			base.OnPlayerChange();
			var currentPlayer = GJ.CurrentPlayer;
			RefreshPlayersScore();
			_RoundLabel.text = GJ.CurrentRound.ToString();
			PlayerBoard.ActivePlayer(GJ.CurrentPlayerIndex);
			PlayerChangeBoard.ShowUp(currentPlayer);
			
			// Runs after the boards update, so the check uses the new round and the controller's
			// current flags.
			CanselInvoke();

		}

		public override void OnRoundChange()
		{
			base.OnRoundChange();
			RoundChangeBoard.ShowUp(GJ.CurrentRound, GJ.FinalRound);
		}

		public override void OnRoundReverse(System.Collections.Generic.List<string> keys)
		{
			base.OnRoundReverse(keys);
			RefreshPlayersScore();
			CanselInvoke();
		}

		public override void OnGameOver()
		{
			base.OnGameOver();
			StopBGM();
			HideChangePlayerObject();
			// A single player ending on a bull skull gets the not-clear animation at 2.5 s. This
			// pushes the finish animation from 2.5 to 6.5 s and the result from 9.5 to 13.5 s,
			// keeping a 7 s gap either way.
			if(_Bullskull && GJ.PlayerCount == 1)
            {
				Invoke("ShowGameOverAnimation", 2.5f);
				Invoke("ShowFinishAnimation", 6.5f);
				Invoke("ShowResult", 13.5f);
			}
            else
            {
				Invoke("ShowFinishAnimation", 2.5f);
				Invoke("ShowResult", 9.5f);
			}
            
		}

		public void ShowGameOverAnimation()
        {
			GM.Sound.PlaySE(SE.Channel.BEYOND_NOT_CLEAR, true);
			mFinishAnimation = NGUITools.AddChild(gameObject, _GameOver);
			GM.LEDController.NotClear();
		}

		public override void ShowResult()
		{
			GJ.IsOver = false;
			GM.Sound.PlaySE(SE.Channel.GAME_FINISH, true);
			NGUITools.SetActive(DartsBoard.gameObject, false);
			NGUITools.SetActive(PlayerBoard.gameObject, false);
			NGUITools.SetActive(ScoreBoard.gameObject, false);
			// Ranks are calculated before the result board is activated and refreshed.
			GJ.GameCtl.GetComponentInChildren<TreasureHuntGameController>().CalculateRank();
			NGUITools.SetActive(ResultBoard.gameObject, true);
			ResultBoard.Refresh();
			var child = ResultBoard._Score_Grid.GetChildList();
			
			// Grid child k (0-based) is filled from player k of the controller's array, so the
			// grid order must follow the player order.
			for (int i = 1; i <= child.Count; i++)
			{
				TreSureHuntResultScoreitem Rlist = child[i-1].GetComponent<TreSureHuntResultScoreitem>();
				Rlist.SetScore(_TresureHuntGtl.TresureHuntGBPlayer[i-1]);
			}
			
			PlayerChangeBoard.CloseDown();
			HideOptionMenu();
			HideCenterScore();
			HideChangePlayerObject();
			GM.NM.GameNet.UploadResult();
		}

		/// <summary>
		/// With boardhit true (from OnBoardHit), scores and shield counts refresh but bull skull
		/// icons stay as they are. Other callers refresh all three.
		/// </summary>
		void RefreshPlayersScore(bool boardhit = false)
		{
			for(var i = 1; i<= GJ.PlayerCount; i++)
            {
				int score = _TresureHuntGtl.TresureHuntGBPlayer[i - 1].Score;

				int shildItemCount = _TresureHuntGtl.TresureHuntGBPlayer[i - 1].ShildItemCount;

				int bullskullcount = _TresureHuntGtl.TresureHuntGBPlayer[i - 1].BullSkull;

				PlayerBoard.Refresh(i, score.ToString());
				RefreshShildItem(i - 1, shildItemCount);
				if(!boardhit)RefreshBullSkullItem(i - 1, bullskullcount);
			}
		}

		void BoardColorChange()
		{
			_BackGround.color = _DownColor;
			_BoardSpider.color = _DownColor;
			_BoardSpiderBG.color = _DownColor;
		}

		/// <summary>
		/// Restores the colors 2.5 s after a minus score dims them. DestroyObjects stops this
		/// coroutine but restores the colors itself.
		/// </summary>
		IEnumerator DelayDefaultColor()
		{
			yield return new WaitForSeconds(2.5f);
			DefaultColorChange();
		}

		/// <summary>
		/// The spider background returns to _DefaultColor while the other two textures return to
		/// white.
		/// </summary>
		void DefaultColorChange()
        {
			_BackGround.color = Color.white;
			_BoardSpider.color = Color.white;
			_BoardSpiderBG.color = _DefaultColor;
		}

		/// <summary>
		/// Clears current effects, then shows the switch round banner after 2.5 s. CanselInvoke
		/// drops the pending banner if the controller's _SwitchRound flag is off at a player
		/// change.
		/// </summary>
		public void ShowSwitchRound()
        {
			DestroyObjects();
			Invoke("ShowSwitchRoundImage", 2.5f);
		}

		/// <summary>
		/// _SwitchRoundImage stays active until ResetRoundImage. The spawned message is removed by
		/// the next DestroyObjects.
		/// </summary>
		void ShowSwitchRoundImage()
        {
			var spawn = NGUITools.AddChild(_MessageSpawn, _SwitchRound);
			_SwitchRoundImage.SetActive(true);
			Sound.PlaySE(SE.TreasureHuntChannel.SwitchRound);
		}

		/// <summary>
		/// Same timing as ShowSwitchRound, tied instead to the controller's _TresureRound flag.
		/// </summary>
		public void ShowTresureRound()
        {
			DestroyObjects();
			Invoke("ShowTreasureRoundImage", 2.5f);
        }

		void ShowTreasureRoundImage()
        {
			var spawn = NGUITools.AddChild(_MessageSpawn, _TresureRound);
			_TresureRoundImage.SetActive(true);
			Sound.PlaySE(SE.TreasureHuntChannel.TreasureRound);
		}

		/// <summary>
		/// Unlike the round banners, the half message and particles appear at once.
		/// </summary>
		public void ShowHalfMessage()
        {
			DestroyObjects();
			var message = NGUITools.AddChild(_MessageSpawn, _HalfScore);
			var particle = NGUITools.AddChild(_MessageSpawn, _Halfparticle);
			GM.Sound.PlaySE(SE.Channel.HideAndSeek_Half, true);
			GM.LEDController.Half();
		}

		/// <summary>
		/// After 2.3 s, a minus ingot plays the switch label sound. A plus ingot plays the label
		/// sound and also spawns the dual score message. Both cases then spawn the gold message.
		/// </summary>
		IEnumerator ShowGoldMessage(bool minus)
        {
			yield return new WaitForSeconds(2.3f);
			if (minus)
			{
				Sound.PlaySE(SE.TreasureHuntChannel.IngotLabelSwtich);
			}
			else
			{
				Sound.PlaySE(SE.TreasureHuntChannel.IngotLabel);
				ShowDualScore();
			}
				
			var gold = NGUITools.AddChild(_MessageSpawn, _GoldMesage);
		}

		public void ShowDualScore()
        {
			var dual = NGUITools.AddChild(_MessageSpawn, _DualScore);
		}

		IEnumerator ShowBullSkull()
        {
			yield return new WaitForSeconds(2.5f);
			var bullskull = NGUITools.AddChild(_MessageSpawn, _BUllSkullMessage);
			Sound.PlaySE(SE.TreasureHuntChannel.NextRoundCanNotThrow);
		}

		/// <summary>
		/// Records the round and schedules the can-not-throw board after 3 s, or 5 s when player 1
		/// is current in a treasure or switch round. This is the same delay OnTurnFinish uses.
		/// </summary>
		public void ShowBullSkullBoard()
		{
			_BullskullRound = GJ.CurrentRound;
			float delay = 3f;
			if (GJ.CurrentPlayerIndex == 1)
			{
				if (_TresureHuntGtl._TresureRound || _TresureHuntGtl._SwitchRound)
				{
					delay = 5f;
				}
			}

			Invoke("PlayCanNotThrowSE", delay);
		}

		/// <summary>
		/// Started by Invoke, so DestroyObjects, which stops only coroutines, does not cancel it;
		/// CanselInvoke does once the round has moved on.
		/// </summary>
		void PlayCanNotThrowSE()
        {
			Sound.PlaySE(SE.TreasureHuntChannel.NextRoundCanNotThrow);
			GM.LEDController.Half();
			var bullskullboard = NGUITools.AddChild(_MessageSpawn, _BUllSkullBoard);
		}

		public TresureHuntHitAreaItem[] GetHitAreaItem()
		{
			return TresureBoard.GetComponentsInChildren<TresureHuntHitAreaItem>().ToArray();
		}

		public void PlaySwordEffect(int index)
        {
			PlayerBoard.GetComponentInChildren<Panel_TresureHuntPlayerBoard>().SwordEffect(index);
		}

		/// <summary>
		/// Both arrays are indexed by 0-based player. PlayDrainEffect reads one entry for each
		/// index below GJ.PlayerCount.
		/// </summary>
		int[] drainscore = new int[GJ.PlayerCount];
		bool[] switchround = new bool[GJ.PlayerCount];
		/// <summary>
		/// Keeps the passed arrays, not copies, and shows each player's drain number after 0.5 s.
		/// </summary>
		public void CreateDrainArray(int[] scores, bool[] switchs)
        {
			drainscore = scores;
			switchround = switchs;
			Invoke("PlayDrainEffect", 0.5f);
		}

		void PlayDrainEffect()
        {
			for(int i = 0; i<GJ.PlayerCount; i++)
            {
				PlayerBoard.GetComponentInChildren<Panel_TresureHuntPlayerBoard>().DrainScore(i, drainscore[i], switchround[i]);
			}
			
		}

		public void PlayShildEffect(int index)
        {
			PlayerBoard.GetComponentInChildren<Panel_TresureHuntPlayerBoard>().ShildEffect(index);
		}

		public void RefreshShildItem(int index, int count)
        {
			PlayerBoard.GetComponentInChildren<Panel_TresureHuntPlayerBoard>().RefreshShild(index, count);
		}

		public void RefreshBullSkullItem(int index, int count)
        {
			PlayerBoard.GetComponentInChildren<Panel_TresureHuntPlayerBoard>().RefreshBullSkull(index, count);
        }

		/// <summary>
		/// Chooses the score sprite and LED pattern for ±100, ±200, ±300, ±500 and ±1000, except
		/// that -100 and -200 have cases but +100 and +200 do not. Negative cases also dim the
		/// board and start its 2.5 s restore. The message waits 1 s, or 2.5 s for ±1000. Values
		/// outside the cases keep the 1 s wait with no LED change.
		/// </summary>
		IEnumerator ShowGetScore(int score)
        {
			string scorename = string.Empty;
			float delaytime = 1f;
			switch (score)
			{
				case -1000:
					delaytime = 2.5f;
					scorename = "Minus1000";
					BoardColorChange();
					StartCoroutine(DelayDefaultColor());
					GM.LEDController.MatchUp();
					break;
				case -500:
					scorename = "Minus500";
					BoardColorChange();
					StartCoroutine(DelayDefaultColor());
					GM.LEDController.NotClear();
					break;
				case -300:
					scorename = "Minus300";
					BoardColorChange();
					StartCoroutine(DelayDefaultColor());
					GM.LEDController.NotClear();
					break;
				case -200:
					scorename = "Minus200";
					BoardColorChange();
					StartCoroutine(DelayDefaultColor());
					GM.LEDController.NotClear();
					break;
				case -100:
					scorename = "Minus100";
					BoardColorChange();
					StartCoroutine(DelayDefaultColor());
					GM.LEDController.NotClear();
					break;
				case 100:
					scorename = "100";
					GM.LEDController.ChanseMode();
					break;
				case 200:
					scorename = "200";
					GM.LEDController.ChanseMode();
					break;
				case 300:
					scorename = "300";
					GM.LEDController.ChanseMode();
					break;
				case 500:
					scorename = "500";
					GM.LEDController.ClearAction();
					break;
				case 1000:
					delaytime = 2.5f;
					scorename = "1000";
					GM.LEDController.OneLineRainbowLoop();
					break;
			}
			yield return new WaitForSeconds(delaytime);
			var getscore = NGUITools.AddChild(_MessageSpawn, _GetScore);
			getscore.GetComponentInChildren<UISprite>().spriteName = scorename;
			// Zero and negative scores play the minus sound. Positive scores use the switch
			// variant during a switch round.
			if (score <= 0)
			{
				getscore.GetComponent<TreasureGetScore>().PlaySE(SE.TreasureHuntChannel.MinusScore);
			}
			else if (_TresureHuntGtl._SwitchRound)
			{
				getscore.GetComponent<TreasureGetScore>().PlaySE(SE.TreasureHuntChannel.PlusScoreSwitch);
			}
			else
			{
				getscore.GetComponent<TreasureGetScore>().PlaySE(SE.TreasureHuntChannel.PlusScore);
			}
		
		}

		/// <summary>
		/// The sound and 3D chest use the magnitude plus a minus flag, while ShowGetScore gets the
		/// signed value. For example, -300 gives _score 300 and minus true, so the after-switch
		/// sound plays, Chest_3 appears with the minus effect, and the Minus300 sprite shows. Zero
		/// counts as minus.
		/// </summary>
		public void HitChest(int score)
        {
			DestroyObjects();
			bool minus = false;
            int _score = score;
			if (_score <= 0) {
                _score *= -1;
                minus = true;
            }

			if (minus)
			{
				if(_score == 1000)
				{
					Sound.PlaySE(SE.TreasureHuntChannel.DiamondSwitch);
				}
				else
				{
					Sound.PlaySE(SE.TreasureHuntChannel.AfterSwitch);
				}
			}
			else
			{
				if (_score == 1000)
				{
					Sound.PlaySE(SE.TreasureHuntChannel.diamond);
				}
				else
				{
					Sound.PlaySE(SE.TreasureHuntChannel.Treasure);
				}
			}

            _3Danimation.ChestAction(_score, minus);
			StartCoroutine(ShowGetScore(score));
		}

		/// <summary>
		/// SkullAction receives the signed score and reads the sign itself. Here only the magnitude
		/// picks the sound: 1000 of either sign plays the grenade sound, using the switch variant
		/// in a switch round.
		/// </summary>
		public void HitSkull(int score)
        {
			DestroyObjects();
			_3Danimation.SkullAction(score);

			int _score = score;
			if (_score <= 0) _score *= -1;

			if(_score == 1000)
			{
				if (_TresureHuntGtl._SwitchRound)
				{
					Sound.PlaySE(SE.TreasureHuntChannel.GranadesSwtich);
				}
				else
				{
					Sound.PlaySE(SE.TreasureHuntChannel.Granades);
				}
			}
			else
			{
				Sound.PlaySE(SE.TreasureHuntChannel.Skull);
			}

			StartCoroutine(ShowGetScore(score));
		}

		public void HitGold(bool minus)
        {
			DestroyObjects();
            _3Danimation.GoldAction(minus);
			if (minus)
			{
				GM.LEDController.Half();
			}
			else
			{
				GM.LEDController.OneLineRainbowLoop();
			}

			Sound.PlaySE(SE.TreasureHuntChannel.Ingot);
			StartCoroutine(ShowGoldMessage(minus));
        }

		/// <summary>
		/// With shildguard true the delayed bull skull message is skipped, but the 3D item, sound,
		/// LED and flag still apply. The flag is set after DestroyObjects, which clears it.
		/// </summary>
		public void HitBullSkull(bool shildguard)
        {
			DestroyObjects();
			_3Danimation.BullSkullAction();
			Sound.PlaySE(SE.TreasureHuntChannel.BullSkull);
			if (!shildguard)
			{
				StartCoroutine(ShowBullSkull());
			}
			_Bullskull = true;
			GM.LEDController.BullSkull();
		}

		public void HitKnife()
        {
			DestroyObjects();
			_3Danimation.KnifeAction();
			Sound.PlaySE(SE.TreasureHuntChannel.Sword);
			GM.LEDController.GetSwordItem();
		}

		public void HitSword()
        {
			DestroyObjects();
			_3Danimation.SwordAction();
			Sound.PlaySE(SE.TreasureHuntChannel.Sword);
			GM.LEDController.GetSwordItem();
		}

		public void HitShild()
        {
			DestroyObjects();
			_3Danimation.ShildAction();
			Sound.PlaySE(SE.TreasureHuntChannel.Shild);
			GM.LEDController.GetShildItem();
		}

		/// <summary>
		/// Stopping all coroutines cancels pending score, gold and bull skull messages and the
		/// color restore, which is why the colors are reset first. Pending Invoke calls are left
		/// running.
		/// </summary>
		public void DestroyObjects()
        {
			_Bullskull = false;
			Sound.StopSE();
			DefaultColorChange();
			StopAllCoroutines();
            Destroy3Dobject();
            Destroy2Dobject();
        }

		/// <summary>
		/// The can-not-throw board is kept only while the round recorded by ShowBullSkullBoard is
		/// still current. Each round banner is kept only while the controller's matching flag is
		/// set.
		/// </summary>
		void CanselInvoke()
        {
			if (_BullskullRound != GJ.CurrentRound)
			{
				if (IsInvoking("PlayCanNotThrowSE"))
				{
					CancelInvoke("PlayCanNotThrowSE");
				}
			}

			if (!_TresureHuntGtl._TresureRound)
			{
				if (IsInvoking("ShowTreasureRoundImage"))
				{
					CancelInvoke("ShowTreasureRoundImage");
				}
			}

			if (!_TresureHuntGtl._SwitchRound)
			{
				if (IsInvoking("ShowSwitchRoundImage"))
				{
					CancelInvoke("ShowSwitchRoundImage");
				}
			}
		}

		/// <summary>
		/// Hides the round images that ShowSwitchRoundImage and ShowTreasureRoundImage leave
		/// active.
		/// </summary>
		public void ResetRoundImage()
        {
			_TresureRoundImage.SetActive(false);
			_SwitchRoundImage.SetActive(false);
        }

        /// <summary>
        /// GameObject.Destroy takes effect at the end of the frame, so the children stay enumerable
        /// during the loop.
        /// </summary>
        void Destroy3Dobject()
        {
            foreach (Transform child in _3Danimation._3DObjectSpawn.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
        }

        void Destroy2Dobject()
        {
			foreach (Transform child in _MessageSpawn.transform)
			{
				GameObject.Destroy(child.gameObject);
			}
        }

        void StartBGM()
        {
			Sound.PlayBGM(BGM.TreasureHuntChannel.BGM3);
        }

       void StopBGM()
        {
            Sound.StopBGM();
        }
	}

}
