/*
 * Runs a tic-tac-toe dart game on a 3x3 or 4x4 grid of target numbers drawn from 1 to 20, in which
 * players 1 and 2 claim blocks. Each board hit goes through CheckHitKey, which turns throws
 * outside a block open to the current player into a miss. CheckScore and
 * TicTacToeBlockData.BlockHit then add marks and return either the full score on an owned block or
 * the surplus left after claiming one. After every dart GameEndCheck ends the game on a line of
 * owned blocks or once all blocks are owned, and OnGameOver ranks the players and prepares result
 * entities. CreateChase snapshots block and player state at the first dart of a turn, or at a
 * player change with no darts, so OnRoundReverse and a reverse player change can restore it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static GBEntities;
using static TeldaDor.GM;
using DRAVOVIA.Game.UI.TicTacToe;

namespace DRAVOVIA.Game.TicTacToe
{
    public class TicTacToeGameController : BaseGameControllor
    {
        /// <summary>
        /// When set, CreateRandomNumbers returns a fixed ascending sequence instead of a shuffled
        /// one.
        /// </summary>
        public bool _NotSuffleMode = false;
        /// <summary>
        /// Only used when _FakeTest is set: Start writes these two flags into the configuration
        /// before reading the modes back.
        /// </summary>
        public bool _Fake16TargetMode = false;
        public bool _Fake8MarkMode = false;

        /// <summary>
        /// Read from configuration in Start; Init clears the eight-mark flag whenever the
        /// sixteen-target flag is on.
        /// </summary>
        private bool m16targetmode;
        private bool m8Markmode;

        private int mBeforePlayerIndex;
        private int mPlayerIndex;
        private int mRoundIndex;
        /// <summary>
        /// Darts thrown so far in the current turn, taken from the gThrow argument of OnBoardHit;
        /// OnPlayerChange uses it to credit unthrown darts and sets it to 3 on a reverse.
        /// </summary>
        private int mThrowCount;

        private bool mBingoGameEnd;

        private int[] mTargetNumbers;
        /// <summary>
        /// Index of the block matched by the most recent HitAreaNumberCheck; it keeps its old value
        /// when no block matches.
        /// </summary>
        private int mHitBlockIndex = 0;
        /// <summary>
        /// Square grid stored row by row, 3 blocks per row for nine blocks and 4 for sixteen, which
        /// the index arithmetic in BingoCheck relies on.
        /// </summary>
        private TicTacToeBlockData[] mTicTacToeBlockData;
        private TicTacToePlayer[] mTicTacToePlayer;
        private TicTacToeGUIController mTictacToeGUI;

        /// <summary>
        /// Set by CalculateRank; stays null on a tie or a single-player game.
        /// </summary>
        public GBPlayer Winner;
        
        protected string mScoreType = "401";

        public bool SixTeenTargetMode
        {
            get { return m16targetmode; }
        }

        public bool EightMarkMode
        {
            get { return m8Markmode; }
        }

        public int HitBlockIndex
        {
            get { return mHitBlockIndex; }
        }

        public TicTacToeBlockData[] TicTacToeBlockData
        {
            get { return mTicTacToeBlockData; }
        }

        public TicTacToePlayer[] TicTacToePlayer
        {
            get { return mTicTacToePlayer; }
        }

        /// <summary>
        /// Fetched from GJ.GameCtl.GUI on first use and cached afterwards.
        /// </summary>
        private TicTacToeGUIController _TictacToeGUI
        {
            get
            {
                if (mTictacToeGUI == null)
                {
                    mTictacToeGUI = GJ.GameCtl.GUI.GetComponent<TicTacToeGUIController>();
                }
                return mTictacToeGUI;
            }
        }

        /// <summary>
        /// In fake-test mode the inspector flags are written to the configuration first, so the
        /// reads below pick them up; OnPlayerChange is subscribed before base.Start runs.
        /// </summary>
        protected override void Start()
        {
            if (_FakeTest)
            {
                GJ.AddConfigur("_16TargetMode", _Fake16TargetMode, false);
                GJ.AddConfigur("_8MarkMode", _Fake8MarkMode, false);
            }

            m16targetmode = GJ.GetConfigur<bool>("_16TargetMode");
            m8Markmode = GJ.GetConfigur<bool>("_8MarkMode");

            GJ.OnPlayerChange += OnPlayerChange;
            
            base.Start();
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

        /// <summary>
        /// Shared by start and restart: sets the round limit (15 for either special mode, 12
        /// otherwise), clears the result state, then rebuilds the blocks before the player data.
        /// </summary>
        private void Init()
        {
            if (SixTeenTargetMode)
            {
                GJ.MaxRound = 15;
                // The two modes are exclusive, so sixteen targets always use the four-mark rule in
                // CheckScore.
                m8Markmode = false;
            }
            else if (EightMarkMode)
            {
                GJ.MaxRound = 15;
            }
            else
            {
                GJ.MaxRound = 12;
            }

            Winner = null;

            mBingoGameEnd = false;

            mThrowCount = 0;
            // Player indexes are 1-based, like GJ.CurrentPlayerIndex.
            mBeforePlayerIndex = mPlayerIndex = 1;
            mRoundIndex = 1;

            CreateTicTacToeTarget();

            CreatePlayerData();
        }

        /// <summary>
        /// Called once per dart. The first dart of a turn snapshots every block and player before
        /// anything changes, so a round reverse returns to the start of the turn. The key is then
        /// normalized, stored on the current player, scored and added, and the end of game is
        /// checked after every dart.
        /// </summary>
        protected override void OnBoardHit(int round, int gThrow, string key)
        {
            base.OnBoardHit(round, gThrow, key);

            mThrowCount = gThrow;

            if (mThrowCount == 1)
            {
                CreateChase();
            }
            Log.i("GetKey:" + GJ.GetDart(key));
            // From here on, a throw that does not land on a block open to the current player is
            // treated as the key MISS@.
            key = CheckHitKey(key);

            Log.i("HitKey:" + GJ.GetDart(key));
            CurrantPlayer().HitKey = key;
            CurrantPlayer().CurrentThrowCount();
            int score = CheckScore(key);

            CurrantPlayer().AdditionScore(score);
            GameEndCheck();
        }

        /// <summary>
        /// Returns the key unchanged for OUT keys and for hits on a block the current player may
        /// still mark; two specific keys and any other number become MISS@. The number is the
        /// GetDart text without its first character, compared as a string with each block's
        /// TargetNumber.
        /// </summary>
        private string CheckHitKey(string key)
        {
            if (key.Equals("4.0@") || key.Equals("8.0@"))
            {
                return "MISS@";
            }

            if (key.Contains("OUT"))
            {
                return key;
            }

            string tagetnum = GJ.GetDart(key);
            tagetnum = tagetnum.Remove(0, 1);
            if (!HitAreaNumberCheck(tagetnum))
            {
                return "MISS@";
            }
            return key;
        }


        /// <summary>
        /// Scans every block rather than stopping at the first match; block numbers are distinct,
        /// so at most one block matches. A block owned by the other player never matches, which
        /// makes a dart on it count as a miss.
        /// </summary>
        private bool HitAreaNumberCheck(string number)
        {
            bool result = false;

            int index = 0;
            foreach (TicTacToeBlockData data in mTicTacToeBlockData)
            {
                if (data.BlokStateJudge(CurrantPlayer(), number))
                {
                    result = true;
                    mHitBlockIndex = index;
                }
                index++;
            }

            return result;
        }

        /// <summary>
        /// Returns the points this dart adds. On a block the current player already owns the full
        /// score counts; otherwise the multiplier letter (S=1, D=2, T=3) becomes marks, and
        /// BlockHit returns 0 while the block is still short or only the surplus once it is
        /// claimed.
        /// </summary>
        private int CheckScore(string key)
        {
            int score = GJ.GetScore(key);

            // Called with false before BlockHit, which calls it with true only when this dart
            // claims an unowned block.
            CurrantPlayer().GetAreaEvent(false);
            if (score == 0)
            {
                return score;
            }

            if (mTicTacToeBlockData[mHitBlockIndex].GetBlockJudge(CurrantPlayer()))
            {
                return score;
            }
            string areadkey = GJ.GetDart(key);
            int mulp = 0;
            if (areadkey.Contains("S"))
            {
                mulp = 1;
            }
            else if (areadkey.Contains("D"))
            {
                mulp = 2;
            }
            else if (areadkey.Contains("T"))
            {
                mulp = 3;
            }

            // Marks needed to claim a block: 4, or 8 in eight-mark mode. Example with 4: a block
            // with 2 marks hit by a triple reaches 5, is claimed, and the one surplus mark scores
            // as a single.
            int markCount = 4;
            if (EightMarkMode)
            {
                markCount = 8;
            }
            score = mTicTacToeBlockData[mHitBlockIndex].BlockHit(CurrantPlayer(), mulp, score, key, markCount);

            return score;
        }

        protected override void OnTurnFinish()
        {
            base.OnTurnFinish();

        }

        /// <summary>
        /// On a normal change the outgoing player is still mPlayerIndex, so darts not thrown (3
        /// minus mThrowCount, e.g. 2 after one dart) are added to that player's ThrowCount before
        /// the index moves. A turn with no darts never reached the first-dart snapshot in
        /// OnBoardHit, so it is taken here instead. On a reverse the now-current player's round is
        /// reversed and play is re-enabled for them.
        /// </summary>
        private void OnPlayerChange()
        {
            if (!GJ.ClickReverse)
            {
                if (mThrowCount < 3)
                {
                    if (mThrowCount <= 0)
                    {
                        CreateChase();
                    }
                    int throwCount = 3;
                    throwCount -= mThrowCount;

                    TicTacToePlayer[mPlayerIndex - 1].ThrowCount += throwCount;
                }

                mThrowCount = 0;
            }
            else
            {
                mThrowCount = 3;
                TicTacToePlayer[GJ.CurrentPlayerIndex - 1].ReverseRound();
                TicTacToePlayer[GJ.CurrentPlayerIndex - 1].GamePlay = true;
            }
            mPlayerIndex = GJ.CurrentPlayerIndex;
            mRoundIndex = GJ.CurrentRound;

            // Runs in both branches, after the index has moved to the incoming player.
            TicTacToePlayer[mPlayerIndex - 1].ResetThrowCount();
        }

        /// <summary>
        /// Takes the snapshot that OnRoundReverse returns to: each block copies its mark counts and
        /// owner into its cache, and MakeChase is called on each player.
        /// </summary>
        private void CreateChase()
        {
            mBeforePlayerIndex = mPlayerIndex;

            foreach (TicTacToePlayer player in TicTacToePlayer)
            {
                player.MakeChase();
            }

            foreach (TicTacToeBlockData data in mTicTacToeBlockData)
            {
                data.UpdateCache();
            }
        }

        /// <summary>
        /// Restores every player and every block to the last snapshot, not only the current player,
        /// and clears the throw count so the turn starts over.
        /// </summary>
        protected override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);
            mThrowCount = 0;

            foreach (TicTacToePlayer player in TicTacToePlayer)
            {
                player.ReverseRound();
            }

            foreach (TicTacToeBlockData data in mTicTacToeBlockData)
            {
                data.ReverseScore();
            }
        }

        /// <summary>
        /// Writes the same rank to the local player data and to each GBPlayer's result. A lone
        /// player gets rank 0; otherwise everyone starts at 1 and the loser is set to 2. After a
        /// bingo the current player, who threw the completing dart, wins; otherwise players 1 and 2
        /// are compared by Score, and a tie sets every rank to 0 and leaves Winner null.
        /// </summary>
        public void CalculateRank()
        {
            if (GJ.PlayerCount == 1)
            {
                GJ.GetPlayer(1).GBResult.Rank = 0;
                return;
            }

            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                GJ.GetPlayer(i + 1).GBResult.Rank = 1;
                this.PlayerData(i + 1).Rank = 1;
            }

            if (mBingoGameEnd)
            {
                if (CurrantPlayer().PlayerIndex == 1)
                {
                    this.PlayerData(2).Rank = 2;
                    GJ.GetPlayer(2).GBResult.Rank = 2;
                    Winner = GJ.GetPlayer(1);
                }
                else
                {
                    this.PlayerData(1).Rank = 2;
                    GJ.GetPlayer(1).GBResult.Rank = 2;
                    Winner = GJ.GetPlayer(2);
                }
            }
            else
            {
                if (this.PlayerData(1).Score == this.PlayerData(2).Score)
                {
                    for (int i = 0; i < GJ.PlayerCount; i++)
                    {
                        this.PlayerData(i + 1).Rank = 0;
                        GJ.GetPlayer(i + 1).GBResult.Rank = 0;
                    }
                }
                else if (this.PlayerData(1).Score > this.PlayerData(2).Score)
                {
                    this.PlayerData(2).Rank = 2;
                    GJ.GetPlayer(2).GBResult.Rank = 2;
                    Winner = GJ.GetPlayer(1);
                }
                else
                {
                    this.PlayerData(1).Rank = 2;
                    GJ.GetPlayer(1).GBResult.Rank = 2;
                    Winner = GJ.GetPlayer(2);
                }
            }
        }

        /// <summary>
        /// Ranks are computed before the per-player result entities are built. No result is
        /// prepared in fake-test mode or for a player whose dranetecId is an empty string.
        /// </summary>
        protected override void OnGameOver()
        {
            base.OnGameOver();
            this.mGameCode = 507;
            this.mScoreType = "401";

            CalculateRank();

            for (int i = 1; i <= GJ.PlayerCount; i++)
            {
                GBPlayer player = GJ.GetPlayer(i);
                if (_FakeTest || player.PlayerEntiy.dranetecId == string.Empty)
                {
                    continue;
                }
                GBResultEntity result = new GBResultEntity(0, player.PlayerEntiy.dranetecId, mGameCode, GJ.PlayerCount, mScoreType, string.Empty, string.Empty, string.Empty, "0", "0", "0", string.Empty, 0, 100);
                GJ.GetPlayer(i).PrepareRusult(result);
                NM.GameNet.PrepareResult(player);
            }
        }

        /// <summary>
        /// Bingo is checked first, so a dart that both completes a line and fills the last open
        /// block ends as a bingo and marks the current player as BingoWinner.
        /// </summary>
        public void GameEndCheck()
        {
            if (BingoCheck())
            {
                Log.i("BINGO Game End");
                mBingoGameEnd = true;
                CurrantPlayer().BingoWinner = true;
                GJ.OverGame();
            }
            else if (AllMarkEndJudge())
            {
                Log.i("AllMark Game End");
                GJ.OverGame();
            }
        }

        /// <summary>
        /// BlockStateNoneCheck returns true for a block that has an owner, so this is true only
        /// once every block is claimed by either player.
        /// </summary>
        private bool AllMarkEndJudge()
        {
            int checkNum = 0;
            for (int i = 0; i < mTicTacToeBlockData.Length; i++)
            {
                var data = mTicTacToeBlockData[i];
                if (data.BlockStateNoneCheck())
                {
                    checkNum++;
                }
            }
            if (checkNum == mTicTacToeBlockData.Length)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the current player's lines are checked, since only their dart can have changed
        /// ownership. Sixteen blocks test rows i..i+3, columns i, i+4, i+8, i+12 and the diagonals
        /// 0-5-10-15 and 3-6-9-12; nine blocks test rows, columns i, i+3, i+6 and the diagonals
        /// 0-4-8 and 2-4-6.
        /// </summary>
        private bool BingoCheck()
        {
            bool isBingo = false;

            if (SixTeenTargetMode)
            {
                for (int i = 0; i <= (12); i += 4)
                {
                    if (mTicTacToeBlockData[i].GetBlockJudge(CurrantPlayer()) &&
                       mTicTacToeBlockData[i + 1].GetBlockJudge(CurrantPlayer()) &&
                       mTicTacToeBlockData[i + 2].GetBlockJudge(CurrantPlayer()) &&
                       mTicTacToeBlockData[i + 3].GetBlockJudge(CurrantPlayer()))
                    {
                        isBingo = true;
                        break;
                    }
                }

                for (int i = 0; i < 4; i++)
                {
                    if (mTicTacToeBlockData[i].GetBlockJudge(CurrantPlayer()) &&
                       mTicTacToeBlockData[i + 4].GetBlockJudge(CurrantPlayer()) &&
                       mTicTacToeBlockData[i + 8].GetBlockJudge(CurrantPlayer()) &&
                       mTicTacToeBlockData[i + 12].GetBlockJudge(CurrantPlayer()))
                    {
                        isBingo = true;
                        break;
                    }
                }

                if (mTicTacToeBlockData[0].GetBlockJudge(CurrantPlayer()) &&
                   mTicTacToeBlockData[5].GetBlockJudge(CurrantPlayer()) &&
                   mTicTacToeBlockData[10].GetBlockJudge(CurrantPlayer()) &&
                   mTicTacToeBlockData[15].GetBlockJudge(CurrantPlayer()))
                {
                    isBingo = true;
                }

                if (mTicTacToeBlockData[3].GetBlockJudge(CurrantPlayer()) &&
                   mTicTacToeBlockData[6].GetBlockJudge(CurrantPlayer()) &&
                   mTicTacToeBlockData[9].GetBlockJudge(CurrantPlayer()) &&
                   mTicTacToeBlockData[12].GetBlockJudge(CurrantPlayer()))
                {
                    isBingo = true;
                }
            }
            else
            {
                for (int i = 0; i <= (6); i += 3)
                {
                    if (mTicTacToeBlockData[i].GetBlockJudge(CurrantPlayer()) &&
                       mTicTacToeBlockData[i + 1].GetBlockJudge(CurrantPlayer()) &&
                       mTicTacToeBlockData[i + 2].GetBlockJudge(CurrantPlayer()))
                    {
                        isBingo = true;
                        break;
                    }
                }

                for (int i = 0; i < 3; i++)
                {
                    if (mTicTacToeBlockData[i].GetBlockJudge(CurrantPlayer()) &&
                       mTicTacToeBlockData[i + 3].GetBlockJudge(CurrantPlayer()) &&
                       mTicTacToeBlockData[i + 6].GetBlockJudge(CurrantPlayer()))
                    {
                        isBingo = true;
                        break;
                    }
                }

                if (mTicTacToeBlockData[0].GetBlockJudge(CurrantPlayer()) &&
                   mTicTacToeBlockData[4].GetBlockJudge(CurrantPlayer()) &&
                   mTicTacToeBlockData[8].GetBlockJudge(CurrantPlayer()))
                {
                    isBingo = true;
                }

                if (mTicTacToeBlockData[2].GetBlockJudge(CurrantPlayer()) &&
                   mTicTacToeBlockData[4].GetBlockJudge(CurrantPlayer()) &&
                   mTicTacToeBlockData[6].GetBlockJudge(CurrantPlayer()))
                {
                    isBingo = true;
                }
            }

            return isBingo;
        }

        /// <summary>
        /// One entry per player, built with i + 1 so entries line up with the 1-based numbers that
        /// PlayerData subtracts one from.
        /// </summary>
        private void CreatePlayerData()
        {
            mTicTacToePlayer = new TicTacToePlayer[GJ.PlayerCount];

            for (int i = 0; i < mTicTacToePlayer.Length; i++)
            {
                mTicTacToePlayer[i] = new TicTacToePlayer(0, i + 1);
            }
        }

        /// <summary>
        /// Takes a 1-based player number; zero or negative is treated as 1, and a number above the
        /// player count throws IndexOutOfRangeException.
        /// </summary>
        public TicTacToePlayer PlayerData(int number)
        {
            if (number <= 0)
            {
                number = 1;
            }
            return mTicTacToePlayer[number - 1];
        }

        public TicTacToePlayer CurrantPlayer()
        {
            return PlayerData(GJ.CurrentPlayerIndex);
        }

        /// <summary>
        /// Block i gets numbers[i] and BlockIndex i, in the same order passed to the GUI, because
        /// TicTacToeCenterBoard.HitDarts finds a block's view by its BlockIndex.
        /// </summary>
        public void CreateTicTacToeTarget()
        {
            int number = 9;
            if (SixTeenTargetMode)
            {
                number = 16;
            }
            int[] numbers = CreateRandomNumbers(number);
            mTicTacToeBlockData = new TicTacToeBlockData[number];
            _TictacToeGUI.ResetCenterBoard(numbers);
            mTargetNumbers = numbers;
            int index = 0;
            foreach (int i in mTargetNumbers)
            {
                mTicTacToeBlockData[index] = new TicTacToeBlockData(i, index);
                index++;
            }
        }

        /// <summary>
        /// Numbers must be distinct so that a dart number matches at most one block, and length
        /// must not exceed 20. The fixed sequences are 12 to 20 for nine blocks and 4 to 19 for
        /// sixteen; otherwise 1 to 20 is shuffled by sorting on new GUIDs and the first length
        /// values are kept.
        /// </summary>
        private int[] CreateRandomNumbers(int length)
        {
            if (_NotSuffleMode && !SixTeenTargetMode)
            {
                int[] debugNumbers = new int[length];
                for (int i = 0; i < length; i++)
                {
                    debugNumbers[i] = 12 + i;
                }
                return debugNumbers;
            }
            else if (_NotSuffleMode && SixTeenTargetMode)
            {
                int[] debugNumbers = new int[length];
                for (int i = 0; i < length; i++)
                {
                    debugNumbers[i] = 4 + i;
                }
                return debugNumbers;
            }
            else
            {
                return Enumerable.Range(1, 20)
                    .OrderBy(n => Guid.NewGuid())
                    .Take(length)
                    .ToArray();
            }

        }
    }
}
