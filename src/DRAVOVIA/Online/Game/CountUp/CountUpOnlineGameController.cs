/*
 * Counts darts per player for the online Count Up mode and derives a prediction score, the total
 * projected over 24 darts from the average per dart so far. A hit adds one to the current player's
 * count. A player change pads that count up to three darts and checks a 101-point round award when
 * fewer than three were thrown. A round reverse subtracts the undone darts. At game over it ranks
 * players by total, sets the online winner and loser ids, computes PPR80 as total over 8, and
 * builds a result with an award string for the local player only.
 */
using static GBEntities;
using DRAVOVIA.Game;
using TeldaDor;
using UnityEngine;
using System;
using System.Collections.Generic;


namespace DRAVOVIA.Online.Game.CountUp
{
    public class CountUpOnlineGameController : Online_GameControllor
    {
        /// <summary>
        /// 1-based player index used as mPlayerThrowCount[mPlayerIndex - 1]; together with
        /// mRoundIndex it keeps pointing at the outgoing player and round until OnPlayerChange
        /// copies the new values from GM.GJ.
        /// </summary>
        private int mPlayerIndex;
        private int mRoundIndex;
        private int mThrowCount;

        /// <summary>
        /// One slot per player, counting darts thrown plus darts skipped when a turn ended early.
        /// </summary>
        private int[] mPlayerThrowCount;
        private float mPredictionScore;

        protected override void Start()
        {
            // Score type and the eight-round limit are set before base.Start runs.
            mScoreType = "201";
            GM.GJ.MaxRound = 8;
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



        private void Init()
        {
            // The array is sized from PlayerCount each time, so counts start at zero for every
            // player, with tracking back on player 1, round 1.
            mPlayerThrowCount = new int[GM.GJ.PlayerCount];
            mThrowCount = 0;
            mPlayerIndex = 1;
            mRoundIndex = 1;
        }

        /// <summary>
        /// 首先获取投掷数，然后计算预测分数
        /// </summary>
        /// <param name="round"></param>
        /// <param name="gThrow"></param>
        /// <param name="key"></param>
        protected override void OnBoardHitByOnline(int round, int gThrow, string key)
        {
            base.OnBoardHitByOnline(round, gThrow, key);
            // mThrowCount takes gThrow as given, and OnPlayerChange reads it as the number of
            // darts thrown this turn.
            mThrowCount = gThrow;
            mPlayerThrowCount[mPlayerIndex - 1]++;
            // Example: a total of 150 after 6 counted darts gives 150 / 6 × 24 = 600.
            SetPredictionScore(GM.GJ.CurrentPlayer.SumOfAllRound(), mPlayerThrowCount[mPlayerIndex - 1]);
        }


        protected override void OnPlayerChange()
        {
            base.OnPlayerChange();
            if (!GM.GJ.ClickReverse)
            {
                // A turn that ended before three darts counts the missing darts as thrown; with
                // one dart thrown, skipCount is 2 and the player's count rises by 2.
                if (mThrowCount < 3)
                {
                    int skipCount = 3;
                    skipCount -= mThrowCount;
                    Log.i("skipCount:" + skipCount);
                    mPlayerThrowCount[mPlayerIndex - 1] += skipCount;

                    // Uses the stored index and round, which still refer to the outgoing player
                    // because they are only updated further below.
                    GM.GJ.GameCtl.GUI.GetComponent<CountUpOnlineGUIController>().SetLowTonAward(mPlayerIndex, mRoundIndex, CheckAward(mPlayerIndex, mRoundIndex));

                }

                mThrowCount = 0;

            }
            else
            {
                // A change caused by a reverse records three darts for the now-current round, so a
                // following OnRoundReverse removes a full round of three.
                mThrowCount = 3;
            }



            // From here on the tracked player and round follow the new current player.
            mPlayerIndex = GM.GJ.CurrentPlayerIndex;
            mRoundIndex = GM.GJ.CurrentRound;

            SetPredictionScore(GM.GJ.CurrentPlayer.SumOfAllRound(), mPlayerThrowCount[mPlayerIndex - 1]);
        }

        protected override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);
            mPredictionScore = 0;
            // Removes the undone round's darts from the count, clamping at zero so the count never
            // goes negative.
            mPlayerThrowCount[mPlayerIndex - 1] -= mThrowCount;
            if (mPlayerThrowCount[mPlayerIndex - 1] < 0)
            {
                mPlayerThrowCount[mPlayerIndex - 1] = 0;
            }
            mThrowCount = 0;
            SetPredictionScore(GM.GJ.CurrentPlayer.SumOfAllRound(), mPlayerThrowCount[mPlayerIndex - 1]);
        }

        public bool CheckAward(int playerCount, int roundCount)
        {
            // A round total of 101 or more counts as the award; 100 returns false.
            if (GM.GJ.GetPlayer(playerCount).SumOfRound(roundCount) >= 101)
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// 预测分数=得分数量/投掷数量×24
        /// </summary>
        public void SetPredictionScore(int score, int throwCount)
        {

            // Zero counted darts gives a prediction of 0 instead of dividing by zero; otherwise 1f
            // forces float division, so 100 over 3 darts gives 800 rather than the integer result
            // 33 × 24 = 792.
            if (throwCount == 0)
            {
                mPredictionScore = 0;
            }
            else
            {
                //（分数*24/投掷数）=预测分数
                mPredictionScore = 1f * score / throwCount * 24;

                Log.i("(PredictionScore)" + mPredictionScore + " = (score)" + score + " / (throwCount)" + throwCount + "× 24");
            }
        }

        public string GetPredictionScore()
        {
            // Floors before formatting, so 799.9 is shown as "799".
            return Mathf.FloorToInt(mPredictionScore).ToString();
        }

        /// <summary>
        /// 计算PPR80%
        /// </summary>
        public void SetPPR80()
        {
            // PPR80 is each player's total divided by 8.0 over 1-based player indices; for
            // example, 480 gives 60.
            for (int i = 1; i <= GM.GJ.PlayerCount; i++)
            {
                int score = GM.GJ.GetPlayer(i).SumOfAllRound();

                GM.GJ.GetPlayer(i).PPR80 = ((float)(score) / 8.0f);

                Log.i(i + "player Score " + score + " / 8.0");

                Log.i(i + "player PPR80%" + GM.GJ.GetPlayer(i).PPR80);
            }
        }

        public void CalculateRank()
        {

            // Every rank starts at 1, and a single player is given rank 0 instead.
            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                GM.GJ.GetPlayer(i + 1).GBResult.Rank = 1;
            }
            if (GM.GJ.PlayerCount == 1)
            {
                GM.GJ.GetPlayer(1).GBResult.Rank = 0;
                return;

            }

            // Each player with a strictly higher total adds one to the other player's rank, so
            // ties share a rank; totals 300, 250, 250 give ranks 1, 2, 2.
            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                GBPlayer player1 = GM.GJ.GetPlayer(i + 1);
                for (int j = 0; j < GM.GJ.PlayerCount; j++)
                {
                    GBPlayer player2 = GM.GJ.GetPlayer(j + 1);
                    if (player1.SumOfAllRound() > player2.SumOfAllRound())
                    {
                        player2.GBResult.Rank++;
                    }
                }
            }

            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                Log.i(GM.GJ.GetPlayer(i + 1).GBResult.Rank);
            }
        }

        private void CheckWinner()
        {
            CalculateRank();
            // Winner and loser are chosen only between the current player and the player at
            // NextPlayerIndex; on a tie both have rank 1, so the current player is recorded as the
            // winner.
            if (GM.GJ.CurrentPlayer.GBResult.Rank == 1)
            {
                GM.NM.OnlineNet.Winner = GM.GJ.CurrentPlayer.PlayerEntiy.dranetecId.ToString();
                GM.NM.OnlineNet.Loser = GM.GJ.GetPlayer(GM.GJ.NextPlayerIndex).PlayerEntiy.dranetecId.ToString();
            }
            else
            {
                GM.NM.OnlineNet.Winner = GM.GJ.GetPlayer(GM.GJ.NextPlayerIndex).PlayerEntiy.dranetecId.ToString();
                GM.NM.OnlineNet.Loser = GM.GJ.CurrentPlayer.PlayerEntiy.dranetecId.ToString();
            }
        }

        protected override void OnGameOver()
        {
            base.OnGameOver();
            // Winner and loser are set before FinishOlineGame, and PPR80 is computed before
            // results are built.
            CheckWinner();
            GM.NM.OnlineNet.FinishOlineGame("0", "0");
            SetPPR80();
            mGameCode = 4;
            // Same short-turn award check as in OnPlayerChange, for the final turn, which no
            // player change follows.
            if (mThrowCount < 3)
            {
                GM.GJ.GameCtl.GUI.GetComponent<CountUpOnlineGUIController>().SetLowTonAward(mPlayerIndex, mRoundIndex, CheckAward(mPlayerIndex, mRoundIndex));
            }
            for (int i = 1; i <= GM.GJ.PlayerCount; i++)
            {
                GBPlayer player = GM.GJ.GetPlayer(i);

                // Results are built only for the player whose id matches the local
                // GM.DBM.DranetecId.
                if (GM.DBM.DranetecId.Equals(player.PlayerEntiy.dranetecId))
                {
                    /*奖项拼接开始*/
                    string award = string.Empty;
                    // Joins awards as "id,count;" and trims the trailing semicolon; awards {3:2,
                    // 5:1} give "3,2;5,1".
                    foreach (KeyValuePair<int, int> dic in GUI.Award.GetAllAwardCounts(i))
                    {
                        string temp = dic.Key.ToString() + "," + dic.Value.ToString() + ";";
                        award += temp;
                        Log.i("award id " + dic.Key);
                        Log.i("award count " + dic.Value);
                        Log.i("awards.Length:" + award.Length);
                    }
                    if (award != string.Empty)
                    {
                        award = award.Remove(award.Length - 1, 1);
                    }
                    Log.i(i + "Playerscore" + player.SumOfAllRound());
                    // Nothing is prepared in fake-test mode or for a player with an empty id.
                    if (_FakeTest)
                    {
                        continue;
                    }
                    if (player.PlayerEntiy.dranetecId == String.Empty)
                    {
                        continue;//Debug模拟的不存
                    }
                    // The total is formatted with "F", a fixed-point string using the culture's
                    // default number of decimals.
                    GBResultEntity result = new GBResultEntity(0, player.PlayerEntiy.dranetecId, mGameCode, GM.GJ.PlayerCount, mScoreType, player.SumOfAllRound().ToString("F"), string.Empty, award, "0", "0", "0", string.Empty, 0, 100);
                    GM.GJ.GetPlayer(i).PrepareRusult(result);
                    // The result is attached to the player first and then handed to GameNet to
                    // prepare for upload.
                    GM.NM.GameNet.PrepareResult(player);

                }

            }
        }
    }
}
