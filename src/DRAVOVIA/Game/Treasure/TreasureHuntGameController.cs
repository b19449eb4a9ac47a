/*
 * Runs a treasure-hunt darts game on an 81-cell board. On start or restart it resets the turn
 * state, shuffles item types onto the GUI's cells and creates one TreasureHuntGBplayer per player.
 * Each board hit is matched to an unhit cell, and that cell's item changes the current player's
 * score, bull skulls or shields. Once every cell is hit, the game ends. Player changes advance the
 * round, set the treasure or switch round flags that the item effects read, and take per-player
 * snapshots that a round reverse restores.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using TeldaDor;
using static TeldaDor.GM;
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game.UI.Treasure;

namespace DRAVOVIA.Game.Treasure
{
	public class TreasureHuntGameController : BaseGameControllor {
		/// <summary>
		/// Passed as the score type in every result built by OnGameOver.
		/// </summary>
		protected string mScoreType = "213";
		public bool _NotSuffleMode ;
		public bool	_FakeAllTargetMode ;
		/// <summary>
		/// Read from the "AllTarget" configuration in Start and forced to false for a single player
		/// in Init; it selects MaxRound 1000 instead of 10.
		/// </summary>
		private bool	mAlltarget;


		public bool AllTartgetMode {
			get { return mAlltarget; }
		}

		private int mBeforePlayerIndex;
		private int mPlayerIndex;
		private int mRoundIndex;
		/// <summary>
		/// Throw number within the current turn. It is 0 after a player change, and 3 when a turn
		/// is auto-finished or restored by a reverse click, so OnPlayerChange then adds no missed
		/// throws.
		/// </summary>
		private int mThrowCount;
		/// <summary>
		/// Guard so the halving penalty runs at most once per turn, since both OnTurnFinish and
		/// OnPlayerChange call CheckHalf.
		/// </summary>
		private bool mCheckHalf;
		/// <summary>
		/// Set by ShieldGuard whenever a player's shield is used up, and cleared before each hit,
		/// so BullSkull can tell the GUI whether this throw's bull skull was blocked.
		/// </summary>
		private bool mShildGuard;

		private TreasureHuntGBplayer[] mTresureHuntGBPlayer;
		public TreasureHuntGBplayer[] TresureHuntGBPlayer {
			get { return mTresureHuntGBPlayer; }
		}

		/// <summary>
		/// Set by RoundEventCheck on each player change; at most one of the two flags is true at a
		/// time.
		/// </summary>
		public bool	_TresureRound;			
		public bool	_SwitchRound;
		/// <summary>
		/// Replaced by the GUI's cells in CreateTresureHuntBoard; GameEndCheck compares the hit
		/// count against this array's Length.
		/// </summary>
		private TresureHuntHitAreaItem[] _HitAreaItem = new TresureHuntHitAreaItem[81];


		#region create board data
		private TreasureHuntGUIController mTresureHuntGUI;
		private TreasureHuntGUIController _TresureHuntGUI {
			get { 
				if (mTresureHuntGUI == null) {
					mTresureHuntGUI = GJ.GameCtl.GUI.GetComponent<TreasureHuntGUIController> ();
				}
				return mTresureHuntGUI;
			}
		}

		/// <summary>
		/// Cell names, one for each of the 81 cells, indexed like _HitAreaItem; CheckHitArea
		/// matches incoming hit keys against them.
		/// </summary>
		private string[] HitareaList = {
			"2.3@","2.5@","2.6@","2.4@",				"9.1@","9.2@","8.2@","9.0@",				"7.1@","7.2@","8.4@","7.0@",
			"0.1@","0.5@","0.6@","0.3@",				"5.1@","5.4@","4.6@","5.2@",				"1.0@","1.3@","4.4@","1.1@",
			"11.1@","11.4@","8.6@","11.2@",				"6.2@","6.5@","6.6@","6.4@",				"9.3@","9.5@","9.6@","9.4@",
			"2.0@","2.2@","4.3@","2.1@",				"7.3@","7.5@","7.6@","7.4@",				"5.0@","5.5@","5.6@","5.3@",
			"0.0@","0.4@","4.5@","0.2@",				"10.3@","10.5@","10.6@","10.4@",			"3.0@","3.2@","4.2@","3.1@",
			"11.0@","11.5@","11.6@","11.3@",			"10.1@","10.2@","8.3@","10.0@",				"1.2@","1.5@","1.6@","1.4@",
			"6.1@","6.3@","8.5@","6.0@",				"3.3@","3.5@","3.6@","3.4@",				"8.0@"
		};
		#endregion

		/// <summary>
		/// Cells opened since the last CreateChase snapshot; OnRoundReverse un-hits exactly these.
		/// </summary>
		private List<TresureHuntHitAreaItem> OpenHitAreaList = new List<TresureHuntHitAreaItem>();



		protected override void 	Start () {
			// In fake test mode the inspector value overwrites the configuration before it is
			// read.
			if (_FakeTest) {
				GJ.AddConfigur("AllTarget", _FakeAllTargetMode);
			}
			mAlltarget = GJ.GetConfigur<bool>("AllTarget");
		

			GJ.OnPlayerChange += OnPlayerChange;
			base.Start ();		
			Init ();
		}


		protected override void OnGameStart ()
		{
			base.OnGameStart ();
			Init ();
		}


		protected override void OnGameRestart ()
		{
			base.OnGameRestart ();
			Init ();
		}


		/// <summary>
		/// Shared by Start, OnGameStart and OnGameRestart. mAlltarget is cleared for a single
		/// player before MaxRound is chosen, and the board is rebuilt before the players are
		/// recreated.
		/// </summary>
		private void	Init () {
			if (GJ.PlayerCount == 1) {
				mAlltarget = false;
			}
			if (AllTartgetMode) {
				GJ.MaxRound = 1000;
			} else {
				GJ.MaxRound = 10;
			}
			mThrowCount = 0;
			mBeforePlayerIndex = mPlayerIndex = 1;
			mRoundIndex = 1;
			mCheckHalf = false;
			mShildGuard = false;
			_TresureRound = _SwitchRound = false;

			CreateTresureHuntBoard ();
			CreatePlayerData ();

			_TresureHuntGUI.ResetRoundImage ();
		}
		private void	CreatePlayerData () {
			mTresureHuntGBPlayer = new TreasureHuntGBplayer[GJ.PlayerCount];
			int score = 0;
			// Multiplayer games start every player at 500; a single player starts at 0.
			if (GJ.PlayerCount > 1) {
				score = 500;
			}
			for (int i = 0; i < mTresureHuntGBPlayer.Length; i++) {
				mTresureHuntGBPlayer[i] = new 	TreasureHuntGBplayer(score, i + 1);
			}
		}

		protected override void	OnBoardHit (int round, int gThrow, string key)
		{
			base.OnBoardHit (round, gThrow, key);

			mThrowCount = gThrow;
			mShildGuard = false;
			mCheckHalf = false;
			TreasureHuntGBplayer tp = TresureHuntGBPlayer[mPlayerIndex-1];
			// On the first throw of a turn, every player is snapshotted and the open list is
			// cleared before the hit applies, so a reverse returns to the start of the turn.
			if (mThrowCount == 1) {
				CreateChase ();

			}
			tp.CurrentThrowCount ();
			TresureHuntHitAreaItem item = CheckHitArea (key);
			TresureHuntGBPlayer [mPlayerIndex-1].HitKey = key;
			// A null item means no unhit cell matched, which includes a cell that was already hit.
			if (item == null) {
				tp.HitKey = "MISS@";

			} else {
				OpenHitAreaList.Add (item);
				// Marking a hit makes CheckHalf skip the halving penalty for this turn.
				tp.HitArea = true;
				CheckItemEvent (item);
				GameEndCheck ();
			}
		}


		protected override void OnTurnFinish () {
			base.OnTurnFinish ();
			CheckHalf (mPlayerIndex);
		}

		private void	OnPlayerChange () {
			if (!GJ.ClickReverse) {
				// Throws not taken are counted as thrown. If the turn had no throws at all, the
				// snapshot is taken here because OnBoardHit never did it. A turn with no cell hit
				// is then halved.
				if (mThrowCount < 3) {
					if (mThrowCount <= 0) {
						CreateChase ();
					}
					int gMissCount = 3;
					gMissCount = gMissCount - mThrowCount;
					TresureHuntGBPlayer[mPlayerIndex-1].ThrowCount += gMissCount;

					CheckHalf (mPlayerIndex);
				}	
				// These are reset after CheckHalf so that the next player can be penalized.
				mThrowCount = 0;
				mCheckHalf = false;
				mShildGuard = false;
			} else {
				// A reverse click restores the current player's snapshot and lets them play again.
				mThrowCount = 3;
				TresureHuntGBPlayer[GJ.CurrentPlayerIndex - 1].ReverseRound ();
				TresureHuntGBPlayer[GJ.CurrentPlayerIndex - 1].GamePlay =  true;	

			}

			// Recomputes GamePlay from the bull skull count before mPlayerIndex moves to the new
			// player.
			CheckHaveBullSkullPlayer (GJ.CurrentPlayerIndex);
			mPlayerIndex = GJ.CurrentPlayerIndex;
			mRoundIndex = GJ.CurrentRound;
			TresureHuntGBPlayer[mPlayerIndex-1].ResetThrowCount	();

			// Uses the round index assigned just above.
			RoundEventCheck ();

			_TresureHuntGUI.DestroyObjects ();
			// Banners are reset and shown only when player 1 starts, which is the start of a
			// round.
			if (GJ.CurrentPlayerIndex == 1) {
				_TresureHuntGUI.ResetRoundImage ();

				if (_TresureRound) {
					_TresureHuntGUI.ShowTresureRound ();
				} 
				if (_SwitchRound) {
					_TresureHuntGUI.ShowSwitchRound ();
				}
			}

			// A player holding a bull skull skips the turn, which finishes automatically after 0.5
			// seconds.
			if (!TresureHuntGBPlayer[mPlayerIndex-1].GamePlay) {
				Log.i ("not game play");

				_TresureHuntGUI.ShowBullSkullBoard ();
				Invoke ("AutoTurnFinish", 0.5f);
			}

		}


		/// <summary>
		/// With mThrowCount at 3, the next OnPlayerChange adds no missed throws and no halving. One
		/// bull skull is removed without a shield check, so a player holding two skips two turns.
		/// </summary>
		private void	AutoTurnFinish () {
			mThrowCount = 3;
			TresureHuntGBPlayer[mPlayerIndex-1].DeleteBullskull ();

			GJ.OnTurnFinish.Invoke();

		}


		/// <summary>
		/// Checks the trasure round.
		/// </summary>
		private void RoundEventCheck () {
			// Rounds 3, 6, …, 48 are treasure rounds and rounds 4, 7, …, 49 are switch rounds; for
			// example, round 9 is a treasure round and round 10 a switch round. Every other round,
			// including all rounds from 50 on, has neither flag.
			_TresureRound = _SwitchRound = false;
			switch (mRoundIndex) {
			case 3:
			case 6:
			case 9:
			case 12:
			case 15:
			case 18:
			case 21:
			case 24:
			case 27:
			case 30:
			case 33:
			case 36:
			case 39:
			case 42:
			case 45:
			case 48:
				_TresureRound = true;
				break;
			case 4:
			case 7:
			case 10:
			case 13:
			case 16:
			case 19:
			case 22:
			case 25:
			case 28:
			case 31:
			case 34:
			case 37:
			case 40:
			case 43:
			case 46:
			case 49:
				_SwitchRound = true;
				break;
			}
		}

		/// <summary>
		/// Creates the chase.
		/// </summary>
		private void	CreateChase  () {
			// Snapshots every player and forgets previously opened cells, so a later reverse only
			// undoes hits made after this point.
			mBeforePlayerIndex = mPlayerIndex;
			foreach (TreasureHuntGBplayer item in TresureHuntGBPlayer) {
				item.MakeChase ();
			}
			OpenHitAreaList.Clear ();
		}

		/// <summary>
		/// Updates whether the player may play, based on the bull skulls held.
		/// </summary>
		/// <param name="index">Player index.</param>
		private void	CheckHaveBullSkullPlayer (int index) {
			TresureHuntGBPlayer[index - 1].CheckGamePlay ();
		}

		protected override void OnRoundReverse (List<string> keys) {
			base.OnRoundReverse(keys);

			mShildGuard = false;
			mCheckHalf = false;
			mThrowCount = 0;

			// Cells are un-hit before players are restored; both rely on the snapshot that
			// CreateChase took.
			foreach (TresureHuntHitAreaItem item in OpenHitAreaList) {
				item.ReverseHitArea ();
			}
			foreach (TreasureHuntGBplayer item in TresureHuntGBPlayer) {
				item.ReverseRound();
			}
		}

		/// <summary>
		/// Calculates the rank.
		/// </summary>
		public void	CalculateRank () {
			// Each player's rank is 1 plus the number of players with a strictly higher score:
			// scores 500, 300, 300 give ranks 1, 2, 2. A single player gets rank 0.
			for (int i = 0; i < GJ.PlayerCount; i++) {
				GJ.GetPlayer(i+1).GBResult.Rank = 1;
			}
			if (GJ.PlayerCount == 1) {
				GJ.GetPlayer(1).GBResult.Rank = 0;
				return;
			}
			for (int i = 0; i < GJ.PlayerCount; i++) {
				TreasureHuntGBplayer player = TresureHuntGBPlayer [i];
				for (int j = 0; j < GJ.PlayerCount; j++) {
					TreasureHuntGBplayer player1 = TresureHuntGBPlayer [j];
					GBPlayer p = GJ.GetPlayer (j + 1);
					if (player.Score > player1.Score) {
						p.GBResult.Rank ++;
					}
				}
			}

			int count = 0;
			for (int i = 0; i < GJ.PlayerCount; i++) {
				TreasureHuntGBplayer player = TresureHuntGBPlayer [i];
				player.Rank = GJ.GetPlayer (i + 1).GBResult.Rank;
				Log.i ("Rank:" + GJ.GetPlayer (i + 1).GBResult.Rank);
				Log.i ("Score:" + player.Score);
				if (GJ.GetPlayer (i + 1).GBResult.Rank == 1) {
					count++;
				}
			}

			// When first place is shared, every player other than the current one gets rank 2, or
			// rank 3 with four players, in the TreasureHuntGBplayer objects only. For example,
			// scores 500, 500, 200, 100 with player 1 current give player objects 1, 3, 3, 3,
			// while the GBResult ranks stay 1, 1, 3, 4.
			if (count > 1) {
				int rank = 2;
				if (GJ.PlayerCount == 4) {
					rank = 3;
				}

				for (int i = 0; i < GJ.PlayerCount; i++) {
					if (mPlayerIndex == i + 1) {
						continue;
					}
					TreasureHuntGBplayer player = TresureHuntGBPlayer[i];
					player.Rank = rank;
				}
			}

		}

		/// <summary>
		/// Raises the game over event.
		/// </summary>
		protected override void OnGameOver ()
		{
			base.OnGameOver ();
			mGameCode = 506;

			// Only a single-player game reports its score; "F" formatting gives two decimals, so
			// 1200 becomes "1200.00".
			int shareScore = TresureHuntGBPlayer [0].Score;
			if (GJ.PlayerCount != 1) {
				shareScore = 0;
			}

			for (int j = 1; j <= GJ.PlayerCount; j++) {
				GBPlayer player = GJ.GetPlayer (j);
				// Players with an empty dranetecId, and every player in fake test mode, get no result.
				if (_FakeTest || player.PlayerEntiy.dranetecId == string.Empty) {
					continue;
				}
				GBEntities.GBResultEntity result = new GBEntities.GBResultEntity 
				(0, player.PlayerEntiy.dranetecId, 
					mGameCode, GJ.PlayerCount, mScoreType, shareScore.ToString("F"), string.Empty, string.Empty,
					"0", "0", "0", string.Empty, 0, 100);

				GJ.GetPlayer(j).PrepareRusult (result);
				NM.GameNet.PrepareResult (player);
			}
		}



		/// <summary>
		/// Checks the throw area.
		/// </summary>
		/// <param name="key">Hit area key.</param>
		private TresureHuntHitAreaItem	CheckHitArea (string key) {
			TresureHuntHitAreaItem item = null;
			// The key "4.0@" is matched as "8.0@".
			if (key.Equals ("4.0@")) {
				key = "8.0@";
			}
			Log.i ("key:" + key);
			// Already-hit cells are skipped, so every unhit cell with this name is marked hit and
			// the last match is returned.
			foreach (TresureHuntHitAreaItem comparingItem in _HitAreaItem) {
				if (comparingItem._Hit) {
					continue;
				}
				if (comparingItem.HitareaName.Equals (key)) {
					item = comparingItem;
					comparingItem.HitArea ();
				}
			}
			Log.i ("Hitareaitem:" + item);
			return item;
		}

		public void	GameEndCheck () {
			int count = 0;
			foreach (TresureHuntHitAreaItem comparingItem in _HitAreaItem) {
				if (comparingItem._Hit) {
					count++;
				}
			}
			// The game ends once every cell has been hit.
			if (count >= _HitAreaItem.Length) {
				GJ.OverGame ();
			}
			
		}

		/// <summary>
		/// Creates the tresure hunt board.
		/// </summary>
		public void CreateTresureHuntBoard () {
			// Item types are assigned by walking positions 0–80 through Checkarea, which holds
			// each type until the next threshold, and each type is placed at the shuffled cell
			// indexs[i]. In multiplayer, positions 0–19 hold box_1, 20–29 box_2, 30–39 box_3,
			// 40–46 box_5, and so on down to shields at 79–80.
			TreasureHuntHitArea item = TreasureHuntHitArea.Treasure_box_1;

			_HitAreaItem = _TresureHuntGUI.GetHitAreaItem ();
			int[] indexs = CreateRandomNumbers ();
			for (int i = 0; i < 81; i++) {
				item = Checkarea (i, item);
				// A cell's name comes from the same shuffled index as its slot, so each name stays
				// fixed to its cell while the item types move between cells.
				_HitAreaItem [indexs[i]].Init (item, HitareaList [indexs[i]]);
			}
		}

		/// <summary>
		/// Checkareas the item.
		/// </summary>
		/// <param name="i">The index.</param>
		/// <param name="item">Item.</param>
		private TreasureHuntHitArea Checkarea(int i, TreasureHuntHitArea item) {
			// The single-player layout has no Knife or Sword and gives the extra cells to Diamond,
			// Gold, Bomb and BULL_skull. At every position not listed, the incoming type is
			// returned unchanged.
			if (GJ.PlayerCount == 1) {
				switch (i) {
				case 20:
					item = TreasureHuntHitArea.Treasure_box_2;
					break;
				case 30:
					item = TreasureHuntHitArea.Treasure_box_3;
					break;
				case 40:
					item = TreasureHuntHitArea.Treasure_box_5;
					break;
				case 47:
					item = TreasureHuntHitArea.Diamond;
					break;
				case 51:
					item = TreasureHuntHitArea.Gold;
					break;
				case 55:
					item = TreasureHuntHitArea.White_skull;
					break;
				case 63:
					item = TreasureHuntHitArea.Purple_skull;
					break;
				case 69:
					item = TreasureHuntHitArea.Red_sukll;
					break;
				case 73:
					item = TreasureHuntHitArea.Bomb;
					break;
				case 76:
					item = TreasureHuntHitArea.BULL_skull;
					break;

				case 79:
					item = TreasureHuntHitArea.Shield;
					break;
				}
			} else {
				switch (i) {
				case 20:
					item = TreasureHuntHitArea.Treasure_box_2;
					break;
				case 30:
					item = TreasureHuntHitArea.Treasure_box_3;
					break;
				case 40:
					item = TreasureHuntHitArea.Treasure_box_5;
					break;
				case 47:
					item = TreasureHuntHitArea.Diamond;
					break;
				case 50:
					item = TreasureHuntHitArea.Gold;
					break;
				case 53:
					item = TreasureHuntHitArea.White_skull;
					break;
				case 61:
					item = TreasureHuntHitArea.Purple_skull;
					break;
				case 67:
					item = TreasureHuntHitArea.Red_sukll;
					break;
				case 71:
					item = TreasureHuntHitArea.Bomb;
					break;
				case 73:
					item = TreasureHuntHitArea.BULL_skull;
					break;
				case 75:
					item = TreasureHuntHitArea.Knife;
					break;
				case 77:
					item = TreasureHuntHitArea.Sword;
					break;
				case 79:
					item = TreasureHuntHitArea.Shield;
					break;
				}
			}
			
			
			return item;
		}

		/// <summary>
		/// Creates the random numbers.
		/// </summary>
		/// <returns>The random numbers.</returns>
		private int[] CreateRandomNumbers () {
			if (_NotSuffleMode) {
				int[] non = new int[81];
				for (int i = 0; i < 81; i++) {
					non [i] = i;
				}
				return non;
			}
			// Ordering by random Guids yields a permutation of 0–80; Take(81) keeps all of them.
			var numbers = Enumerable.Range(0, 81).OrderBy(n => Guid.NewGuid()).Take(81).ToArray();

			return numbers;
		}

		/// <summary>
		/// Checks the item event.
		/// </summary>
		/// <param name="HitAreaItem">Hit area item.</param>
		private void CheckItemEvent(TresureHuntHitAreaItem HitAreaItem) {
			Log.i("ItemType:" + HitAreaItem._Itemtype);
			switch (HitAreaItem._Itemtype) {
				case TreasureHuntHitArea.Treasure_box_1:
					TresureBox(100);
					break;
				case TreasureHuntHitArea.Treasure_box_2:
					TresureBox(200);
					break;
				case TreasureHuntHitArea.Treasure_box_3:
					TresureBox(300);
					break;
				case TreasureHuntHitArea.Treasure_box_5:
					TresureBox(500);
					break;
				case TreasureHuntHitArea.Diamond:
					TresureBox(1000);
					break;
				case TreasureHuntHitArea.Gold:
					Gold();
					break;
				case TreasureHuntHitArea.White_skull:
					Skull(100);
					break;
				case TreasureHuntHitArea.Purple_skull:
					Skull(300);
					break;
				case TreasureHuntHitArea.Red_sukll:
					Skull(500);
					break;
				case TreasureHuntHitArea.BULL_skull:
				// In single-player mode a bull skull ends the game unless CheckGameOver can use up
				// a shield.
				if (GJ.PlayerCount == 1) {
					BullSkull ();
					if (CheckGameOver()) {
						GJ.OverGame();
					}
				} else {
						BullSkull();
				}
					break;
			case TreasureHuntHitArea.Bomb:
				Skull (1000);
					break; 
				case TreasureHuntHitArea.Knife:
					if(_SwitchRound) {
						SwitchKnife(300);
					} else {
						Knife(300);
					}
					break;
				case TreasureHuntHitArea.Sword:
					if(_SwitchRound) {
						SwitchKnife(600);
					} else {
						Knife(600);
					}
					break;
				case TreasureHuntHitArea.Shield:
					Shield();
					break; 
			}
		}

		/// <summary>
		/// Trasures the box.
		/// </summary>
		/// <param name="score">Score.</param>
		private void TresureBox(int score) {
			// A treasure round doubles the applied amount but not the displayed one. A switch
			// round negates both, so AdditionScore may let a shield absorb the loss. For example,
			// box_2 in a treasure round applies +400 and shows 200.
			int shormalScore = score;
			if (_TresureRound) {
				score *= 2;
			}

			if (_SwitchRound) {
				score *= -1;
				shormalScore *= -1;
			}
			TresureHuntGBPlayer[mPlayerIndex-1].AdditionScore(score);

			_TresureHuntGUI.HitChest (shormalScore);
		}

		/// <summary>
		/// Applies the gold item to the current player's score.
		/// </summary>
		private void Gold() {
			// The score is set directly, with no shield check or clamping: 500 becomes 2000 in a
			// treasure round, 250 in a switch round and 1000 otherwise. In a switch round, one
			// shield is used up instead and the score stays as it was.
			bool switchround = false;
			TreasureHuntGBplayer player = TresureHuntGBPlayer[mPlayerIndex-1];
			int score = player.Score;
			if (_TresureRound) {
				score *= 4;
			} else if (_SwitchRound) {
				score /= 2;
				switchround = true;
				if (player.ShildItemCount >= 1) {
					player.ChangeShildCount (-1);
					score = player.Score;
				}
			} else {
				score *= 2;
			}

			player.Score = score;

			_TresureHuntGUI.HitGold (switchround);
		}

		/// <summary>
		/// Skull the specified score.
		/// </summary>
		/// <param name="score">Score.</param>
		private void Skull(int score) {
			// Skulls subtract outside switch rounds and add during them, and a treasure round
			// doubles the applied amount. For example, a purple skull in a treasure round applies
			// −600 and shows −300; AdditionScore lets a shield absorb a loss and stops the score
			// at 0.
			int shormalScore = score;
			if (_TresureRound) {
				score *= 2;
			}
			if (!_SwitchRound) {
				score *= -1;
				shormalScore *= -1;
			}

			TresureHuntGBPlayer[mPlayerIndex-1].AdditionScore(score);

			_TresureHuntGUI.HitSkull(shormalScore);
		}

		/// <summary>
		/// Bulls the skull.
		/// </summary>
		private void BullSkull() {
			// ChangeBullSkullCount does nothing with a single player. Otherwise a shield may
			// absorb the skull, and that use of the shield sets mShildGuard through ShieldGuard
			// before the GUI reads it.
			TresureHuntGBPlayer[mPlayerIndex-1].ChangeBullSkullCount(1);

			if (GJ.PlayerCount != 1) {
				_TresureHuntGUI.HitBullSkull (mShildGuard);
			} else {
				_TresureHuntGUI.HitBullSkull (true);
			}
		}

		/// <summary>
		/// Using up one shield lets the single player survive the bull skull.
		/// </summary>
		private bool CheckGameOver() {
			TreasureHuntGBplayer tp = TresureHuntGBPlayer[mPlayerIndex-1];
			if (tp.ShildItemCount >= 1) {
				tp.ChangeShildCount(-1);
				return false;
			}
			return true;
		}


		/// <summary>
		/// Checks the half.
		/// </summary>
		private void CheckHalf(int index) {
			// Runs once per turn and skips players who are sitting out with a bull skull. HitArea
			// is cleared by ResetThrowCount on each player change.
			if (mCheckHalf) {
				return;
			}
			mCheckHalf = true;

			TreasureHuntGBplayer tp = TresureHuntGBPlayer[index-1];
			if (!tp.GamePlay) {
				return;
			}
			if (!tp.HitArea) {
				Half (index);
			
			}
		}
		private void Half (int index) {
			int score = TresureHuntGBPlayer[index-1].Score;
			// Integer division rounds down: 501 becomes 250.
			score /= 2;
			TresureHuntGBPlayer[index-1].Score = score;

			_TresureHuntGUI.ShowHalfMessage ();
		}
			
		/// <summary>
		/// Drains the score.
		/// </summary>
		/// <param name="score">Score.</param>
		private void Knife(int score) {
			// The thrower's rank selects the table, and each victim's rank indexes it; a treasure
			// round doubles each amount. DrainScore returns what was actually taken, which is 0
			// when shielded and capped at the victim's score. For example, a knife thrown at rank
			// 1 drains 150 and 100 from ranks 2 and 3, and the thrower gains 250.
			CalculateRank ();
			TreasureHuntGBplayer player = TresureHuntGBPlayer[mPlayerIndex- 1];;
			int[] downScoreList = CreateDownScoreList (player.Rank, score);

			int returnScore = 0;
			int[] drainArray = new int[GJ.PlayerCount];
			bool[] additionList = new bool[GJ.PlayerCount];

			for (int i=0; i < GJ.PlayerCount; i++) {
				TreasureHuntGBplayer otehrplayer = TresureHuntGBPlayer[i];
				if (mPlayerIndex == i + 1) {
					continue;
				}
				int subScore = downScoreList [otehrplayer.Rank-1];
				if (_TresureRound) {
					subScore *= 2;
				}
				_TresureHuntGUI.PlaySwordEffect (i);

				int returnvalue = otehrplayer.DrainScore (subScore);
				returnScore += returnvalue;
				drainArray [i] = returnvalue;
				additionList [i] = false;
			}
			player.AdditionScore (returnScore);
			drainArray[mPlayerIndex-1] = returnScore;
			additionList[mPlayerIndex-1] = true;
			_TresureHuntGUI.CreateDrainArray (drainArray, additionList);
			// Recomputed so the ranks reflect the drained scores.
			CalculateRank ();

			// A score of 300 marks a knife; any other score plays the sword effect.
			if (score == 300) {
				_TresureHuntGUI.HitKnife ();
			} else {
				_TresureHuntGUI.HitSword ();
			}
		}

		/// <summary>
		/// The thrower loses the amount, capped at their own score, and every other player gains an
		/// equal share by integer division. For example, a sword of 600 with a score of 400 among
		/// four players gives −400 to the thrower and +133 to each of the others.
		/// </summary>
		private void	SwitchKnife (int score) {
			CalculateRank ();
			TreasureHuntGBplayer player = TresureHuntGBPlayer[mPlayerIndex-1];

			int subScore = score;
			int dropScore = score * (-1);
			if (player.Score < score) {
				subScore = player.Score;
				dropScore = subScore * (-1);
			} 

			subScore /= (GJ.PlayerCount - 1);
			int[] drainArray = new int[GJ.PlayerCount];
			bool[] additionList = new bool[GJ.PlayerCount];

			player.AdditionScore (dropScore);
			_TresureHuntGUI.PlaySwordEffect (mPlayerIndex-1);
			drainArray[mPlayerIndex-1] = dropScore;
			additionList[mPlayerIndex-1] = false;
			for (int i = 0; i < GJ.PlayerCount; i++) {
				TreasureHuntGBplayer otehrplayer = TresureHuntGBPlayer[i];
				if (mPlayerIndex == i + 1) {
					continue;
				}
				otehrplayer.AdditionScore (subScore);
				drainArray [i] = subScore;
				additionList [i] = true;
			}
			_TresureHuntGUI.CreateDrainArray (drainArray, additionList);
			if (score == 300) {
				_TresureHuntGUI.HitKnife ();
			} else {
				_TresureHuntGUI.HitSword ();
			}
		}

		/// <summary>
		/// Creates the list of scores drained from each rank.
		/// </summary>
		private int[] 	CreateDownScoreList (int rank, int score) {
			// The entry at the thrower's own rank is 0, and a rank outside 1–4 leaves every entry
			// at 0.
			int[] dropScoreList = new int[4];
			if (score == 300) {
				switch (rank) {
				case 1: dropScoreList = new int[4]{0, 150, 100, 50}; break;
				case 2: dropScoreList = new int[4]{150, 0, 100, 50}; break;
				case 3: dropScoreList = new int[4]{150, 100, 0, 50}; break;
				case 4: dropScoreList = new int[4]{150, 100, 50, 0}; break;
				}
			} else {
				switch (rank) {
				case 1: dropScoreList = new int[4]{0, 300, 200, 100}; break;
				case 2: dropScoreList = new int[4]{300, 0, 200, 100}; break;
				case 3: dropScoreList = new int[4]{300, 200, 0, 100}; break;
				case 4: dropScoreList = new int[4]{300, 200, 100, 0}; break;
				}
			}

			return dropScoreList;
		}

		/// <summary>
		/// Called back by a player object whenever one of its shields is used up.
		/// </summary>
		public void	ShieldGuard (int playerIndex) {
			mShildGuard = true;

			_TresureHuntGUI.PlayShildEffect (playerIndex - 1);
		}

		private void Shield() {
			// A positive change does not trigger ShieldGuard.
			TresureHuntGBPlayer[mPlayerIndex-1].ChangeShildCount(1);

			_TresureHuntGUI.HitShild ();
		}

	}
}
