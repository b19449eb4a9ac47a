/*
 * Runs a 01 darts match between one human seat and an animal AI seat, on top of BaseGameControllor
 * and the GJ judge. Start reads the round limit, starting score, PPR threshold, separate-bull
 * setting and double/master in/out rules from configuration. Each game start or restart rebuilds
 * per-player state in InitFlags and decides which seat the animal holds. Every dart goes through
 * OnBoardHit, which applies the in-rule, recomputes the remainder and chooses finish, bust or
 * normal hit. OnPlayerChange updates statistics and flips mAnimalTurn; on the animal's turn the
 * AnimalArrangeThrow coroutine feeds AI keys back into GJ and then calls ChangePlayer. OnGameOver
 * ranks the players, computes PPR and PPD and submits the human's result.
 */
using LitJson;
using TeldaDor;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRAVOVIA.Game.UI.AnimalZeroOne;
using static TeldaDor.GM;

namespace DRAVOVIA.Game.AnimalZeroOne
{
    public partial class AnimalZeroOne_GameController : BaseGameControllor
    {
        /// <summary>
        /// AI that supplies the animal's dart keys, its displayed stats and its animation state.
        /// </summary>
        public AnimalZeroOneAI _AnimalAI;

        #region FakeTest

        /// <summary>
        /// The _Fake_ values are written into GJ configuration by Start only when _FakeTest is set;
        /// otherwise they have no effect.
        /// </summary>
        public int _Fake_RoundCount = 20;

        public int _Fake_TargetScore = 301;

        public int _Fake_PPR80 = 60;

        public bool _Fake_MedleyMode;

        public bool _Fake_SeparateBull;

        public bool _Fake_DoubleIn;

        public bool _Fake_DoubleOut;

        public bool _Fake_MasterIn;

        public bool _Fake_MasterOut;

        #endregion FakeTest

        /// <summary>
        /// True while the animal seat is throwing; AnimalTurnStart does nothing while it is false.
        /// </summary>
        private bool mAnimalTurn = false;

        /// <summary>
        /// Holds the running throw coroutine so that AnimalTurnStart can stop it before starting a
        /// new one, which keeps a single animal turn active at a time.
        /// </summary>
        private IEnumerator mStartAnimalArrangeTurn;

        public int _AnimalID;

        public int _AnimalState;

        /// <summary>
        /// The human seat, chosen in InitFlags as whichever of players 1 and 2 is not the animal.
        /// </summary>
        private GBPlayer mGBPlayer;

        private GBPlayer mAnimalPlayer;

        /// <summary>
        /// Zero-based index of the human seat (0 or 1), used to look up its round in
        /// mPPRPlayerRound.
        /// </summary>
        private int mGBPlayerNumber = 0;

        /// <summary>
        /// Set when a dart busts; AnimalArrangeThrow stops throwing and plays state 4 while it is
        /// true, and OnPlayerChange clears it.
        /// </summary>
        private bool mIsBust = false;

        public bool _IsAward = false;

        private bool mAnimalResult = false;

        public bool _AnimalResult
        {
            get { return mAnimalResult; }
        }

        public int[] FinishThrewCount { get; set; }

        public bool[] DoorOpened { get; set; }

        public bool SetPPR { get; set; }

        public int PPRFlag { get; set; }

        public bool MedleyMode
        {
            get { return mMedleyMode; }
            set { mMedleyMode = value; }
        }
        public bool SBULL
        {
            get { return mSet_SBULL; }
        }
        public bool DIn
        {
            get { return mSet_DIn; }
        }
        public bool DOut
        {
            get { return mSet_DOut; }
        }
        public bool MIn
        {
            get { return mSet_MIn; }
        }
        public bool MOut
        {
            get { return mSet_MOut; }
        }
        public int TargetRound
        {
            get { return mTargetRound; }
            set { mTargetRound = value; }
        }

        public int TargetScore
        {
            get { return mTargetScore; }
            set { mTargetScore = value; }
        }

        public int ThrowCount
        {
            get { return mThrowCount; }
            set { mThrowCount = value; }
        }

        public int TargetPPR
        {
            get { return mTargetPPR; }
            set { mTargetPPR = value; }
        }

        public string SoundKey
        {
            get { return mKey; }
        }

        public bool AnimalTurn
        {
            get { return mAnimalTurn; }
        }

        /// <summary>
        /// One bool per round for each player, true where that round busted; rebuilt on every game
        /// start and restart.
        /// </summary>
        private List<bool[]> mBustRecord = new List<bool[]>();

        private float[] mRealtimestats;

        /*=====================bool 區=====================*/

        private bool mBust = false;

        private bool mMedleyMode = false;

        private bool mSet_SBULL;

        private bool mSet_DIn;

        private bool mSet_DOut;

        private bool mSet_MIn;

        private bool mSet_MOut;

        private int mTargetRound;

        private int mTargetScore;

        private int mTargetPPR;

        private string mKey;

        private int mThrowCount = 0;

        protected string mScoreType = "103";

        /*===================int[] 區=====================*/

        private int[] mPPRPlayerRound;

        /*==================others 區=====================*/

        private int mNowPlayerNumber;

        /*================================================*/

        public bool BustRecord(int playerIndex, int round)
        {
            // Returns false rather than throwing when the player or round is outside the recorded
            // arrays.
            if (playerIndex >= mBustRecord.Count)
            {
                return false;
            }

            if (round >= mBustRecord[playerIndex].Length)
            {
                return false;
            }

            return mBustRecord[playerIndex][round];
        }

        /// <summary>
        /// Under _FakeTest the fake settings are first written into configuration, so the reads
        /// below pick them up. GJ.MaxRound comes from the round setting, and the game code and
        /// score type come from the target score and the player count. The player-change handler is
        /// subscribed before base.Start runs.
        /// </summary>
        protected override void Start()
        {
            if (this._FakeTest)
            {
                GJ.AddConfigur("RoundCount", _Fake_RoundCount, false);
                GJ.AddConfigur("ZeroOneScore", _Fake_TargetScore, false);
                GJ.AddConfigur("ZeroOnePPR", _Fake_PPR80, false);
                GJ.AddConfigur("separate_bull", this._Fake_SeparateBull, false);
                GJ.AddConfigur("double_in", this._Fake_DoubleIn, false);
                GJ.AddConfigur("double_out", this._Fake_DoubleOut, false);
                GJ.AddConfigur("master_in", this._Fake_MasterIn, false);
                GJ.AddConfigur("master_out", this._Fake_MasterOut, false);
                // game_mode is written as normal first and then overwritten with medley when
                // requested, so exactly one value is left set.
                GJ.AddConfigur("game_mode", "game_mode_nomal", false);
                if (this._Fake_MedleyMode)
                {
                    GJ.AddConfigur("game_mode", "game_mode_medley", false);
                }
            }

            MedleyMode = GJ.GetConfigur<string>("game_mode", "game_mode_nomal").Equals("game_mode_medley");
            Log.e("MedleyMode:" + MedleyMode);

            mSet_SBULL = GJ.GetConfigur<bool>("separate_bull", null);
            mSet_DIn = GJ.GetConfigur<bool>("double_in", null);
            mSet_DOut = GJ.GetConfigur<bool>("double_out", null);
            mSet_MIn = GJ.GetConfigur<bool>("master_in", null);
            mSet_MOut = GJ.GetConfigur<bool>("master_out", null);

            mAnimalTurn = false; //插旗

            _AnimalID = GJ.GetConfigur<int>("animal_id", null);

            TargetRound = GJ.GetConfigur<int>("RoundCount", null);

            TargetScore = GJ.GetConfigur<int>("ZeroOneScore", null);

            TargetPPR = GJ.GetConfigur<int>("ZeroOnePPR", null);

            // Listed round counts map to themselves, 99 maps to 1000 rounds, and any other value
            // is used as is; for example, a setting of 12 gives MaxRound 12.
            switch (TargetRound)
            {
                case 7:
                    GJ.MaxRound = 7;
                    break;

                case 10:
                    GJ.MaxRound = 10;
                    break;

                case 15:
                    GJ.MaxRound = 15;
                    break;

                case 20:
                    GJ.MaxRound = 20;
                    break;

                case 99:
                    GJ.MaxRound = 1000;
                    break;

                default:
                    GJ.MaxRound = TargetRound;
                    break;
            }

            // A 501 start sets mGameCode to 301 and a 701 start sets it to 302; any other start
            // keeps the inherited code.
            switch (mTargetScore)
            {
                case 501:
                    mGameCode = 301;
                    break;

                case 701:
                    mGameCode = 302;
                    break;

                default:
                    break;
            }

            if (GJ.PlayerCount == 2)
            {
                mScoreType = "101";
            };

            GJ.OnPlayerChange += OnPlayerChange; //換人

            base.Start();
        }

        /// <summary>
        /// Asks the network layer for the human's rating, which arrives in OnGetUserRateCallback;
        /// it skips the request when the human has an empty id.
        /// </summary>
        private void GetDranetecId()
        {
            if (mGBPlayer.PlayerEntiy.dranetecId == string.Empty)
            {
                return;
            }

            GM.NM.PlayerNet.GetPlayerRating(mGBPlayer.PlayerEntiy.dranetecId, 101);
        }

        /// <summary>
        /// Slot 0 and slot 1 follow seat order. When player 1 is not the animal, the human's
        /// formatScore1 goes in slot 0 and the AI's AnimalStats in slot 1; otherwise the two are
        /// swapped.
        /// </summary>
        private void OnGetUserRateCallback(JsonData data)
        {
            JsonData tStastmpData = data["statsScore"];

            string tFormatScore1 = tStastmpData["formatScore1"].ToString();
            Log.i("tFormatScore1:" + tFormatScore1);

            if (!GJ.GetPlayer(1).PlayerEntiy.dranetecId.Equals(mAnimalPlayer.PlayerEntiy.dranetecId))
            {
                GJ.GameCtl.GUI.GetComponent<AnimalZeroOne_GUIController>()._RealTimeStats.Set80Persentstats(0, tFormatScore1);
                GJ.GameCtl.GUI.GetComponent<AnimalZeroOne_GUIController>()._RealTimeStats.Set80Persentstats(1, this._AnimalAI.AnimalStats.ToString());
            }
            else
            {
                GJ.GameCtl.GUI.GetComponent<AnimalZeroOne_GUIController>()._RealTimeStats.Set80Persentstats(0, this._AnimalAI.AnimalStats.ToString());
                GJ.GameCtl.GUI.GetComponent<AnimalZeroOne_GUIController>()._RealTimeStats.Set80Persentstats(1, tFormatScore1);
            }
        }

        /*====================功能函數區====================*/
        public int GetRemainScore(GBPlayer player)
        {
            // Sums every round up to MaxRound, not just the rounds played. It also sets SetPPR
            // once the remainder reaches the PPR threshold while PPRFlag is 0; for example, a 301
            // start with threshold 60 after 245 points leaves 56 and arms the freeze.
            int sumScore = 0;
            for (int roundCount = 1; roundCount <= GJ.MaxRound; roundCount++)
            {
                sumScore += SumOfRound(player, roundCount);
            }

            int remainscore = mTargetScore - sumScore;

            if (remainscore <= mTargetPPR && PPRFlag == 0)
            {
                SetPPR = true;
            }

            return remainscore;
        }

        /// <summary>
        /// Returns the total of one round only; CheckAward and the animal's state choices read it.
        /// </summary>
        public int GetHitScore(GBPlayer player, int roundCount)
        {
            int sumScore = 0;

            sumScore = SumOfRound(player, roundCount);

            return sumScore;
        }

        /// <summary>
        /// Freezes points-per-round for every player once per game, only when SetPPR was armed and
        /// PPRFlag is still 0. Each player's total is divided by mPPRPlayerRound, the round in
        /// which that player's current turn began, and rounded to two decimals; for example, 250
        /// points over round 5 gives 50.00. PPRFlag then becomes 1, which blocks further freezes.
        /// </summary>
        private void PPR80Persent()
        {
            if (PPRFlag != 0 || !SetPPR)
            {
                return;
            }

            //計算各項成績
            for (int playerCount = 1; playerCount <= GJ.PlayerCount; playerCount++)
            {
                GBPlayer player = GJ.GetPlayer(playerCount);

                int sumScore = 0;
                for (int roundCount = 1; roundCount <= GJ.MaxRound; roundCount++)
                {
                    sumScore += SumOfRound(player, roundCount);
                }

                player.PPR80 = (float)sumScore / ((float)mPPRPlayerRound[playerCount - 1] * 1f);
                player.PPR80 = Mathf.Round(player.PPR80 * 100f) / 100f;
                player.PPR80Round = mPPRPlayerRound[playerCount - 1];
                player.CreateAnalysisAwardCount();
                player.CreateAnalysisBullCount(1, player, playerCount);
            }
            PPRFlag = 1;
            RealTimeStats();
        }

        /// <summary>
        /// Shows the current player's running average per round: the total through CurrentRound
        /// divided by darts thrown, times 3. For example, 120 points over 6 darts gives 20 per dart
        /// and 60.00 per round. The value is shown for mNowPlayerNumber, so that index must already
        /// point at the current player.
        /// </summary>
        private void RealTimeStats()
        {
            int sumScore = 0;
            for (int roundCount = 1; roundCount <= GJ.CurrentRound; roundCount++)
            {
                sumScore += SumOfRound(GJ.CurrentPlayer, roundCount);
            }

            float getscore = (float)sumScore / GJ.CurrentPlayer.GetThrowCount() * 1f;
            float stats = (getscore * 1f) * 3f;
            stats = Mathf.Round(stats * 100f) / 100f;

            GJ.GameCtl.GUI.GetComponent<AnimalZeroOne_GUIController>().Show_RealTimeStats(mNowPlayerNumber, GJ.CurrentPlayer.PPR80, stats, PPRFlag);
            Log.i("nowstats:" + stats);
            Log.i("mNowPlayerNumber:" + mNowPlayerNumber);
            mRealtimestats[mNowPlayerNumber] = stats;
        }

        /// <summary>
        /// Points per dart counts full rounds before the finishing round as 3 darts each, plus the
        /// darts used in the last round. For example, round 8 finished on the second dart gives
        /// 7*3+2 = 23 darts, and 301/23 gives 13.09. When the count is 0, PPD100 keeps its earlier
        /// value.
        /// </summary>
        private void PPD100Persent()
        {
            //計算各項成績
            for (int playerCount = 1; playerCount <= GJ.PlayerCount; playerCount++)
            {
                GBPlayer player = GJ.GetPlayer(playerCount);

                int sumScore = 0;
                for (int roundCount = 1; roundCount <= GJ.MaxRound; roundCount++)
                {
                    sumScore += SumOfRound(player, roundCount);
                }

                float ThrewCount = ((float)mPPRPlayerRound[playerCount - 1] - 1) * 3 + FinishThrewCount[playerCount - 1];

                if (ThrewCount != 0)
                {
                    player.PPD100 = ((float)sumScore / ((float)ThrewCount * 1f));
                }

                player.PPD100 = Mathf.Round(player.PPD100 * 100f) / 100f;
            }
            PPRFlag = 1;
        }

        /// <summary>
        /// Every player starts at rank 1 and gains one rank for each player with a smaller
        /// remainder, so ties share a rank. For example, remainders 0, 40, 40 give ranks 1, 2, 2. A
        /// single player gets rank 0. GetRemainScore may also arm SetPPR as a side effect here.
        /// </summary>
        public void CalculateRank()
        {
            for (int count = 0; count < GJ.PlayerCount; count++)
            {
                GJ.GetPlayer(count + 1).GBResult.Rank = 1;
            }

            if (GJ.PlayerCount == 1)
            {
                GJ.GetPlayer(1).GBResult.Rank = 0;
                return;
            }
            // 玩家
            for (int countA = 0; countA < GJ.PlayerCount; countA++)
            {
                GBPlayer playerA = GJ.GetPlayer(countA + 1);
                // 比較玩家
                for (int countB = 0; countB < GJ.PlayerCount; countB++)
                {
                    GBPlayer playerB = GJ.GetPlayer(countB + 1);
                    if (GetRemainScore(playerA) < GetRemainScore(playerB))
                    {
                        playerB.GBResult.Rank += 1;
                    }
                }
            }

            // The animal counts as winning when a rank-1 seat has the animal's id; a tie at rank 1
            // also counts.
            mAnimalResult = false;

            for (int i = 1; i <= GJ.PlayerCount; i++)
            {
                if (GJ.GetPlayer(i).GBResult.Rank == 1 && mAnimalPlayer.PlayerEntiy.dranetecId == GJ.GetPlayer(i).PlayerEntiy.dranetecId)
                {
                    mAnimalResult = true;
                }
            }
        }

        /// <summary>
        /// Adds the scores of the round's MaxThrow darts. With separate bull on, a single bull
        /// counts 25 instead of the value GJ.GetScore gives.
        /// </summary>
        public int SumOfRound(GBPlayer player, int round)
        {
            int sum = 0;
            for (int throwCount = 1; throwCount <= GJ.MaxThrow; throwCount++)
            {
                string key = player.GetKey(round, throwCount);

                if (SBULL && GJ.GetAreaName(key) == GameJudge.DartsAreaNames.Single_Bull)
                {
                    sum += 25;
                }
                else
                {
                    sum += GJ.GetScore(key);
                }
            }
            return sum;
        }

        /// <summary>
        /// The arrays are sized by GJ.PlayerCount, and the seat lookup uses players 1 and 2, so two
        /// seats are needed. Every player's turn round starts at 1, so a PPR freeze in round 1
        /// divides by 1.
        /// </summary>
        private void InitFlags()
        {
            mSet_SBULL = GJ.GetConfigur<bool>("separate_bull", null);
            mSet_DIn = GJ.GetConfigur<bool>("double_in", null);
            mSet_DOut = GJ.GetConfigur<bool>("double_out", null);
            mSet_MIn = GJ.GetConfigur<bool>("master_in", null);
            mSet_MOut = GJ.GetConfigur<bool>("master_out", null);
            DoorOpened = new bool[GJ.PlayerCount];//門
            PPRFlag = 0;
            mPPRPlayerRound = new int[GJ.PlayerCount];
            FinishThrewCount = new int[GJ.PlayerCount];
            mRealtimestats = new float[GJ.PlayerCount];

            mIsBust = false;
            _IsAward = false;

            mNowPlayerNumber = 0;

            mGBPlayerNumber = 0;

            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                mPPRPlayerRound[i] = 1;
            }
            // The animal seat is found by comparing player 1's id with _AnimalID as a string. If
            // player 1 is human, the animal throws second and the virtual board is removed until
            // its turn.
            if (GJ.GetPlayer(1).PlayerEntiy.dranetecId != _AnimalID.ToString())
            {
                mAnimalTurn = false;
                mGBPlayer = GJ.GetPlayer(1);
                mAnimalPlayer = GJ.GetPlayer(2);
                mGBPlayerNumber = 0;
                GJ.GameCtl.GUI.GetComponentInChildren<AnimalZeroOne_GUIController>().DeleteVirtualBoard();
            }
            else
            {
                mAnimalTurn = true;
                mAnimalPlayer = GJ.GetPlayer(1);
                mGBPlayer = GJ.GetPlayer(2);
                mGBPlayerNumber = 1;
            }

            _AnimalAI.InitAnimalData();

            AnimalSSPJController.instance.CreateAnimalSSObject(_AnimalID);
            GJ.GameCtl.GUI.GetComponent<AnimalZeroOne_GUIController>().PlayAnimalAnimation(0);
            // The rating callback is registered here, before OnGameStart calls GetDranetecId, so
            // the response has a handler.
            GM.NM.PlayerNet.Reg_GetPlayerRating(OnGetUserRateCallback, false); //角色PPR
        }

        //--------------------------

        protected override void OnGameStart()
        {
            // The order matters: the bust arrays and InitFlags must be ready before GetDranetecId
            // and AnimalTurnStart read mGBPlayer and mAnimalTurn. AnimalTurnStart only acts when
            // the animal holds the first seat.
            base.OnGameStart();

            mBustRecord.Clear();

            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                bool[] bustArray = new bool[GJ.MaxRound];

                // A 7-round game gets 8 bust slots instead of 7.
                if (GJ.MaxRound == 7)
                {
                    bustArray = new bool[8];
                }

                mBustRecord.Add(bustArray);
            }

            InitFlags();
            GJ.GameCtl.GUI.GetComponent<AnimalZeroOne_GUIController>()._RealTimeStats.InitValue();

            GetDranetecId();
            AnimalTurnStart();
        }

        /// <summary>
        /// Repeats the OnGameStart reset after base.OnGameRestart, so a restarted game begins with
        /// fresh bust records, flags and stats.
        /// </summary>
        protected override void OnGameRestart()
        {
            base.OnGameRestart();

            mBustRecord.Clear();

            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                bool[] bustArray = new bool[GJ.MaxRound];

                if (GJ.MaxRound == 7)
                {
                    bustArray = new bool[8];
                }

                mBustRecord.Add(bustArray);
            }

            InitFlags();
            GJ.GameCtl.GUI.GetComponent<AnimalZeroOne_GUIController>()._RealTimeStats.InitValue();

            GetDranetecId();
            AnimalTurnStart();
        }

        /// <summary>
        /// ThrowCount and FinishThrewCount record this dart's throw number. A PPRFlag of 1 becomes
        /// 2 on the first dart after a freeze, so OnRoundReverse no longer undoes that freeze.
        /// </summary>
        protected override void OnBoardHit(int round, int gThrow, string key)
        {
            ThrowCount = gThrow;
            if (PPRFlag == 1)
            {
                PPRFlag = 2;
            }
            FinishThrewCount[GJ.CurrentPlayerIndex - 1] = gThrow;
            // Until the player's door opens, a dart not allowed by the in-rule is rewritten as
            // MISS@ and stored in place of the hit. Double-in needs "D" in the area, while
            // master-in also accepts "T" or "BULL". Double-in is checked first when both are set.
            if (DIn || MIn)
            {
                if (DoorOpened[GJ.CurrentPlayerIndex - 1] == false)
                {
                    string t_area = GJ.GetDart(key);
                    if (DIn)
                    {
                        if (!t_area.Contains("D"))
                        {
                            key = "MISS@";
                            GJ.CurrentPlayer.SetThrow(GJ.CurrentRound, GJ.CurrentThrow, key);
                        }
                        else
                        {
                            DoorOpened[GJ.CurrentPlayerIndex - 1] = true;
                        }
                    }
                    else if (MIn)
                    {
                        if (!t_area.Contains("D") && !t_area.Contains("T") && !t_area.Contains("BULL"))
                        {
                            key = "MISS@";
                            GJ.CurrentPlayer.SetThrow(GJ.CurrentRound, GJ.CurrentThrow, key);
                        }
                        else
                        {
                            DoorOpened[GJ.CurrentPlayerIndex - 1] = true;
                        }
                    }
                }
            }

            // The remainder is computed after the possible MISS@ rewrite, so a closed-door dart
            // scores nothing.
            SetRemainKey(key);
            int remainscore = GetRemainScore(GJ.CurrentPlayer);
            mBust = false;

            RealTimeStats();


            // Reaching exactly 0 ends the game only when the finishing area satisfies the
            // out-rule; for example, with double-out a single 16 on 16 remaining busts while D8
            // finishes. A finish calls base.OnBoardHit before OverGame, so the final dart is
            // processed before the game closes.
            if (remainscore == 0)
            {
                string t_area = GJ.GetDart(key);
                if (DOut)
                {
                    if (!t_area.Contains("D"))
                    {
                        mBust = true;
                    }
                    else
                    {
                        base.OnBoardHit(round, gThrow, key);
                        GJ.OverGame();
                    }
                }
                else if (MOut)
                {
                    if (!t_area.Contains("D") && !t_area.Contains("T") && !t_area.Contains("BULL"))
                    {
                        mBust = true;
                    }
                    else
                    {
                        base.OnBoardHit(round, gThrow, key);
                        GJ.OverGame();
                    }
                }
                else
                {
                    base.OnBoardHit(round, gThrow, key);
                    GJ.OverGame();
                }
            }
            else if (remainscore < 0)
            {
                mBust = true;
            }
            else if (remainscore == 1)
            {
                if (DOut || MOut)
                {
                    mBust = true;
                }
            }

            // Each round's slot is overwritten by its latest dart, so the record keeps whether the
            // round ended busted.
            mBustRecord[GJ.CurrentPlayerIndex - 1][GJ.CurrentRound - 1] = mBust;

            // A bust passes the round to RestRound and cancels any armed PPR freeze. It does not
            // call base.OnBoardHit, and mIsBust stops the animal's coroutine from throwing further
            // darts.
            if (mBust)
            {
                GJ.CurrentPlayer.RestRound(GJ.CurrentRound);
                SetPPR = false;
                mIsBust = true;

                int tsendNextThrow = 3;
                tsendNextThrow -= mThrowCount;
                FinishThrewCount[mNowPlayerNumber] = 3;
                RealTimeStats();
            }
            else if (!GJ.IsOver)
            {
                base.OnBoardHit(round, gThrow, key);
            }
        }

        /// <summary>
        /// Runs the one-time PPR freeze after the base turn handling when a turn ends.
        /// </summary>
        protected override void OnTurnFinish()
        {
            base.OnTurnFinish();
            PPR80Persent();
        }

        /// <summary>
        /// Runs on GJ's player-change event. AwardCheck must run before mNowPlayerNumber moves, so
        /// it checks the outgoing player's round. The outgoing player is marked as 3 darts used;
        /// the incoming player gets 0 darts, its turn round recorded and fresh bust, award and PPR
        /// flags.
        /// </summary>
        private void OnPlayerChange()
        {
            PPR80Persent();
            AwardCheck();
            if (!GJ.ClickReverse)
            {
                if (FinishThrewCount[mNowPlayerNumber] < 3)
                {
                    int tsendNextThrow = 3;
                    tsendNextThrow -= mThrowCount;
                }
            }
            else
            {
                ThrowCount = 3;
            }
            FinishThrewCount[mNowPlayerNumber] = 3;
            mNowPlayerNumber = GJ.CurrentPlayerIndex - 1;

            RealTimeStats();

            FinishThrewCount[mNowPlayerNumber] = 0;

            mPPRPlayerRound[GJ.CurrentPlayerIndex - 1] = GJ.CurrentRound;
            SetPPR = false;

            mIsBust = false;

            _IsAward = false;

            // mAnimalTurn flips on each change, but a reverse always makes it false;
            // AnimalTurnStart then starts the animal only when it is true.
            if (!mAnimalTurn && !GJ.ClickReverse)
            {
                mAnimalTurn = true;
            }
            else
            {
                mAnimalTurn = false;
            }

            AnimalTurnStart();
        }

        /// <summary>
        /// Undoing a round refreshes the stats and resets the dart count. In round 1 it closes the
        /// door again, so the in-rule applies afresh. It clears that round's bust slot and undoes a
        /// freeze only while PPRFlag is still 1. The animal resumes if it owns the current seat.
        /// </summary>
        protected override void OnRoundReverse(List<string> keys)
        {
            base.OnRoundReverse(keys);
            RealTimeStats();
            GJ.GameCtl.GUI.GetComponent<AnimalZeroOne_GUIController>()._RealTimeStats.NotActive80Persent(PPRFlag);
            this.ThrowCount = 0;

            if (GJ.CurrentRound == 1)
            {
                DoorOpened[GJ.CurrentPlayerIndex - 1] = false;
            }

            mBustRecord[GJ.CurrentPlayerIndex - 1][GJ.CurrentRound - 1] = false;

            if (PPRFlag == 1)
            {
                PPRFlag = 0;
            }

            if (GJ.CurrentPlayer.PlayerEntiy.dranetecId == mAnimalPlayer.PlayerEntiy.dranetecId)
            {
                mAnimalTurn = true;
            }

            AnimalTurnStart();
        }

        /// <summary>
        /// Acts only when ThrowCount is 2. It then passes the current player's 1-based number, its
        /// turn round and whether that round reached the award total to the GUI.
        /// </summary>
        public void AwardCheck()
        {
            if (ThrowCount == 2)
            {
                GJ.GameCtl.GUI.GetComponent<AnimalZeroOne_GUIController>().SetLowTonAward(mNowPlayerNumber + 1, mPPRPlayerRound[mNowPlayerNumber], CheckAward(mNowPlayerNumber + 1, mPPRPlayerRound[mNowPlayerNumber]));
            }
        }

        /// <summary>
        /// CalculateRank runs first because AnimalGameOver and the result record read
        /// _AnimalResult. If no freeze happened during play, one is forced here.
        /// </summary>
        protected override void OnGameOver()
        {
            base.OnGameOver();
            AwardCheck();
            CalculateRank();

            if (PPRFlag == 0)
            {
                SetPPR = true;
                PPR80Persent();
            }

            if (GJ.PlayerCount == 2)
            {
                mScoreType = "101";
            }
            else
            {
                mScoreType = "103";
            }

            PPD100Persent();

            AnimalGameOver();

            string playerId = string.Empty;

            // Seats other than the human copy their PPR80 onto the animal player. Only the human's
            // seat builds and submits a result entity.
            for (int i = 1; i <= GJ.PlayerCount; i++)
            {
                GBPlayer player = GJ.GetPlayer(i);
                string dranetecId = player.PlayerEntiy.dranetecId;
                if (player.PlayerEntiy.dranetecId != mGBPlayer.PlayerEntiy.dranetecId)
                {
                    mAnimalPlayer.PPR80 = player.PPR80;
                }
                else
                {
                    string tGametype = "0";

                    string tAwards = "0";

                    playerId = player.PlayerEntiy.dranetecId;

                    tGametype = "1"; // 0 = is Party mode, 1 = is normal mode

                    tAwards = CreateAnalysisData(player);

                    string rank = player.GBResult.Rank.ToString();

                    string awards = string.Empty;
                    // Award counts are joined as key,value pairs separated by ';', and the
                    // trailing ';' is removed. For example, {1:2, 5:1} gives "1,2;5,1".
                    foreach (KeyValuePair<int, int> awardCount in GUI.Award.GetAllAwardCounts(i))
                    {
                        string label = awardCount.Key.ToString() + "," + awardCount.Value.ToString() + ";";
                        awards += label;
                    }

                    if (awards != string.Empty)
                    {
                        awards = awards.Remove(awards.Length - 1, 1);
                    }

                    if (tAwards != "0")
                        tAwards = tAwards.Remove(tAwards.Length - 1, 1);

                    float t_ppr80 = mGBPlayer.PPR80 = player.PPR80;
                    float t_ppd100 = player.PPD100;

                    // PPR and PPD are reported as 0 when separate bull is in play but disabled in
                    // PrefsUtil, or when PPR80 is NaN.
                    if (!PrefsUtil.MSEPARATEBULLEnable && SBULL)
                    {
                        t_ppr80 = 0;
                        t_ppd100 = 0;
                    }
                    if (t_ppr80.ToString() == "NaN")
                    {
                        t_ppr80 = 0;
                        t_ppd100 = 0;
                    }

                    // Analysis awards are sent as "0" whenever separate bull, master-in or
                    // double-in is active.
                    if (SBULL || MIn || DIn)
                    {
                        tAwards = "0";
                    }
                    Log.i("gametype: " + tGametype);
                    Log.i("awardCount: " + tAwards);
                    GBEntities.GBResultEntity result = new GBEntities.GBResultEntity(0, player.PlayerEntiy.dranetecId, mGameCode, GJ.PlayerCount, mScoreType, t_ppr80.ToString("F"), t_ppd100.ToString("F"), awards, "0", "0", tGametype, tAwards, 0, 100);
                    GJ.GetPlayer(i).PrepareRusult(result);
                    GM.NM.GameNet.PrepareResult(player);
                }
            }

            // Records the match against _AnimalID, passing the negation of the animal's win and
            // both seats' PPR80 values.
            GM.NM.GameNet.MakeGameResultRecord(playerId, _AnimalID.ToString(), mGameCode, !_AnimalResult, mGBPlayer.PPR80.ToString(), mAnimalPlayer.PPR80.ToString());
        }

        /// <summary>
        /// Builds six entries "index;best;total," in a fixed order. Entry 1 is single bulls over
        /// all darts thrown, entry 2 is inner bulls over single bulls, and entries 3 to 6 use
        /// PPR80Round as their total. For example, "1;3;24,2;1;3,3;2;8,..." ends in a comma, which
        /// OnGameOver removes.
        /// </summary>
        private string CreateAnalysisData(GBPlayer player)
        {
            string tAwards = string.Empty;
            int roundCount = player.PPR80Round;
            int tthrewcount = player.TotalCountThrow;
            int[] totalArray = new int[] { tthrewcount, player.SingleBullCount, roundCount, roundCount, roundCount, roundCount };
            int[] bestArray = new int[] { player.SingleBullCount, player.InnerBullCount, player.LowtonCount, player.HatTrickCount, player.HatTryCount, player.HattrySucessCount };

            for (int i = 1; i <= 6; i++)
            {
                tAwards += i + ";" + bestArray[i - 1] + ";" + totalArray[i - 1] + ",";
            }
            return tAwards;
        }

        //--------------------------
        public void SetRemainKey(string key)
        {
            // Stores the latest dart key, which the SoundKey property exposes.
            mKey = key;
        }

        //--------------------------
        public bool CheckAward(int playerCount, int roundCount)
        {
            // A round counts as an award when its total is 101 or more; for example, T20, T20, S20
            // gives 140, which is true.
            if (GetHitScore(GJ.GetPlayer(playerCount), roundCount) >= 101)
            {
                return true;
            }

            return false;
        }

        //--------------------------
        public void AnimalTurnStart()
        {
            // The animal's mood comes from the human's score in the human's latest turn round.
            // GetAnimalScore is only logged here, but it can also arm SetPPR. Any earlier
            // coroutine is stopped before a new one starts.
            if (mAnimalTurn == false)
            {
                return;
            }

            int animalscore = GetAnimalScore();

            _AnimalAI.SetAnimalState(GetHitScore(mGBPlayer, mPPRPlayerRound[mGBPlayerNumber]));
            _AnimalState = _AnimalAI.AnimalState;
            GJ.GameCtl.GUI.GetComponentInChildren<AnimalZeroOne_GUIController>().PlayAnimalAnimation(_AnimalState);
            GJ.GameCtl.GUI.GetComponentInChildren<AnimalZeroOne_GUIController>().ShowVirtualBoard();
            Log.i("animalScore:" + animalscore);
            if (mStartAnimalArrangeTurn != null)
                StopCoroutine(mStartAnimalArrangeTurn);
            mStartAnimalArrangeTurn = AnimalArrangeThrow();

            StartCoroutine(mStartAnimalArrangeTurn);
        }

        /// <summary>
        /// After a 3-second lead-in, each dart shows the predicted area, waits 2 seconds, resumes
        /// the game and feeds the key to GJ. The loop stops early on a bust or when the game ends.
        /// Afterwards it plays the round's animation (state 4 on a bust), waits 1 second plus 3
        /// more when _IsAward is set, and ends the turn.
        /// </summary>
        public IEnumerator AnimalArrangeThrow()
        {
            string key = string.Empty;
            yield return new WaitForSeconds(3);
            for (int throwround = 0; throwround < GJ.MaxThrow; throwround++)
            {
                float timer = 2.0f;
                if (mIsBust || GJ.IsOver)
                {
                    break; //爆掉跳出
                }

                int animalscore = GetRemainScore(mAnimalPlayer);
                string predictionkey = "4.0@";

                // With 180 or less remaining, the AI picks a target area from the remainder and
                // the zero-based throw index. Above that, the key comes from AnimalThrowkey by
                // zero-based round and throw, and the prediction stays at its default key.
                if (animalscore <= 180)
                {
                    predictionkey = _AnimalAI.AnimalArrangeThrowAreaKey(animalscore, GJ.CurrentThrow - 1);
                    key = _AnimalAI.AnimalArrangeThrow();
                }
                else
                {
                    key = _AnimalAI.AnimalThrowkey(GJ.CurrentRound - 1, GJ.CurrentThrow - 1);
                }

                // The default key and "8.0@" both show the bull area; any other prediction
                // highlights that key's area.
                if (predictionkey == "4.0@" || predictionkey == "8.0@")
                {
                    GJ.GameCtl.GUI.GetComponentInChildren<AnimalZeroOne_GUIController>().ShowThrowBullArea();
                }
                else
                {
                    GJ.GameCtl.GUI.GetComponentInChildren<AnimalZeroOne_GUIController>().ShowThrowArea(predictionkey);
                }
                yield return new WaitForSeconds(timer);

                GJ.ResumeGame();
                GJ.OnJaldanixEvent(key);
            }

            //動畫
            _AnimalAI.SetAnimalThrowSelfState(GetHitScore(mAnimalPlayer, GJ.CurrentRound));
            if (mIsBust)
            {
                _AnimalAI.AnimalState = 4;
            }

            _AnimalState = _AnimalAI.AnimalState;

            GJ.GameCtl.GUI.GetComponentInChildren<AnimalZeroOne_GUIController>().PlayAnimalAnimation(_AnimalState);

            yield return new WaitForSeconds(1);

            //過關獎處理

            if (_IsAward)
            {
                yield return new WaitForSeconds(3);
            }

            AnimalTurnFinish();
        }

        /// <summary>
        /// Hands the turn on unless the game is over; a finished game keeps the board and the
        /// current player.
        /// </summary>
        public void AnimalTurnFinish()
        {
            if (!GJ.IsOver)
            {
                GJ.GameCtl.GUI.GetComponentInChildren<AnimalZeroOne_GUIController>().DeleteVirtualBoard();
                GJ.ChangePlayer();
            }
        }

        /// <summary>
        /// Plays state 1 when the animal won and state 4 otherwise, the same state a bust uses.
        /// </summary>
        public void AnimalGameOver()
        {
            if (_AnimalResult)
            {
                _AnimalAI.AnimalState = 1;
            }
            else
            {
                _AnimalAI.AnimalState = 4;
            }
            _AnimalState = _AnimalAI.AnimalState;

            GJ.GameCtl.GUI.GetComponentInChildren<AnimalZeroOne_GUIController>().PlayAnimalAnimation(_AnimalState);
        }

        /// <summary>
        /// Works like GetRemainScore for the animal's seat but only sums rounds up to CurrentRound,
        /// and it arms the same PPR freeze.
        /// </summary>
        public int GetAnimalScore()
        {
            GBPlayer player = mAnimalPlayer;

            int sumScore = 0;
            for (int roundCount = 1; roundCount <= GJ.CurrentRound; roundCount++)
            {
                sumScore += SumOfRound(player, roundCount);
            }

            int remainscore = mTargetScore - sumScore;

            if (remainscore <= mTargetPPR && PPRFlag == 0)
            {
                SetPPR = true;
            }
            return remainscore;
        }
    }
}
