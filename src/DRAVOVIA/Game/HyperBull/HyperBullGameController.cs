/*
 * Runs HyperBull scoring on top of the shared game flow, keeping one CricketCountUpGBPlayer per
 * player that holds score, hit keys and cached scores, all rebuilt whenever the game starts or
 * restarts. Each board hit adds a bull-based value to the current player's score and stores a
 * simplified key. On the first dart of every round after round 1, the score is cached first so a
 * round reverse can restore it. When the player changes, unthrown darts are added to a per-player
 * dart tally and the GUI is asked for the low-ton award. At game over, points per round over eight
 * rounds are computed and results are queued for upload, while CalculateRank is left for the GUI
 * to call when it shows results.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRAVOVIA.Game.HyperBull
{
	public class HyperBullGameController : BaseGameControllor
	{
		protected override void Start()
		{
			// Eight rounds matches the 8f divisor used in SetPPR80.
			TeldaDor.GM.GJ.MaxRound = 8;
			// Start runs once per Unity component, so this handler is attached once and is not
			// doubled by later starts or restarts.
			TeldaDor.GM.GJ.OnPlayerChange += this.OnPlayerChange;
			base.Start();
			// Init sizes its arrays from the current PlayerCount, and OnGameStart and
			// OnGameRestart repeat it so each new game drops the previous scores.
			this.Init();
		}

		protected override void OnGameStart()
		{
			base.OnGameStart();
			this.Init();
		}

		protected override void OnGameRestart()
		{
			base.OnGameRestart();
			this.Init();
		}

		/// <summary>
		/// Player and round indices are 1-based like GJ.CurrentPlayerIndex, and arrays are accessed
		/// with index - 1.
		/// </summary>
		private void Init()
		{
			this.mPlayerThrowCount = new int[TeldaDor.GM.GJ.PlayerCount];
            mThrowCount = 0;
            mPlayerIndex = 1;
            mRoundIndex = 1;
            
            InitScore();
		}

		/// <summary>
		/// Replaces every player object, so scores, key lists and cached scores all start empty.
		/// </summary>
		public void InitScore()
		{
			this.HyperBullGBplayer = new CricketCountUpGBPlayer[TeldaDor.GM.GJ.PlayerCount]; //改成 array

			for (int i = 0; i < this.HyperBullGBplayer.Length; i++)
			{
				this.HyperBullGBplayer[i] = new CricketCountUpGBPlayer();
			}
		}

		/// <summary>
		/// gThrow is the dart's number within the turn, and the tally counts every dart the tracked
		/// player throws during the game.
		/// </summary>
		protected override void OnBoardHit(int round, int gThrow, string key)
		{
			base.OnBoardHit(round, gThrow, key);
			this.mThrowCount = gThrow;
			this.mPlayerThrowCount[this.mPlayerIndex - 1]++;

			// Only the first dart of round 2 or later snapshots the score and stores it in the
			// reverse list under that round, so round 1 has no snapshot.
			if (mThrowCount == 1 && round != 1)
			{
				SetCacheScore();
                HyperBullGBplayer[mPlayerIndex - 1].AddReverseScoreList(round, HyperBullGBplayer[mPlayerIndex - 1].Score);
			}
			
			var score = TeldaDor.GM.GJ.GetScore(key);

            // Passes the score before this dart; SetPlayerScore adds the dart's value and writes
            // the total back.
            SetPlayerScore(round, mThrowCount, score, HyperBullGBplayer[TeldaDor.GM.GJ.CurrentPlayerIndex - 1].Score, key);
		}

		/// <summary>
		/// Records the award from the simplified keys that SetPlayerScore stored for this player's
		/// current round.
		/// </summary>
		protected override void OnTurnFinish()
		{
			this.GUI.Award.RecordAward(HyperBullGBplayer[TeldaDor.GM.GJ.CurrentPlayerIndex - 1].GetKeys(TeldaDor.GM.GJ.CurrentRound));
        }

		private void OnPlayerChange()
		{
			if (!TeldaDor.GM.GJ.ClickReverse)
			{
				// A turn that ended early counts its missing darts as thrown: after one dart,
				// skipCount is 3 - 1 = 2. mPlayerIndex and mRoundIndex still hold the outgoing
				// player and round here, so the low-ton award is checked for the turn that just
				// ended.
				if (this.mThrowCount < 3)
				{
					int skipCount = 3;
					skipCount -= this.mThrowCount;
					Log.i("skipCount:" + skipCount);
					this.mPlayerThrowCount[this.mPlayerIndex - 1] += skipCount;

					// 低調獎
					TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<DRAVOVIA.Game.UI.HyperBull.HyperBullGUIController>().SetLowTonAward(this.mPlayerIndex, this.mRoundIndex, CheckAward(mPlayerIndex, mRoundIndex));
				}
				this.mThrowCount = 0;
            }
            else
            {
                // A change caused by a reverse is treated as a full turn: no darts are padded, and
                // a following OnRoundReverse subtracts three from the tally.
                mThrowCount = 3;
            }

            // Updated only after the award check above, so these fields now describe the turn that
            // is starting.
            this.mPlayerIndex = TeldaDor.GM.GJ.CurrentPlayerIndex;
            this.mRoundIndex = TeldaDor.GM.GJ.CurrentRound;

            // Each award adds "id,count;" to the string, so award 3 earned twice gives "3,2;".
            string awardKeyString = string.Empty;
            Dictionary<int, int> awardCountEntity = this.GUI.Award.GetAllAwardCounts(this.mPlayerIndex);
            foreach (KeyValuePair<int, int> pair in awardCountEntity)
            {
                string key = pair.Key.ToString() + "," + pair.Value.ToString() + ";";
                awardKeyString += key;
                Log.i("award id " + pair.Key);
                Log.i("award count " + pair.Value);
            }
        }

        /// <summary>
        /// Takes the current turn's darts off the tally, never going below zero, then restores the
        /// cached score through ResetScore.
        /// </summary>
        protected override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);

            this.mPredictionScore = 0;
            this.mPlayerThrowCount[this.mPlayerIndex - 1] -= this.mThrowCount;
            if (this.mPlayerThrowCount[this.mPlayerIndex - 1] < 0)
            {
                this.mPlayerThrowCount[this.mPlayerIndex - 1] = 0;
            }
            this.mThrowCount = 0;
            ResetScore();
        }

        /// <summary>
        /// playerCount is used as a 1-based player index and roundCount as a round number; the
        /// result is true when that round's sum is 101 or more.
        /// </summary>
        public bool CheckAward(int playerCount, int roundCount)
        {
            if (TeldaDor.GM.GJ.GetPlayer(playerCount).SumOfRound(roundCount) >= 101)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Divides each player's total by the fixed eight rounds, so 640 points gives 80.0, and
        /// clears MPRPersent.
        /// </summary>
        public void SetPPR80()
        {
            for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i++)
            {
                int playerScore = TeldaDor.GM.GJ.GetPlayer(i).SumOfAllRound();
                TeldaDor.GM.GJ.GetPlayer(i).PPR80 = playerScore / 8f;
                Log.i(i + "player Score " + playerScore + " / 8.0");
                Log.i(i + "player PPR80%" + TeldaDor.GM.GJ.GetPlayer(i).PPR80);
                HyperBullGBplayer[i - 1].MPRPersent = 0;
            }
        }


        /// <summary>
        /// Every player starts at rank 1 and gains one for each player with a strictly higher
        /// Score. Scores 300, 500 and 500 give ranks 3, 1 and 1, so tied players share a rank. A
        /// lone player gets rank 0.
        /// </summary>
        public void CalculateRank()
		{
            for (int i = 0; i < TeldaDor.GM.GJ.PlayerCount; i++)
            {
                TeldaDor.GM.GJ.GetPlayer(i + 1).GBResult.Rank = 1;
            }
            if (TeldaDor.GM.GJ.PlayerCount == 1)
            {
                TeldaDor.GM.GJ.GetPlayer(1).GBResult.Rank = 0;
                return;
            }
            for (int i = 0; i < TeldaDor.GM.GJ.PlayerCount; i++)
            {
                CricketCountUpGBPlayer tirrerGameControllor = HyperBullGBplayer[i];
                for (int j = 0; j < TeldaDor.GM.GJ.PlayerCount; j++)
                {
                    CricketCountUpGBPlayer target = HyperBullGBplayer[j];
                    if (tirrerGameControllor.Score > target.Score)
                    {
                        TeldaDor.GM.GJ.GetPlayer(j + 1).GBResult.Rank++;
                    }
                }

            }
            for (int i = 0; i < TeldaDor.GM.GJ.PlayerCount; i++)
            {
                Log.i(TeldaDor.GM.GJ.GetPlayer(i + 1).GBResult.Rank);
            }
        }

        protected override void OnGameOver()
        {
            base.OnGameOver();

            this.SetPPR80();

			mGameCode = 505;
			// If the last turn ended early, no further player change will check it, so the low-ton
			// award is checked here.
			if (mThrowCount < 3)
			{
				TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<DRAVOVIA.Game.UI.HyperBull.HyperBullGUIController>().SetLowTonAward(this.mPlayerIndex, this.mRoundIndex, CheckAward(mPlayerIndex, mRoundIndex));
			}

			for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i++)
			{
				GBPlayer player = TeldaDor.GM.GJ.GetPlayer(i);
                string other = string.Empty;
                
                Log.i(i + "Playerscore" + HyperBullGBplayer[i-1].Score.ToString("F"));

                // Players with no dranetecId are left out of result upload, and so are all players
                // during a fake test.
                if ((this._FakeTest || player.PlayerEntiy.dranetecId.Equals(string.Empty)))
				{
					continue;
				}
				// The int score formatted with "F" carries two decimals, so 350 becomes 350.00.
				GBEntities.GBResultEntity gbResultEntity = new GBEntities.GBResultEntity(0, player.PlayerEntiy.dranetecId, this.mGameCode, TeldaDor.GM.GJ.PlayerCount, this.mScoreType, HyperBullGBplayer[i-1].Score.ToString("F"), string.Empty, other, "0", "0", "0", string.Empty, 0, 100);

				// Each result is attached to the player and queued on the network side, and the
				// GUI's ShowResult later starts the upload.
				TeldaDor.GM.GJ.GetPlayer(i).PrepareRusult(gbResultEntity);
				TeldaDor.GM.NM.GameNet.PrepareResult(player);
			}
		}

		private void SetCacheScore()
		{
            HyperBullGBplayer[mPlayerIndex - 1].SetCacheScore();
		}

		private void ResetScore()
		{
            HyperBullGBplayer[mPlayerIndex - 1].ResetScore();
		}

		/// <summary>
		/// Any dart whose hit area name contains "BULL" collapses to one fixed key, any other area
		/// whose name contains "1" collapses to a second key, and all other keys pass through
		/// unchanged.
		/// </summary>
		public string EasyKey(string hitarea, string key)
		{
			var area = TeldaDor.GM.GJ.GetAreaName(key).ToString();

			if (hitarea.Contains("BULL"))
			{
				key = "4.0@";
			}
			else if (area.Contains("1"))
			{
				key = "8.0@";
			}

			return key;
		}

		public string GetHitArea_CRCUP(int round, int throwCount)
        {
            return HyperBullGBplayer[TeldaDor.GM.GJ.CurrentPlayerIndex - 1].GetKey(round, throwCount);
		}

		/// <summary>
		/// Single bull scores 75, double bull 100, and any other area whose name contains "1"
		/// scores 50, each also playing the bull animation; other areas keep the score passed in.
		/// For example, 200 plus a single bull gives a stored Score of 275. The score list is keyed
		/// by CurrentRound, not by the round argument.
		/// </summary>
		public void SetPlayerScore(int round, int throwCount, int score, int tCurrentScore, string key)
		{
			var area = TeldaDor.GM.GJ.GetAreaName(key).ToString();
			if (area.Equals("Single_Bull"))
			{
				score = 75;
				TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<DRAVOVIA.Game.UI.HyperBull.HyperBullGUIController>().HitBull(score.ToString());
			}
			else if (area.Equals("Double_Bull"))
			{
				score = 100;
				TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<DRAVOVIA.Game.UI.HyperBull.HyperBullGUIController>().HitBull(score.ToString());
			}
			else if (area.Contains("1"))
			{
				score = 50;
				TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<DRAVOVIA.Game.UI.HyperBull.HyperBullGUIController>().HitBull(score.ToString());
			}

            string dart = TeldaDor.GM.GJ.GetDart(key);
            key = EasyKey(dart, key);
            
            HyperBullGBplayer[TeldaDor.GM.GJ.CurrentPlayerIndex - 1].AddKeyList(round, throwCount, key);

			tCurrentScore = tCurrentScore + score;
			Log.i("area:" + area);
			Log.i("key:" + key);
			Log.i("score:" + score);

            HyperBullGBplayer[TeldaDor.GM.GJ.CurrentPlayerIndex - 1].Score = tCurrentScore;
            HyperBullGBplayer[TeldaDor.GM.GJ.CurrentPlayerIndex - 1].AddScoreList(TeldaDor.GM.GJ.CurrentRound, key, 0, false, score);
		}

		/// <summary>
		/// index is 1-based.
		/// </summary>
		public CricketCountUpGBPlayer GetCricketCountUpGBPlayer(int index)
		{
			return this.HyperBullGBplayer[index-1];
		}

        /// <summary>
        /// The player, round and dart count of the turn in progress, with mThrowCount ranging from
        /// 0 to 3.
        /// </summary>
        private int mPlayerIndex;
        private int mRoundIndex;
        private int mThrowCount;
        /// <summary>
        /// The per-player dart tally, indexed by player - 1, including darts padded for turns that
        /// ended early.
        /// </summary>
        private int[] mPlayerThrowCount;

        #region HyperBull Field
        private float mPredictionScore;

        #endregion

        /// <summary>
        /// One entry per player, indexed by player - 1.
        /// </summary>
        public CricketCountUpGBPlayer[] HyperBullGBplayer;

        protected string mScoreType = "212";
    }
}
