/*
 * Runs the mode on top of BaseGameControllor, keeping one BeyondTopGBplayer per player, addressed
 * by a 1-based index. Board hits add to the current player's Score. At turn end, ClearJudge
 * compares that Score with OverCountScore and either awards points or takes a heart. On a player
 * change, the next player still in play gets, as their target, the score the previous player just
 * made. After a miss, the game is ended once at most one player is still in play. Values
 * snapshotted on the first dart of a turn let OnRoundReverse undo it, and OnGameOver totals the
 * points and prepares the results.
 */
using System.Collections.Generic;
using TeldaDor;
using DRAVOVIA.Game.UI;

namespace DRAVOVIA.Game.BeyondTop
{
    public class BeyondTopGameController : BaseGameControllor
    {
        /// <summary>
        /// Score type string written into each result entity in OnGameOver.
        /// </summary>
        protected string mScoreType = "301";
        /// <summary>
        /// 1-based player and round indexes that mirror GM.GJ; they are updated only at the end of
        /// OnPlayerChange, so during a turn they name the player who is throwing.
        /// </summary>
        private int mPlayerIndex;
        private int mRoundIndex;
        /// <summary>
        /// Dart number within the current turn: 0 after a normal player change, 3 after a change
        /// caused by a reverse.
        /// </summary>
        private int mThrowCount;
        /// <summary>
        /// Darts counted per player (index player - 1), including darts skipped when a turn ends
        /// early.
        /// </summary>
        private int[] mPlayerThrowCount;
        private BeyondTopGBplayer[] mBeyondTopPlayer;
        public int _FakeHeartCount = 6;
        //拡張のプロパティ
        public bool ClearJudgeFlag { get; set; }

        protected override void Start()
        {
            // MaxRound is set before base.Start and Init so that the player objects created in
            // Init get 10 clear-record slots.
            TeldaDor.GM.GJ.MaxRound = 10;
            TeldaDor.GM.GJ.OnPlayerChange += OnPlayerChange;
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
            // Rebuilds all per-player state, which is why game start and restart both call this.
            mPlayerThrowCount = new int[TeldaDor.GM.GJ.PlayerCount];
            mThrowCount = 0;
            mPlayerIndex = 1;
            mRoundIndex = 1;
            mBeyondTopPlayer = new BeyondTopGBplayer[TeldaDor.GM.GJ.PlayerCount];
            for(int i = 0; i < mBeyondTopPlayer.Length; i++)
                mBeyondTopPlayer[i] = new BeyondTopGBplayer();
            ClearJudgeFlag = false;
            // Only the first player gets a fixed target of 30; every later target comes from
            // SetOverCount.
            GetBeyondTopGBplayer(1).FristPlayerStart(30);
            if (_FakeTest)
            {
                for (int i = 0; i < mBeyondTopPlayer.Length; i++)
                {
                    // GetBeyondTopGBplayer is 1-based, hence i + 1.
                    GetBeyondTopGBplayer(i + 1).SetHeartCount(_FakeHeartCount);
                }
            }
        }

        protected override void OnBoardHit(int round, int gThrow, string key)
        {
            base.OnBoardHit(round, gThrow, key);
            mThrowCount = gThrow;
            mPlayerThrowCount[mPlayerIndex - 1]++;
            // On the first dart of a turn, the current player's values and every player's GamePlay
            // flag are snapshotted, so that a reverse restores the state from the start of the
            // turn.
            if (mThrowCount == 1)
            {
                GetBeyondTopGBplayer(mPlayerIndex).SetResetScore();
                //プレイ状態をプレイヤー感でコピー
                ResetAllPlayerGamePlayFlag();
            }
            GetBeyondTopGBplayer(mPlayerIndex).AddScore(TeldaDor.GM.GJ.GetScore(key));
        }

        protected override void OnTurnFinish()
        {
            base.OnTurnFinish();
            ClearJudge(mRoundIndex);
        }

        private void OnPlayerChange()
        {
            if (!TeldaDor.GM.GJ.ClickReverse)
            {
                // When the turn ended with fewer than three darts, the missing darts still count,
                // e.g. 1 thrown adds 2; the low-ton award and the clear judgement are run here for
                // that turn.
                if (mThrowCount < 3)
                {
                    int throwCount = 3;
                    throwCount -= mThrowCount;
                    mPlayerThrowCount[mPlayerIndex - 1] += throwCount;
                    TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<DRAVOVIA.Game.UI.BeyondTop.BeyondTopGUIController>().SetLowTonAward(mPlayerIndex, mRoundIndex, CheckAward(mPlayerIndex, mRoundIndex));
                    ClearJudge(mRoundIndex);
                }
                mThrowCount = 0;
            }
            else
            {
                // In the reverse path, GamePlay flags return to their start-of-turn snapshot, so a
                // player knocked out during the undone turn is active again.
                mThrowCount = 3;
                ReverseAllPlayerGamePlayFlag();
            }
            // SetOverCount must run before mPlayerIndex is overwritten, because it reads the
            // outgoing player's Score.
            TeldaDor.GM.GJ.CurrentPlayerIndex = GetNextActivePlayerIndex(TeldaDor.GM.GJ.CurrentPlayerIndex);
            SetOverCount(mPlayerIndex, TeldaDor.GM.GJ.CurrentPlayerIndex);
            mPlayerIndex = TeldaDor.GM.GJ.CurrentPlayerIndex;
            mRoundIndex = TeldaDor.GM.GJ.CurrentRound;
        }

        protected override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);
            // Only the darts of the current turn are removed, clamped at zero.
            mPlayerThrowCount[mPlayerIndex - 1] -= mThrowCount;
            if (mPlayerThrowCount[mPlayerIndex - 1] < 0)
            {
                mPlayerThrowCount[mPlayerIndex - 1] = 0;
            }
            mThrowCount = 0;
            GetBeyondTopGBplayer(mPlayerIndex).ReverseValues(mRoundIndex);
        }

        //ラウンド全体で101以上取っていたら
        public bool CheckAward(int playerCount, int roundCount)
        {
            // The arguments are a player index and a round index; the check uses
            // GBPlayer.SumOfRound from the framework, not this class's SumOfRound.
            if (TeldaDor.GM.GJ.GetPlayer(playerCount).SumOfRound(roundCount) >= 101)
            {
                return true;
            }
            return false;
        }

        public void SetTotalPoint()
        {
            for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i++)
            {
                GetBeyondTopGBplayer(i).CreateTotalPoint();
            }
        }
        
        public void CalculateRank()
        {
            // Every rank starts at 1; each comparison below where one player's total is strictly
            // higher adds 1 to the other's rank. Example: totals 20, 15, 15 give ranks 1, 2, 2, so
            // ties share a rank.
            for (int i = 0; i < TeldaDor.GM.GJ.PlayerCount; i++)
            {
                //Lifeのランクはタイでもりだす
                TeldaDor.GM.GJ.GetPlayer(i + 1).GBResult.Rank = 1;
            }
            if (TeldaDor.GM.GJ.PlayerCount == 1)
            {
                // With a single player, the rank is set to 0 instead.
                TeldaDor.GM.GJ.GetPlayer(1).GBResult.Rank = 0;
                return;
            }
            for (int loop = 0; loop < TeldaDor.GM.GJ.PlayerCount; loop++)
            {
                GBPlayer basePlayer = TeldaDor.GM.GJ.GetPlayer(loop + 1);
                for (int comparison = 0; comparison < TeldaDor.GM.GJ.PlayerCount; comparison++)
                {
                    GBPlayer comparisonPlayer = TeldaDor.GM.GJ.GetPlayer(comparison + 1);
                    if (GetBeyondTopGBplayer(loop + 1).TotalPoint > GetBeyondTopGBplayer(comparison + 1).TotalPoint)
                    {
                        comparisonPlayer.GBResult.Rank++;
                    }
                }
            }
            //ログ
            for (int i = 0; i < TeldaDor.GM.GJ.PlayerCount; i++)
            {
                Log.i(TeldaDor.GM.GJ.GetPlayer(i + 1).GBResult.Rank);
            }
        }

        protected override void OnGameOver()
        {
            base.OnGameOver();
            SetTotalPoint();
            // The game code is set after SetTotalPoint and before the result entities are built.
            mGameCode = 501;
            // A final turn cut short before three darts still gets its low-ton award set.
            if (mThrowCount < 3)
            {
                TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<DRAVOVIA.Game.UI.BeyondTop.BeyondTopGUIController>().SetLowTonAward(mPlayerIndex, mRoundIndex, CheckAward(mPlayerIndex, mRoundIndex));
            }
            for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i++)
            {
                GBPlayer gbPlayer = TeldaDor.GM.GJ.GetPlayer(i);
                string award = string.Empty;
                foreach (KeyValuePair<int, int> item in GUI.Award.GetAllAwardCounts(i))
                {
                    // Awards are encoded as "key,count;" pairs, and the trailing semicolon is
                    // removed, e.g. {3:1, 5:2} becomes "3,1;5,2".
                    string addAward = item.Key.ToString() + "," + item.Value.ToString() + ";";
                    award += addAward;
                }
                if (award != string.Empty)
                {
                    award = award.Remove(award.Length - 1, 1);
                }

                if (!_FakeTest)
                {
                    // Results are prepared only outside the fake test and only for players with a
                    // non-empty dranetecId.
                    if (gbPlayer.PlayerEntiy.dranetecId != string.Empty)
                    {
                        GBEntities.GBResultEntity ResultInfo = new GBEntities.GBResultEntity(0, gbPlayer.PlayerEntiy.dranetecId, mGameCode, TeldaDor.GM.GJ.PlayerCount, mScoreType, string.Empty, string.Empty, award, "0", "0", "0", string.Empty, 0, 100);
                        TeldaDor.GM.GJ.GetPlayer(i).PrepareRusult(ResultInfo);
                        TeldaDor.GM.NM.GameNet.PrepareResult(gbPlayer);
                    }
                }
            }
        }

        public BeyondTopGBplayer GetBeyondTopGBplayer(int player)
        {
            // The index is 1-based; 0 or values above PlayerCount throw IndexOutOfRangeException.
            return mBeyondTopPlayer[player - 1];
        }

        private void SetOverCount(int beforePlayerIndex, int nextPlayerIndex)
        {
            // The outgoing player's turn score becomes the incoming player's target, e.g. player 1
            // scores 45, so player 2 must reach 45. If both indexes are the same, a player faces
            // their own score.
            int score = GetBeyondTopGBplayer(beforePlayerIndex).Score;
            GetBeyondTopGBplayer(nextPlayerIndex).StartRound(score);
        }

        public int SumOfRound(GBPlayer player, int round)
        {
            int score = 0;
            // Adds the score of each throw key from 1 to MaxThrow for the given round.
            for (int i = 1; i <= TeldaDor.GM.GJ.MaxThrow; i++)
            {
                string key = player.GetKey(round, i);
                score += TeldaDor.GM.GJ.GetScore(key);
            }
            return score;
        }

        private void ReverseAllPlayerGamePlayFlag()
        {
            // Restores every player's GamePlay flag from its cache; used when a player change
            // comes from a reverse.
            for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i++)
            {
                GetBeyondTopGBplayer(i).ReverseGamePlayFlag();
            }
        }

        private void ResetAllPlayerGamePlayFlag()
        {
            // Copies every player's GamePlay flag into its cache at the first dart of a turn.
            for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i++)
            {
                GetBeyondTopGBplayer(i).ResetGamePlayFlag();
            }
        }

        //被ってはいけないメソッドです
        private int GetNextActivePlayerIndex(int index)
        {
            // Collects the 1-based indexes of the players still in play, in ascending order.
            List<int> playerList = new List<int>();
            for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i++)
            {
                if (GetBeyondTopGBplayer(i).GamePlay)
                {
                    playerList.Add(i);
                }
            }
            int nextPlayerIndex = index;
            // When nobody is out, the index passed in is returned unchanged.
            if (playerList.Count == TeldaDor.GM.GJ.PlayerCount)
            {
                return nextPlayerIndex; //誰も抜けていないとき
            }

            if (playerList.Count == 1)
            {
                return playerList[0];
            }
            // If the given player is out, picks the next active player after them, wrapping to
            // the first active player.
            if (!GetBeyondTopGBplayer(nextPlayerIndex).GamePlay)
            {
                nextPlayerIndex = playerList[0];
                // Example: players 1 to 4 with 2 out and index 2 gives list [1,3,4], so 3 is
                // chosen; with 4 out and index 4, no entry is above 4, so it falls back to 1.
                foreach (int item in playerList)
                {
                    if (item > index)
                    {
                        nextPlayerIndex = item;
                        break;
                    }
                }
            }
            return nextPlayerIndex;
        }

        //クリア判定
        private void ClearJudge(int round)
        {
            int score = GetBeyondTopGBplayer(mPlayerIndex).Score;
            int overCountScore = GetBeyondTopGBplayer(mPlayerIndex).OverCountScore;
            // The flag is cleared first so that any caller reading it sees only this judgement's
            // result.
            ClearJudgeFlag = false;
            // Reaching the target exactly counts as a clear.
            if (overCountScore <= score)
            {
                GetBeyondTopGBplayer(mPlayerIndex).AddPoint(round);
                ClearJudgeFlag = true;
                TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<DRAVOVIA.Game.UI.BeyondTop.BeyondTopGUIController>().PlayClearAnimation();
            }
            else
            {
                GetBeyondTopGBplayer(mPlayerIndex).DownHeartCount(round);
                ClearJudgeFlag = false;
                TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<DRAVOVIA.Game.UI.BeyondTop.BeyondTopGUIController>().PlayMissAnimation();
            }
            if (!ClearJudgeFlag)
            {
                // Only a miss can knock a player out, so the count of players still in play is
                // taken only on that path. With one player the count is 1, so a miss ends the
                // game.
                int playerCount = 0;
                for (int i = 1; i <= mBeyondTopPlayer.Length; i++)
                {
                    if (GetBeyondTopGBplayer(i).GamePlay)
                    {
                        playerCount++;
                    }
                }
                if (playerCount <= 1)
                {
                    TeldaDor.GM.GJ.OverGame();
                }
            }
        }
    }
}
