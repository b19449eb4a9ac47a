/*
 * Runs an eight-round count-up game and tracks how many darts each player has thrown so it can
 * project a final score from the running total. Board hits, player changes and round reverses each
 * update the throw counts and then recompute that projection. A turn that ends with fewer than
 * three darts is padded to three throws and checked for a low-ton award. At game over it computes
 * PPR80 and ranks, and it queues one result entity per player that has a network id.
 */
using System.Collections.Generic;
using TeldaDor;

namespace DRAVOVIA.Game.CountUp
{
    public class CountUpGameController : BaseGameControllor
    {
        /// <summary>
        /// One-based player and round that the throw counts and award checks refer to. They still
        /// name the outgoing player when OnPlayerChange begins.
        /// </summary>
        int mPlayerIndex;
        int mRoundIndex;
        /// <summary>
        /// Darts thrown in the current turn, taken from gThrow on each hit and compared against 3.
        /// </summary>
        int mThrowCount;
        /// <summary>
        /// Total throws per player, indexed by player number minus one. Skipped darts count as
        /// thrown.
        /// </summary>
        int[] mPlayerThrowCount;
        float mPredictionScore;
        protected string mScoreType = "201";

        protected override void Start()
        {
            // The eight-round limit matches the /8 in SetPPR80 and the 8 × 3 = 24 throws in
            // SetPredictionScore.
            GM.GJ.MaxRound = 8;
            GM.GJ.OnPlayerChange += OnPlayerChange;
            base.Start();
            Init();
        }

        protected override void OnGameStart()
        {
            base.OnGameStart();
            Init();
        }

        protected override void OnGameRestart()
        {
            base.OnGameRestart();
            Init();
        }

        void Init()
        {
            mPlayerThrowCount = new int[GM.GJ.PlayerCount];
            mThrowCount = 0;
            mPlayerIndex = 1;
            mRoundIndex = 1;
        }

        protected override void OnBoardHit(int round, int gThrow, string key)
        {
            base.OnBoardHit(round, gThrow, key);
            mThrowCount = gThrow;
            mPlayerThrowCount[mPlayerIndex - 1]++;
            SetPredictionScore(GM.GJ.CurrentPlayer.SumOfAllRound(), mPlayerThrowCount[mPlayerIndex - 1]);
        }

        void OnPlayerChange()
        {
            if (!GM.GJ.ClickReverse)
            {
                // Fewer than three darts means the turn ended early. The missing darts are counted
                // as thrown, so one dart thrown adds 2. This runs before mPlayerIndex is updated,
                // so it charges the outgoing player and checks the low-ton award for that player's
                // round.
                if (mThrowCount < 3)
                {
                    int skipCount = 3;
                    skipCount -= mThrowCount;
                    Log.i("skipCount:" + skipCount);
                    mPlayerThrowCount[mPlayerIndex - 1] += skipCount;
                    GM.GJ.GameCtl.GUI.GetComponent<DRAVOVIA.Game.UI.CountUp.CountUpGUIController>().SetLowTonAward(mPlayerIndex, mRoundIndex, CheckAward(mPlayerIndex, mRoundIndex));
                }
                mThrowCount = 0;
            }
            else
            {
                // After a reverse the turn is treated as full, so a following OnRoundReverse
                // removes three throws from the count.
                mThrowCount = 3;
            }
            mPlayerIndex = GM.GJ.CurrentPlayerIndex;
            mRoundIndex = GM.GJ.CurrentRound;
            foreach (KeyValuePair<int, int> akv in GUI.Award.GetAllAwardCounts(mPlayerIndex))
            {
                Log.i("award id " + akv.Key);
                Log.i("award count " + akv.Value);
            }
            SetPredictionScore(GM.GJ.CurrentPlayer.SumOfAllRound(), mPlayerThrowCount[mPlayerIndex - 1]);
        }

        protected override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);
            mPredictionScore = 0f;
            // Removes the darts of the undone turn from the player's total and clamps the result
            // at zero.
            mPlayerThrowCount[mPlayerIndex - 1] -= mThrowCount;
            if (mPlayerThrowCount[mPlayerIndex - 1] < 0)
            {
                mPlayerThrowCount[mPlayerIndex - 1] = 0;
            }
            mThrowCount = 0;
            SetPredictionScore(GM.GJ.CurrentPlayer.SumOfAllRound(), mPlayerThrowCount[mPlayerIndex - 1]);
        }

        /// <summary>
        /// True when the player's score for that round is 101 or more. Both arguments are one-based
        /// indices passed to GetPlayer and SumOfRound.
        /// </summary>
        public bool CheckAward(int playerCount, int roundCount)
        {
            return GM.GJ.GetPlayer(playerCount).SumOfRound(roundCount) >= 101;
        }

        /// <summary>
        /// Projects the eight-round total by scaling the average per throw to 24 throws. For
        /// example, 120 points after 6 throws gives 20 × 24 = 480. Zero throws gives 0.
        /// </summary>
        public void SetPredictionScore(int score, int throwCount)
        {
            if (throwCount == 0)
            {
                mPredictionScore = 0f;
            }
            else
            {
                mPredictionScore = (float)score / throwCount * 24f;
                Log.i("(PredictionScore)" + mPredictionScore + " = (score)" + score + " / (throwCount)" + throwCount + "× 24");
            }
        }

        public string GetPredictionScore()
        {
            return UnityEngine.Mathf.FloorToInt(mPredictionScore).ToString();
        }

        /// <summary>
        /// Points per round over the fixed eight rounds, so 400 points gives 50.
        /// </summary>
        public void SetPPR80()
        {
            for (int i = 1; i <= GM.GJ.PlayerCount; i++)
            {
                int score = GM.GJ.GetPlayer(i).SumOfAllRound();
                GM.GJ.GetPlayer(i).PPR80 = score / 8f;
                Log.i(i + "player Score " + score + " / 8.0");
                Log.i(i + "player PPR80%" + GM.GJ.GetPlayer(i).PPR80);
            }
        }

        /// <summary>
        /// Each player's rank is 1 plus the number of players with a strictly higher total, so tied
        /// players share a rank. Totals of 500, 400 and 400 give ranks 1, 2 and 2. A lone player
        /// gets rank 0.
        /// </summary>
        public void CalculateRank()
        {
            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                GM.GJ.GetPlayer(i + 1).GBResult.Rank = 1;
            }
            if (GM.GJ.PlayerCount == 1)
            {
                GM.GJ.GetPlayer(1).GBResult.Rank = 0;
                return;
            }
            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                GBPlayer player = GM.GJ.GetPlayer(i + 1);
                for (int j = 0; j < GM.GJ.PlayerCount; j++)
                {
                    GBPlayer other = GM.GJ.GetPlayer(j + 1);
                    if (player.SumOfAllRound() > other.SumOfAllRound())
                    {
                        other.GBResult.Rank++;
                    }
                }
            }
            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                Log.i(GM.GJ.GetPlayer(i + 1).GBResult.Rank);
            }
        }

        protected override void OnGameOver()
        {
            base.OnGameOver();
            SetPPR80();
            mGameCode = 401;
            // No player change follows the final turn, so a short last turn gets its low-ton check
            // here.
            if (mThrowCount < 3)
            {
                GM.GJ.GameCtl.GUI.GetComponent<DRAVOVIA.Game.UI.CountUp.CountUpGUIController>().SetLowTonAward(mPlayerIndex, mRoundIndex, CheckAward(mPlayerIndex, mRoundIndex));
            }
            for (int i = 1; i <= GM.GJ.PlayerCount; i++)
            {
                GBPlayer player = GM.GJ.GetPlayer(i);
                string awards = string.Empty;
                foreach (KeyValuePair<int, int> akv in GUI.Award.GetAllAwardCounts(i))
                {
                    string award = akv.Key.ToString() + "," + akv.Value.ToString() + ";";
                    awards += award;
                    Log.i("award id " + akv.Key);
                    Log.i("award count " + akv.Value);
                    Log.i("awards.Length:" + awards.Length);
                }
                // Drops the trailing ';', so two awards serialize as "3,1;7,2".
                if (awards != string.Empty)
                {
                    awards = awards.Remove(awards.Length - 1, 1);
                }
                Log.i(i + "Playerscore" + player.SumOfAllRound());
                // Players without a network id, and every player in a fake test, get no result
                // entity.
                if (_FakeTest || player.PlayerEntiy.dranetecId == string.Empty)
                {
                    continue;
                }
                GBEntities.GBResultEntity result = new GBEntities.GBResultEntity(0, player.PlayerEntiy.dranetecId, mGameCode, GM.GJ.PlayerCount, mScoreType, player.SumOfAllRound().ToString("F"), string.Empty, awards, "0", "0", "0", string.Empty, 0, 100);
                GM.GJ.GetPlayer(i).PrepareRusult(result);
                GM.NM.GameNet.PrepareResult(player);
            }
        }
    }
}
