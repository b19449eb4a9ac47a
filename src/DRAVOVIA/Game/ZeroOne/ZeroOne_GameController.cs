/*
 * Runs the rules and statistics of a countdown darts game, in which each player or team starts
 * from a target score and must reach exactly zero. Start reads the rule settings and round count
 * from the configuration, picks a game code and, with auto handicap, a starting score per slot.
 * OnGameStart and OnGameRestart then size the per-slot bust and door arrays and request each
 * player's rating, whose callback fills the live 80-percent stat. Every dart goes through
 * OnBoardHit, which applies the in rule and checks for a bust or a finish through CheckOverGame
 * before passing the hit to the base controller. OnPlayerChange picks the next active player,
 * keeps the previous player and round for reversal, and updates the PPR round counts that
 * PPR80Persent and PPD100Persent divide by. OnGameOver builds a result entry per player from these
 * figures.
 */
using BestHTTP;
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI.ZeroOne;
using LitJson;
using TeldaDor;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Vectrosity;

namespace DRAVOVIA.Game.ZeroOne
{
    public class ZeroOne_GameController : BaseGameControllor
    {
        /// <summary>
        /// Inspector values that Start pushes into the configuration only when _FakeTest is set;
        /// _Fake_MedleyMode switches game_mode from the normal value to the medley one.
        /// </summary>
        public int _Fake_RoundCount = 20;
        public int _Fake_TargetScore = 301;
        public int _Fake_PPR80 = 60;
        public bool _Fake_MedleyMode = false;
        public bool _Fake_SeparateBull = false;
        public bool _Fake_DoubleIn = false;
        public bool _Fake_DoubleOut = false;
        public bool _Fake_MasterIn = false;
        public bool _Fake_MasterOut = false;

        public bool[] DoorOpened { get; set; }   //Store Each User Door Was Opped from Double IN or Master IN
        public bool SetPPR { get; set; }
        public int PPRFlag { get; set; }         //不需要顯示ppr，0為比賽進行中，1為前一分數 2為執行結束時 3為所有比賽結束時

        /// <summary>
        /// One bool array per slot (a player, or a team in VS mode), indexed by zero-based round;
        /// an entry is true when that turn busted. It is rebuilt on every start and restart.
        /// </summary>
        List<bool[]> mBustRecord = new System.Collections.Generic.List<bool[]>();
        protected string mScoreType = "103";

        /// <summary>
        /// Darts thrown by each player in the turn in progress, indexed zero-based by player; set
        /// to 3 once a turn ends or busts, and used by PPD100Persent for the last turn's dart
        /// count.
        /// </summary>
        private int[] mFinishThrewCount;
        /// <summary>
        /// Last real-time per-round average shown for each player, written by RealTimeStats.
        /// </summary>
        private float[] mRealtimestats;

        /// <summary>
        /// mSetList holds, in request order, the zero-based slots whose rating was requested;
        /// mStatsList holds the 80-percent stat text per player, starting at "0.00".
        /// </summary>
        List<int> mSetList = new List<int>();
        List<string> mStatsList = new List<string>();

        /// <summary>
        /// Team averages, with team A at index 0 and team B at index 1; filled only in VS mode.
        /// </summary>
        float[] mPPR80 = new float[2];
        float[] mPPD100 = new float[2];
        
        /// <summary>
        /// Rank of team A and team B, set by CalculateTeamRank.
        /// </summary>
        private int[] mTeamRank = new int[2];
        private bool mBust;
        private bool mMedleyMode;
        private bool mSet_SBULL;
        private bool mSet_DIn;
        private bool mSet_DOut;
        private bool mSet_MIn;
        private bool mSet_MOut;
        private bool mContinueMode;
        private int mTargetRound;
        private int mTargetScore;
        private int mTargetPPR;
        private string mSoundKey;
        private int mThrowCount;
        /// <summary>
        /// Round count per player, used as the PPR80 divisor and for the PPD100 dart count; it
        /// starts at 1.
        /// </summary>
        private int[] mPPRPlayerRound ;
        /// <summary>
        /// mNowPlayerNumber is the zero-based index of the player throwing; mPlayerIndex and
        /// mRoundIndex are the one-based player and round. The Chace fields keep the previous pair
        /// so a reverse can go back to it.
        /// </summary>
        private int mNowPlayerNumber;
        private int mPlayerIndex;
        private int mPlayerIndexChace;
        private int mRoundIndex;
        private int mRoundIndexChace;
        /// <summary>
        /// Counts rating callbacks received, so each one is paired with the next entry of mSetList.
        /// </summary>
        private int callCount = 0;

        public bool MedleyMode { get => mMedleyMode; set => mMedleyMode = value; }
        public bool SBULL { get => mSet_SBULL; }
        public bool DIn { get => mSet_DIn; }
        public bool DOut { get => mSet_DOut; }
        public bool MIn { get => mSet_MIn; }
        public bool MOut { get => mSet_MOut; }
        public bool ContinueMode { get => mContinueMode; }
        public int TargetRound { get => mTargetRound; set => mTargetRound = value; }
        public int TargetScore { get => mTargetScore; set => mTargetScore = value; }
        public int ThrowCount { get => mThrowCount; set => mThrowCount = value; }
        public int TargetPPR { get => mTargetPPR; set => mTargetPPR = value; }
        public string SoundKey { get => mSoundKey;  }
        public float[] TeamPPR80Array { get => mPPR80; }
        public float[] TeamPPD100Array { get => mPPD100;  }

        public int[] TargetScoreArray { get => mTargetScoreArray; set => mTargetScoreArray = value; }
        public int[] TeamRank { get => mTeamRank; }
        public int PlayerIndex => mPlayerIndex;
        public int RoundIndex => mRoundIndex;

        public ZeroOneAutoHandicap _Handicap;
        private int[] mTargetScoreArray;
        private bool Autohandicap;

        /// <summary>
        /// Returns whether the given slot busted in the given zero-based round. An index past
        /// either array logs and returns false instead of throwing. Example: after slot 0 busts in
        /// round 3, BustRecord(0, 2) is true.
        /// </summary>
        public bool BustRecord(int playerIndex,int round)
        {
            
            if (playerIndex >= mBustRecord.Count)
            {
                Log.i("type:a  playerIndex" + playerIndex + " mBustRecord:" + mBustRecord.Count);
                return false;
            }
            if (round >= mBustRecord[playerIndex].Length)
            {

                Log.i("type:b  round" + playerIndex + " mBustRecord[" + playerIndex + "]:" + mBustRecord[playerIndex].Length);
                return false;
            }
            return mBustRecord[playerIndex][round];
        }
     
        protected override void Start()
        {
            if (_FakeTest)
            {
                TeldaDor.GM.GJ.AddConfigur("RoundCount", _Fake_RoundCount);
                TeldaDor.GM.GJ.AddConfigur("ZeroOneScore", _Fake_TargetScore);
                TeldaDor.GM.GJ.AddConfigur("ZeroOnePPR", _Fake_PPR80);
                TeldaDor.GM.GJ.AddConfigur("separate_bull", _Fake_SeparateBull);
                TeldaDor.GM.GJ.AddConfigur("double_in", _Fake_DoubleIn);
                TeldaDor.GM.GJ.AddConfigur("double_out", _Fake_DoubleOut);
                TeldaDor.GM.GJ.AddConfigur("master_in", _Fake_MasterIn);
                TeldaDor.GM.GJ.AddConfigur("master_out", _Fake_MasterOut);
                TeldaDor.GM.GJ.AddConfigur("game_mode", "game_mode_nomal");
                if (_Fake_MedleyMode)
                {
                    TeldaDor.GM.GJ.AddConfigur("game_mode", "game_mode_medley");
                }
            }
            // Any game_mode other than the medley value counts as normal.
            MedleyMode = TeldaDor.GM.GJ.GetConfigur<string>("game_mode", "game_mode_nomal").Equals("game_mode_medley");

            Autohandicap = TeldaDor.GM.GJ.GetConfigur<bool>("AutoHandicap");
            // In VS mode the two teams are the slots, so arrays sized from this count get two
            // entries whatever the number of players.
            int PlayerCount = TeldaDor.GM.GJ.PlayerCount;
            if (TeldaDor.GM.GJ.IsVSMod)
            {
                PlayerCount = 2;
            }
           
            // With one slot, the handicap setting is written back as false and reread, so later
            // checks of Autohandicap see it off.
            if(Autohandicap && PlayerCount==1)
            {
                TeldaDor.GM.GJ.AddConfigur("AutoHandicap", false);
                Autohandicap = TeldaDor.GM.GJ.GetConfigur<bool>("AutoHandicap");
            }

            mTargetScoreArray = new int[PlayerCount];

            mSet_SBULL = TeldaDor.GM.GJ.GetConfigur<bool>("separate_bull");
            mSet_DIn = TeldaDor.GM.GJ.GetConfigur<bool>("double_in");
            mSet_DOut = TeldaDor.GM.GJ.GetConfigur<bool>("double_out");
            mSet_MIn = TeldaDor.GM.GJ.GetConfigur<bool>("master_in");
            mSet_MOut = TeldaDor.GM.GJ.GetConfigur<bool>("master_out");
            // ContinueMode is read only with more than two players; otherwise it stays false and
            // the first finish ends the game.
            if (PlayerCount > 2)
            {
                mContinueMode = TeldaDor.GM.GJ.GetConfigur<bool>("ContinueMode");
            }
            TargetRound = TeldaDor.GM.GJ.GetConfigur<int>("RoundCount");
            mTargetScore = TeldaDor.GM.GJ.GetConfigur<int>("ZeroOneScore");
            TargetPPR = TeldaDor.GM.GJ.GetConfigur<int>("ZeroOnePPR");

            // 99 maps to 1000 rounds, and every other value, listed or not, is used unchanged.
            switch (TargetRound)
            {
                case 7:
                    TeldaDor.GM.GJ.MaxRound = 7;
                    break;
                case 10:
                    TeldaDor.GM.GJ.MaxRound = 10;
                    break;
                case 15:
                    TeldaDor.GM.GJ.MaxRound = 15;
                    break;
                case 20:
                    TeldaDor.GM.GJ.MaxRound = 20;
                    break;
                case 99:
                    TeldaDor.GM.GJ.MaxRound = 1000;
                    break;
                default:
                    TeldaDor.GM.GJ.MaxRound = TargetRound;
                    break;
            }
            // The game code comes from the starting score and from whether there is one player; a
            // score outside the six listed leaves mGameCode as it was. This test uses the real
            // player count, not the slot count.
            if (TeldaDor.GM.GJ.PlayerCount == 1)
            {
                mScoreType = "101";
                switch (mTargetScore)
                {
                    case 301:
                        mGameCode = 101;
                        break;

                    case 501:
                        mGameCode = 102;
                        break;

                    case 701:
                        mGameCode = 103;
                        break;

                    case 901:
                        mGameCode = 104;
                        break;

                    case 1101:
                        mGameCode = 105;
                        break;

                    case 1501:
                        mGameCode = 106;
                        break;

                    default:
                        break;
                }
            }
            else
            {
                mScoreType = "101";
                switch (mTargetScore)
                {
                    case 301:
                        mGameCode = 107;
                        break;

                    case 501:
                        mGameCode = 108;
                        break;

                    case 701:
                        mGameCode = 109;
                        break;

                    case 901:
                        mGameCode = 110;
                        break;

                    case 1101:
                        mGameCode = 111;
                        break;

                    case 1501:
                        mGameCode = 112;
                        break;

                    default:
                        break;
                }
                // In VS mode a 2 is appended as a digit, so for 301 the code 107 becomes 1072.
                if (TeldaDor.GM.GJ.IsVSMod)
                {
                    string s = mGameCode + "2";
                    mGameCode = int.Parse(s);
                }



                // Every slot starts from the same score unless auto handicap replaces it.
                for (int i = 1; i <= PlayerCount; i++)
                {
                    mTargetScoreArray[i - 1] = mTargetScore;
                }

                if (Autohandicap)
                {

                    if (!TeldaDor.GM.GJ.IsVSMod)
                    {
                        // Handicapped scores come per player outside VS mode and per team in it.
                        // Each is stored as ZeroOneScore1, ZeroOneScore2 and so on, and
                        // mTargetScore takes slot 1's value.
                        mTargetScoreArray = _Handicap.ChangeGameScoreSetting(TeldaDor.GM.GJ.PlayersList, mTargetScore);

                    }
                    else
                    {
                        mTargetScoreArray = _Handicap.GetTeamList(TeldaDor.GM.GJ.PlayersList, TargetScore);

                    }

                    for (int i = 1; i <= PlayerCount; i++)
                    {
                        TeldaDor.GM.GJ.AddConfigur("ZeroOneScore" + i.ToString(), mTargetScoreArray[i - 1]);
                    }

                    mTargetScore = TeldaDor.GM.GJ.GetConfigur<int>("ZeroOneScore1");
                }

            }



            // Registers the player change handler and the rating callback that
            // OnGetUserRateCallback serves, before the base Start runs.
            TeldaDor.GM.GJ.OnPlayerChange += OnPlayerChange;
            TeldaDor.GM.NM.PlayerNet.Reg_GetPlayerRating(OnGetUserRateCallback);
            base.Start();
        }

        protected override void OnGameStart()
        {
            // base.OnGameStart runs first; then the per-slot bust arrays, flags, live-stat display
            // and rating requests are all reset.
            base.OnGameStart();
            mBustRecord.Clear();
            int PlayerCount = TeldaDor.GM.GJ.PlayerCount;
            if (TeldaDor.GM.GJ.IsVSMod)
            {
                PlayerCount = 2;
            }
            for (int i = 0; i < PlayerCount; i++)
            {
                // Each slot gets one entry per round, except that a 7-round game gets 8 entries.
                bool[] newobj = new bool[TeldaDor.GM.GJ.MaxRound];
                if (TeldaDor.GM.GJ.MaxRound == 7)
                {
                    newobj = new bool[8];
                }
                mBustRecord.Add(newobj);
            }
            InitFlags(PlayerCount);

            TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<ZeroOne_GUIController>()._RealTimeStats.InitValue();
            GetDranetecId();
        }
        protected override void OnGameRestart()
        {
            // With auto handicap, the starting score is reread from slot 1's stored handicap
            // before the base restart; the rest repeats OnGameStart.
            if (Autohandicap)
            {
                mTargetScore = TeldaDor.GM.GJ.GetConfigur<int>("ZeroOneScore1");

            }



            base.OnGameRestart();
            mBustRecord.Clear();
            int PlayerCount = TeldaDor.GM.GJ.PlayerCount;
            if (TeldaDor.GM.GJ.IsVSMod)
            {
                PlayerCount = 2;
            }
            for (int i = 0; i < PlayerCount; i++)
            {
                bool[] newobj = new bool[TeldaDor.GM.GJ.MaxRound];
                if (TeldaDor.GM.GJ.MaxRound == 7)
                {
                    newobj = new bool[8];
                }
                mBustRecord.Add(newobj);
            }
            InitFlags(PlayerCount);

            TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<ZeroOne_GUIController>()._RealTimeStats.InitValue();
            GetDranetecId();
        }

        /// <summary>
        /// Rereads the rule flags and resets turn tracking to player 1, round 1. DoorOpened is
        /// sized by slot count (2 in VS mode), while the PPR, dart and stat arrays use the real
        /// player count because they are kept per player.
        /// </summary>
        private void InitFlags(int playerCount)
        {
            mSet_SBULL = TeldaDor.GM.GJ.GetConfigur<bool>("separate_bull");
            mSet_DIn = TeldaDor.GM.GJ.GetConfigur<bool>("double_in");
            mSet_DOut = TeldaDor.GM.GJ.GetConfigur<bool>("double_out");
            mSet_MIn = TeldaDor.GM.GJ.GetConfigur<bool>("master_in");
            mSet_MOut = TeldaDor.GM.GJ.GetConfigur<bool>("master_out");

            DoorOpened = new bool[playerCount];
            PPRFlag = 0;
            mPPRPlayerRound = new int[TeldaDor.GM.GJ.PlayerCount];
            mFinishThrewCount = new int[TeldaDor.GM.GJ.PlayerCount];
            mRealtimestats = new float[TeldaDor.GM.GJ.PlayerCount];
            mNowPlayerNumber = 0;
            mPlayerIndex = mPlayerIndexChace = 1;
            mRoundIndexChace = mRoundIndex = 1;
            for (int i = 0; i < TeldaDor.GM.GJ.PlayerCount; i++)
            {
                mPPRPlayerRound[i] = 1; //初始值為 1
            }
        }

        /// <summary>
        /// Shows "0.00" for every player, then requests a rating for each player whose dranetecId
        /// is not empty. Each such player's zero-based slot is recorded in mSetList in the same
        /// order as the requests.
        /// </summary>
        private void GetDranetecId()
        {
            mSetList = new List<int>();
            mStatsList = new List<string>();
            callCount = 0;
            for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i++)
            {
                mStatsList.Add("0.00");
                TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<ZeroOne_GUIController>()._RealTimeStats.Set80Persentstats(i - 1, mStatsList[i - 1]);
            }
            for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i++)
            {
                if (TeldaDor.GM.GJ.GetPlayer(i).PlayerEntiy.dranetecId != String.Empty)
                {
                    mSetList.Add(i - 1);
                    TeldaDor.GM.NM.PlayerNet.GetPlayerRating(TeldaDor.GM.GJ.GetPlayer(i).PlayerEntiy.dranetecId, 101);
                }
            }
        }

        /// <summary>
        /// Each reply goes to the slot at position callCount in mSetList, so replies must arrive in
        /// the order the requests were sent; more replies than requests would index past mSetList
        /// and throw. The value shown is statsScore.formatScore1.
        /// </summary>
        private void OnGetUserRateCallback(JsonData data)
        {
            JsonData statsScore = data["statsScore"];
            string formatScore1 = statsScore["formatScore1"].ToString();
            
            int UITempNumber = mSetList[callCount];
            mStatsList[UITempNumber] = formatScore1;
            callCount++;
            TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<ZeroOne_GUIController>()._RealTimeStats.Set80Persentstats(UITempNumber, mStatsList[UITempNumber]);
        }

        /// <summary>
        /// 計算跟回合的總分
        /// </summary>
        public int GetHitScore(GBPlayer player,int roundCount)
        {
            int hitScore = 0;
            hitScore= TeldaDor.GM.GJ.SumScoreOfRound(player, roundCount);
            return hitScore;
        }

        /// <summary>
        /// 計算PPR80
        /// </summary>
        private void PPR80Persent()
        {
          
            //計算PPR80
            if (PPRFlag != 0 || !SetPPR)
            {
                return;
            }
            // Runs only while PPRFlag is 0 and SetPPR was set by CheckRemainScore on the last
            // dart. Each player's score over rounds 1 to MaxRound is divided by that player's PPR
            // round and rounded to two decimals; for example, 240 points at PPR round 4 gives
            // 60.00.
            for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i++)
            {
                GBPlayer player = TeldaDor.GM.GJ.GetPlayer(i);
                int score = 0;
                for (int i2 = 1; i2 <= TeldaDor.GM.GJ.MaxRound; i2++)
                {
                    score += TeldaDor.GM.GJ.SumScoreOfRound(player, i2);
                }
                player.PPR80 = score * 1.0f / ((mPPRPlayerRound[i - 1]) * 1.0f);
                player.PPR80Round = mPPRPlayerRound[i - 1];
                player.PPR80 = Mathf.Round(player.PPR80 * 100) / 100;
                player.CreateAnalysisAwardCount();
                player.CreateAnalysisBullCount(SoundType.Type._1_BULL, player, i);
            }
            // Setting PPRFlag to 1 keeps this from running again until a turn's first dart moves
            // the flag to 2 or a reverse puts it back to 0.
            PPRFlag = 1;
            RealTimeStats();
            if (TeldaDor.GM.GJ.IsVSMod)
            {
                TeamPPR80Persent();
            }
        }
        /// <summary>
        /// 即時分數統計
        /// </summary>
        private void RealTimeStats()
        {

            
            // Sums the current player's rounds up to RoundIndex, divides by GetThrowCount for
            // points per dart and multiplies by 3 for points per round, rounded to two decimals.
            // For example, 180 points over 9 darts is 20 per dart, shown as 60.00.
            int score = 0;
            for (int i2 = 1; i2 <=RoundIndex; i2++)
            {
                score += TeldaDor.GM.GJ.SumScoreOfRound(TeldaDor.GM.GJ.CurrentPlayer, i2);
            }
            float temp = score * 1.0f / TeldaDor.GM.GJ.CurrentPlayer.GetThrowCount() * 1.0f;

            float f = temp*1.0f*3.0f;
            f = Mathf.Round(f * 100) / 100f;
            // The value is shown and stored under mNowPlayerNumber, so that index must already
            // point at the right player when this is called.
            TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<ZeroOne_GUIController>().Show_RealTimeStats
                (mNowPlayerNumber,TeldaDor.GM.GJ.CurrentPlayer.PPR80,f,PPRFlag);
            mRealtimestats[mNowPlayerNumber] = f;
        }
        /// <summary>
        /// ppd100統計
        /// </summary>
        private void PPD100Persent()
        {
            // Per-dart average for each player over all rounds. Darts are three per full turn
            // before the player's PPR round plus the darts of the last turn: round 5 ended on the
            // second dart gives 4 × 3 + 2 = 14 darts, and 301 points make 21.5.
            for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i++)
            {
                GBPlayer player = TeldaDor.GM.GJ.GetPlayer(i);
                int score = 0;
                for (int i2 = 1; i2 <= TeldaDor.GM.GJ.MaxRound; i2++)
                {
                    score += TeldaDor.GM.GJ.SumScoreOfRound(player, i2);
                }
                float throwCount = ((mPPRPlayerRound[i - 1]) - 1) * 3f + mFinishThrewCount[i - 1];
                // With no darts counted, PPD100 keeps its earlier value instead of dividing by
                // zero.
                if (throwCount != 0)
                    player.PPD100 = score * 1.0f / (throwCount * 1.0f);
                player.PPD100 = Mathf.Round(player.PPD100 * 100) / 100;
            }
            if (TeldaDor.GM.GJ.IsVSMod)
            {
                TeamPPD100Persent();
            }
        }

        /// <summary>
        /// Adds each team member's PPR80 to the stored total and halves it, which gives an average
        /// only for two players per team. The array is cleared first, so each call starts from
        /// zero.
        /// </summary>
        private void TeamPPR80Persent()
        {
            List<GBPlayer> temp = TeldaDor.GM.GJ.GetTeam(GBPlayer.TeamTagEnum.A);
            List<GBPlayer> temp1 = TeldaDor.GM.GJ.GetTeam(GBPlayer.TeamTagEnum.B);
            mPPR80[0] = mPPR80[1] = 0f;
            foreach (var i in temp)
            {
                mPPR80[0] += i.PPR80;
            }
            foreach (var i in temp1)
            {
                mPPR80[1] += i.PPR80;
            }
            for (int i = 0; i < mPPR80.Length; i++)
            {
                mPPR80[i] = mPPR80[i] / 2;
            }
        }

        /// <summary>
        /// The same sum-and-halve as TeamPPR80Persent, applied to the per-dart average.
        /// </summary>
        private void TeamPPD100Persent()
        {
            List<GBPlayer> temp = TeldaDor.GM.GJ.GetTeam(GBPlayer.TeamTagEnum.A);
            List<GBPlayer> temp1 = TeldaDor.GM.GJ.GetTeam(GBPlayer.TeamTagEnum.B);
            mPPD100[0] = mPPD100[1] = 0f;
            foreach (var i in temp)
            {
                mPPD100[0] += i.PPD100;
            }
            foreach (var i in temp1)
            {
                mPPD100[1] += i.PPD100;
            }
            for (int i = 0; i < mPPD100.Length; i++)
            {
                mPPD100[i] = mPPD100[i] / 2;
            }
        }

        /// <summary>
        /// 剩餘可贏得最高分數此回合小於PPR80
        /// </summary>
        /// <returns>true -> 進入PPR80</returns>
        private bool CheckRemainScore(int score)
        {
            //PPR80
            //目前回合剩餘分數可贏得的最高分數
            bool result = false;
            // Example: with a target PPR of 60 and 45 left, the result is true; once PPRFlag
            // leaves 0 it stays false.
            if (score <= mTargetPPR && PPRFlag == 0)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 投入門檻限制
        /// </summary>
        private bool InSettingCheck(string key)
        {
            // Returns true only for a dart that opens the slot. Double in needs a dart whose name
            // contains D, master in accepts D, T or BULL, and double in is tested first when both
            // are set. A dart that does not open is rewritten as "MISS@" in the current throw so
            // it scores nothing, and mSoundKey follows it.
            bool checkResult = false;
            string dart = TeldaDor.GM.GJ.GetDart(key);
            if (DIn)
            {
                if (!dart.Contains("D"))
                {
                    mSoundKey = "MISS@";
                    TeldaDor.GM.GJ.CurrentPlayer.SetThrow(RoundIndex,TeldaDor.GM.GJ.CurrentThrow, mSoundKey);
                }
                else
                {
                    checkResult = true;
                }
            }
            else if (MIn)
            {
                if (!dart.Contains("D") && !dart.Contains("T") && !dart.Contains("BULL"))
                {
                    mSoundKey = "MISS@";
                    TeldaDor.GM.GJ.CurrentPlayer.SetThrow(RoundIndex, TeldaDor.GM.GJ.CurrentThrow, mSoundKey);
                }
                else
                {
                    checkResult = true;
                }
            }
            return checkResult;
        }

        /// <summary>
        /// 檢查比賽結束
        /// </summary>
        private bool CheckOverGame(int tRemainScore,int round,int gThrow,string key)
        {
            // Returns true for a bust and calls GameEnd for a valid finish. Reaching zero with the
            // wrong kind of last dart busts. With separate bull, double out accepts only a D dart;
            // without it, a BULL also counts. Master out accepts D, T or BULL in both cases.
            bool result = false;
            if (tRemainScore == 0)
            {
                string dart = TeldaDor.GM.GJ.GetDart(key);
                if (SBULL)
                {
                    if (DOut)
                    {
                        if (!dart.Contains("D"))
                        {
                            result = true;
                        }
                        else
                        {
                            GameEnd(round, gThrow, key);
                        }
                    }
                    else if (MOut)
                    {
                        if (!dart.Contains("D") && !dart.Contains("T") && !dart.Contains("BULL"))
                        {
                            result = true;
                        }
                        else
                        {
                            GameEnd(round, gThrow, key);
                        }
                    }
                    else
                    {
                        GameEnd(round, gThrow, key);
                    }
                }
                else
                {
                    if (DOut)
                    {
                        if (!dart.Contains("D") && !dart.Contains("BULL"))
                        {
                            result = true;
                        }
                        else
                        {
                            GameEnd(round, gThrow, key);
                        }
                    }
                    else if (MOut)
                    {
                        if (!dart.Contains("D") && !dart.Contains("T") && !dart.Contains("BULL"))
                        {
                            result = true;
                        }
                        else
                        {
                            GameEnd(round, gThrow, key);
                        }
                    }
                    else
                    {
                        GameEnd(round, gThrow, key);
                    }
                }
            }
            else if (tRemainScore < 0)
            {
                // Going below zero busts under every rule setting.
                result = true;
            }
            else if (tRemainScore == 1) 
            {
                // Under an out rule, 1 left cannot be finished, since a double is at least 2 and a
                // triple at least 3, so the turn busts.
                if (DOut || MOut)
                {
                    result = true;
                }
            }

            return result;
        }

        public void AwardCheck()
        {
            // Acts only when the recorded dart count is 2. It then tells the GUI, by one-based
            // player number, whether the current player's PPR round scored 101 or more.
            if (ThrowCount == 2)
            {
                TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<ZeroOne_GUIController>().SetLowTonAward(
                    mNowPlayerNumber + 1
                    , mPPRPlayerRound[mNowPlayerNumber]
                    , CheckAward(mNowPlayerNumber + 1, mPPRPlayerRound[mNowPlayerNumber]));
            }
        }

        public bool CheckAward(int playerCount, int roundCount)
        {
            // playerCount is used as a one-based player index for GetPlayer; the award needs a
            // round total of at least 101.
            if (GetHitScore(TeldaDor.GM.GJ.GetPlayer(playerCount), roundCount) >= 101)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void CalculateTeamRank()
        {
            int ATemp = TeldaDor.GM.GJ.GetRemainScore(GBPlayer.TeamTagEnum.A, 1);
            int BTemp = TeldaDor.GM.GJ.GetRemainScore(GBPlayer.TeamTagEnum.B, 2);
            // The team with less left ranks first; on a tie, team A gets rank 1.
            if (ATemp <= BTemp)
            {
                mTeamRank[0] = 1;
                mTeamRank[1] = 2;
            }
            else
            {
                mTeamRank[0] = 2;
                mTeamRank[1] = 1;
            }
        }

        private void CreateContinueCache()
        {
            // Acts on the one-based PlayerIndex. It runs at a turn's first dart in continue mode,
            // or on a player change before any dart, and is paired with ResetContinue on a round
            // reverse.
            TeldaDor.GM.GJ.GetPlayer(PlayerIndex).SetChaceGamePlay();
        }

        private void ResetContinue()
        {
            TeldaDor.GM.GJ.GetPlayer(PlayerIndex).ResetChaceGamePlay();
        }

        /// <summary>
        /// Returns the proposed index unchanged while every player is still active. Otherwise it
        /// lets CheckRoundChange advance the round and returns the only active player if one
        /// remains. If the proposed player has finished, it scans forward to the highest index and
        /// then falls back to the first active player other than the one who just threw. Example:
        /// with four players and 3 and 4 finished, proposed 3 and previous 2 find no forward match,
        /// so 1 is returned.
        /// </summary>
        private int GetNextActivePlayerIndex(int index, int beforeplayerIndex)
        {
            List<int> activeplayers = new List<int>();

            for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i++)
            {
                if (TeldaDor.GM.GJ.GetPlayer(i).GamePlay)
                {
                    activeplayers.Add(i);
                }
            }
            int target = index;
            if (activeplayers.Count == TeldaDor.GM.GJ.PlayerCount)
            {
                return target;
            }
            //其中 一個人完場確認、剩餘玩家切換規則
            CheckRoundChange(activeplayers, beforeplayerIndex);
            if (activeplayers.Count == 1)
            {
                return activeplayers[0];
            }
            if (!TeldaDor.GM.GJ.GetPlayer(target).GamePlay)
            {
                bool isHasPlayer = false;
                for (int t = target; t <= TeldaDor.GM.GJ.PlayerCount; t++)
                {
                    if (TeldaDor.GM.GJ.GetPlayer(t).GamePlay)
                    {
                        target = t;
                        isHasPlayer = true;
                        break;
                    }
                }
                if (!isHasPlayer)
                {
                    foreach (var ap in activeplayers)
                    {
                        if (ap != beforeplayerIndex)
                        {
                            target = ap;
                            break;
                        }
                    }
                }
            }
            return target;
        }

        private void CheckRoundChange(List<int> activeplayers, int beforeplayerIndex)
        {
            // When the highest-numbered player has finished and the player who just threw was the
            // last active one, the round is advanced here. Going past MaxRound ends the game;
            // otherwise the round change event fires.
            if (!TeldaDor.GM.GJ.GetPlayer(TeldaDor.GM.GJ.PlayerCount).GamePlay && activeplayers[activeplayers.Count - 1] == beforeplayerIndex)
            {
                TeldaDor.GM.GJ.CurrentRound++;
                if (TeldaDor.GM.GJ.CurrentRound > TeldaDor.GM.GJ.MaxRound)
                {
                    TeldaDor.GM.GJ.OverGame();
                }
                else
                {
                    TeldaDor.GM.GJ.OnRoundChange();
                }
            }
        }

        private void GameEnd(int round , int gThrow , string key)
        {
            // The finishing dart goes to base.OnBoardHit first so it is scored. Outside continue
            // mode the game then ends at once. In continue mode the player stops playing, the
            // finish animation plays, and GameEndCheck decides between ending the game and
            // finishing the turn.
            base.OnBoardHit(round, gThrow, key);
            if (!ContinueMode)
            {
                TeldaDor.GM.GJ.OverGame();
            }
            else
            {
                Log.i("GameEnd playerIndex:" + PlayerIndex);
                TeldaDor.GM.GJ.GetPlayer(PlayerIndex).GamePlay = false;
                TeldaDor.GM.GJ.GameCtl.GUI.GetComponentInChildren<ZeroOne_GUIController>().ShowContinueModeFinishAnimation();
                if (GameEndCheck())
                {
                    TeldaDor.GM.GJ.OverGame();
                }
                else
                {
                    TeldaDor.GM.GJ.OnTurnFinish();
                }
            }
        }

        public int GetEndPlayerRank()
        {
            // Counts players whose GamePlay is false.
            int EndPlayerCount = 0;
            for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i++)
            {
                if (!TeldaDor.GM.GJ.GetPlayer(i).GamePlay)
                {
                    EndPlayerCount++;
                }
            }
            return EndPlayerCount;
        }

        public bool GameEndCheck()
        {
            // The player who just finished gets a rank equal to the number of finished players, so
            // the first finisher is 1 and the second is 2. The game ends when the rounds are used
            // up and this player is the last active one, or when only one player is left; either
            // way every player still at rank 0 takes rank PlayerCount.
            int endPlayerCount = 0;
            List<int> activePlayers = new List<int>();
            
            for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i++)
            {
                if (!TeldaDor.GM.GJ.GetPlayer(i).GamePlay)
                {
                    endPlayerCount++;
                }
                else 
                {
                    activePlayers.Add(i);
                }
                Log.i("player" + i + ":" + TeldaDor.GM.GJ.GetPlayer(i).GamePlay.ToString());
            }
            TeldaDor.GM.GJ.GetPlayer(PlayerIndex).GBResult.Rank = endPlayerCount;
            if (TeldaDor.GM.GJ.CurrentRound > TeldaDor.GM.GJ.MaxRound && activePlayers[activePlayers.Count - 1] == PlayerIndex)
            {
                foreach(var p in TeldaDor.GM.GJ.PlayersList)
                {
                    if(p.GBResult.Rank == 0)
                    {
                        p.GBResult.Rank = TeldaDor.GM.GJ.PlayerCount;
                    }
                }
                return true;
            }
            if(endPlayerCount == TeldaDor.GM.GJ.PlayerCount - 1)
            {
                foreach (var p in TeldaDor.GM.GJ.PlayersList)
                {
                    if (p.GBResult.Rank == 0)
                    {
                        p.GBResult.Rank = TeldaDor.GM.GJ.PlayerCount;
                    }
                }
                return true;
            }
            return false;
        }

        public void ContinueRank()
        {
            //rank計算
            bool calculate = false;
            List<int> oRanks = new List<int>();
            foreach (var gbp in TeldaDor.GM.GJ.PlayersList)
            {
                if (gbp.GBResult.Rank == 0)
                {
                    calculate = true;
                }
                oRanks.Add(gbp.GBResult.Rank);
            }

            if (calculate)
            {
                TeldaDor.GM.GJ.CalculateRank();
                int index = 0;
                foreach (var gbp in TeldaDor.GM.GJ.PlayersList)
                {
                    if (oRanks[index] != 0)
                    {
                        gbp.GBResult.Rank = oRanks[index];
                    }
                    index++;
                }
            }
        }

        protected override void OnBoardHit(int round, int gThrow, string key)
        {
            ThrowCount = gThrow;
            int tPlayer = mNowPlayerNumber;
            // On a turn's first dart, a continue cache is made and a PPRFlag of 1 moves to 2.
            if (ThrowCount == 1)
            {
                if (ContinueMode)
                {
                    CreateContinueCache();
                }
                if (PPRFlag == 1)
                {
                    PPRFlag = 2;
                }
            }
            // Records how many darts this player has thrown this turn, for PPD100.
            mFinishThrewCount[tPlayer] = gThrow;
            int tRemainScore = TeldaDor.GM.GJ.GetRemainScore(TeldaDor.GM.GJ.CurrentPlayer, (tPlayer + 1));
            // In VS mode the slot is the team, 0 for A and 1 for B, and the remaining score is the
            // team's.
            if (TeldaDor.GM.GJ.IsVSMod)
            {
                 tPlayer = 1;
                if (TeldaDor.GM.GJ.CurrentPlayer.CompareTeam(GBPlayer.TeamTagEnum.A))
                {
                    tPlayer = 0;
                }
                tRemainScore = TeldaDor.GM.GJ.GetRemainScore(TeldaDor.GM.GJ.CurrentPlayer.TeamTag, (tPlayer + 1));
            }
            if (DIn || MIn)
            {
                mSoundKey = key;
                // The door check runs only until the slot is open; after that, darts count
                // normally.
                if (!DoorOpened[tPlayer])
                {
                    DoorOpened[tPlayer] = InSettingCheck(key);
                }
            }
            else
            {
                mSoundKey = key;
            }
            // SetPPR is decided from the remaining score before the bust check, and cleared again
            // if the dart busts.
            SetPPR = CheckRemainScore(tRemainScore);
            mBust = false;
            RealTimeStats();
            
            // CheckOverGame may already end the game through GameEnd, which scores the dart
            // itself.
            mBust = CheckOverGame(tRemainScore, round, gThrow, mSoundKey);
            // round is one-based here, so it is stored at round - 1.
            mBustRecord[tPlayer][round - 1] = mBust;
            if (mBust)
            {
                // A bust resets the player's round through RestRound and counts the turn as three
                // darts for PPD100.
                TeldaDor.GM.GJ.CurrentPlayer.RestRound(round);
                SetPPR = false;
                int tt = 3;
                tt -= mThrowCount;
                Log.i(tt + "= ThrowCount(" + ThrowCount + ")-3 playernumber:" + mNowPlayerNumber);
                mFinishThrewCount[mNowPlayerNumber] = 3;
                RealTimeStats();
            }
            else if (!TeldaDor.GM.GJ.IsOver)
            {
                // Darts that do not bust reach the base controller only while the game is not
                // over.
                base.OnBoardHit(round, gThrow, key);
            }
        }
        
        protected override void OnTurnFinish()
        {
            base.OnTurnFinish();
            // The PPR check runs after the base turn finish, using the SetPPR left by the last
            // dart.
            PPR80Persent();
        }
        /// <summary>
        /// 執行玩家更替
        /// </summary>
        private void OnPlayerChange()
        {
            // Normally the next active player is chosen, and a continue cache is made if the new
            // turn has no darts yet. On a reverse, the cached previous player and round are
            // restored instead.
            if (!TeldaDor.GM.GJ.ClickReverse)
            {
                TeldaDor.GM.GJ.CurrentPlayerIndex = GetNextActivePlayerIndex(TeldaDor.GM.GJ.CurrentPlayerIndex, mPlayerIndex);
                if (ThrowCount <= 0)
                {
                    CreateContinueCache();
                }
            }
            else
            {
                TeldaDor.GM.GJ.CurrentPlayerIndex = mPlayerIndexChace;
                TeldaDor.GM.GJ.CurrentRound = mRoundIndexChace;
            }
            // PPR and award checks run while mNowPlayerNumber still points at the outgoing player.
            PPR80Persent();
            AwardCheck();
            if (TeldaDor.GM.GJ.ClickReverse)
            {
                // In VS mode a reverse steps the PPR round back by one, but never below 1.
                if (TeldaDor.GM.GJ.IsVSMod && 2<= mPPRPlayerRound[mNowPlayerNumber])
                {
                    mPPRPlayerRound[mNowPlayerNumber]--;
                }
                ThrowCount = 3;
            }
            // The outgoing player's turn counts as three darts. The caches then shift so the
            // player and round just left become the reverse target.
            mFinishThrewCount[mNowPlayerNumber] = 3;
            mPlayerIndexChace = PlayerIndex;
            mRoundIndexChace = mRoundIndex;
            mPlayerIndex = TeldaDor.GM.GJ.CurrentPlayerIndex;
            mRoundIndex = TeldaDor.GM.GJ.CurrentRound;
            // mNowPlayerNumber is derived zero-based from the one-based PlayerIndex before the new
            // player's stats are shown.
            mNowPlayerNumber = PlayerIndex - 1;
            RealTimeStats();
            
            
            mFinishThrewCount[mNowPlayerNumber] = 0;
            // Outside VS mode the PPR round equals the current round. In VS mode it grows by one
            // per turn, only after round 2 and not on a reverse.
            if (TeldaDor.GM.GJ.IsVSMod)
            {
                if (!TeldaDor.GM.GJ.ClickReverse && 2<RoundIndex )
                {
                    mPPRPlayerRound[mNowPlayerNumber]++;
                }
            }
            else
            {
                 mPPRPlayerRound[mNowPlayerNumber] = RoundIndex;
            }
            SetPPR = false;
        }

        protected override void OnRoundReverse(List<string> keys)
        {
            // base.OnRoundReverse undoes the darts first; then the live stats are refreshed, the
            // PPR stat is hidden and the dart count is reset.
            base.OnRoundReverse(keys);
            int tPlayer = mNowPlayerNumber;
            RealTimeStats();
            TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<ZeroOne_GUIController>()._RealTimeStats.NotActive80Persent(PPRFlag);
            ThrowCount = 0;
            if (TeldaDor.GM.GJ.IsVSMod)
            {
                tPlayer = 1;
                if (TeldaDor.GM.GJ.CurrentPlayer.CompareTeam(GBPlayer.TeamTagEnum.A))
                {
                    tPlayer = 0;
                }
            }
            // Reversing a first-round turn closes the slot's door again, so the in rule applies
            // anew.
            if (RoundIndex == 1)
            {
                DoorOpened[tPlayer] = false;
            }
            mBustRecord[tPlayer][RoundIndex - 1] = false;
            // A PPR computed at the last turn end is discarded so it can be computed again.
            if (PPRFlag == 1)
            {
                PPRFlag = 0;
            }
            ResetContinue();
        }

        protected override void OnGameOver()
        {
            // Ranks are saved before base.OnGameOver and restored at the end. The ranks placed in
            // the results are the ones after the base call, while players keep their earlier ranks
            // afterwards.
            int index = 0;
            List<int> lastRanks = new List<int>();
            foreach (var gbp in TeldaDor.GM.GJ.PlayersList)
            {
                lastRanks.Add(gbp.GBResult.Rank);
            }
            
            base.OnGameOver();
            AwardCheck();
            
            // If no PPR was computed during play, it is forced now from the final rounds.
            if (PPRFlag == 0)
            {
                SetPPR = true;
                PPR80Persent();
            }
            if (TeldaDor.GM.GJ.PlayerCount != 1)
            {
                
                mScoreType = "101";
            }
            else 
            {
                mScoreType = "103";
            }
               
                
            PPD100Persent();
            for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i++)
            {
                GBPlayer tPlayer = TeldaDor.GM.GJ.GetPlayer(i);
                string dranetecId = tPlayer.PlayerEntiy.dranetecId;
                string rank = TeldaDor.GM.GJ.GetPlayer(i).GBResult.Rank.ToString();
                string gametype = "0"; //1:對戰 ,0:一般
                string awardCount = "0";

                // Only two-player games send the dranetecId, the rank, game type 1 and the
                // analysis data; other player counts send "0" for the id, rank and analysis data.
                if (TeldaDor.GM.GJ.PlayerCount != 2)
                {
                    dranetecId = "0";
                    rank = "0";
                }
                else
                {
                    gametype = "1";
                    awardCount = CreateAnalysisData(tPlayer);
                }

                string AwardString = string.Empty;

                // Awards are joined as key,value pairs separated by semicolons, and the trailing
                // semicolon is removed: counts {3:2, 5:1} give "3,2;5,1".
                foreach (var award in GUI.Award.GetAllAwardCounts(i))
                {
                    string s = award.Key.ToString() + "," + award.Value.ToString() + ";";
                    AwardString += s;
                }
                if (AwardString != string.Empty)
                {
                    AwardString = AwardString.Remove(AwardString.Length - 1, 1);
                }
                // Removes the trailing comma that CreateAnalysisData leaves.
                if (awardCount != "0")
                {
                    Log.i("awardCount: " + awardCount);
                    Log.i("awardCount.count: " + awardCount.Length);
                    awardCount = awardCount.Remove(awardCount.Length - 1, 1);
                }

                float tPPR80 = tPlayer.PPR80;
                float tPPD100 = tPlayer.PPD100;
                // PPR and PPD are sent as 0 when separate bull is on but not enabled in PrefsUtil,
                // or when PPR is NaN.
                if (!PrefsUtil.MSEPARATEBULLEnable && SBULL)
                {
                    tPPR80 = 0.0f;
                    tPPD100 = 0.0f;
                }
                if (tPPR80.ToString() == "NaN")
                {
                    tPPR80 = 0.0f;
                    tPPD100 = 0.0f;
                }
                // Analysis data is dropped for games with separate bull or an in rule.
                if (SBULL || MIn || DIn)
                {
                    awardCount = "0";
                }
                Log.i("gametype: " + gametype);
                Log.i("awardCount: " + awardCount);
                // A result is prepared and sent only outside fake tests and for players with a
                // dranetecId; "F" formats both averages in fixed-point.
                if (!_FakeTest && tPlayer.PlayerEntiy.dranetecId != String.Empty)
                {
                    GBEntities.GBResultEntity gBResult = new GBEntities.GBResultEntity(0, tPlayer.PlayerEntiy.dranetecId,
                        mGameCode, TeldaDor.GM.GJ.PlayerCount, mScoreType, tPPR80.ToString("F"),
                        tPPD100.ToString("F"), AwardString, dranetecId, rank, gametype, awardCount, 0, 100);
                    TeldaDor.GM.GJ.GetPlayer(i).PrepareRusult(gBResult);
                    TeldaDor.GM.NM.GameNet.PrepareResult(tPlayer);
                }
            }
            index = 0;
            foreach (var gbp in TeldaDor.GM.GJ.PlayersList)
            {
                gbp.GBResult.Rank = lastRanks[index];
                index++;
            }
        }

        private string CreateAnalysisData(GBPlayer player)
        {
            // Builds six entries of the form "index;su;du," from two parallel arrays, so the first
            // is "1;" + SingleBullCount + ";" + TotalCountThrow + ",". Entries 3 to 6 all use
            // PPR80Round as their second value, and the caller removes the final comma.
            string data= string.Empty;
            int r = player.PPR80Round;
            int throwc = player.TotalCountThrow;
            int[] du = {throwc,
                player.SingleBullCount,
                r,
                r,
                r,
                r };
            int[] su = { player.SingleBullCount,
                player.InnerBullCount,
                player.LowtonCount,
                player.HatTrickCount,
                player.HatTryCount,
                player.HattrySucessCount };
            for (int i = 1; i <= 6; i++)
            {
                data += i + ";" + su[i-1] + ";" + du[i-1] + ",";
            }
            return data;
        }
    }
}
