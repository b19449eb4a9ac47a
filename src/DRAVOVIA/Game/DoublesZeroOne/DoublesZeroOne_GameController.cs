/*
 * Runs a countdown darts game: Start reads the rule settings, each hit is checked against the
 * double/master in and out rules, and busts are recorded per player and round. The remaining score
 * is never kept as a running total; it is recomputed by summing every stored round through
 * SumOfRound. OnPlayerChange, hooked to GJ in Start, does the per-turn bookkeeping for PPR,
 * low-ton awards and the dart and round counters. PPRFlag acts as a small state: 0 means PPR is
 * not yet computed, 1 means computed, and 2 means a hit has landed since then. At game over the
 * stats and award strings are packed into result entities.
 */
using System.Collections.Generic;
using static TeldaDor.GM;
using UnityEngine;

namespace DRAVOVIA.Game.DoublesZeroOne
{
    public class DoublesZeroOne_GameController : BaseGameControllor
    {
        /// <summary>
        /// These inspector values are written into the configuration in Start only when _FakeTest
        /// is set.
        /// </summary>
        public bool _Fake_MedleyMode = false;
        public bool _Fake_SeparateBull = false;
        public bool _Fake_DoubleIn = false;
        public bool _Fake_DoubleOut = false;
        public bool _Fake_MasterIn = false;
        public bool _Fake_MasterOut = false;

        bool mBust = false;
        bool mMedleyMode = false;
        bool mSet_SBULL = false;
        bool mSet_DIn = false;
        bool mSet_DOut = false;
        bool mSet_MIn = false;
        bool mSet_MOut = false;

        //target round setting
        int mTargetRound = 0;
        //target score setting
        int mTargetScore = 0;
        //target PPR setting
        int mTargetPPR = 0;

        /// <summary>
        /// Holds the last hit key passed to SetRemainKey, after any double-in or master-in rewrite
        /// to "MISS@"; it is read through SoundKey.
        /// </summary>
        string mKey;//剩餘分數對應的Key
        public int _Fake_RoundCount = 20;
        public int _Fake_TargetScore = 301;
        public int _Fake_PPR80 = 60;

        int mThrowCount = 0;
        /// <summary>
        /// Holds darts thrown in the current turn, per 0-based player index. OnBoardHit writes the
        /// throw number, OnPlayerChange sets the outgoing player to 3, and the array is reallocated
        /// to zeros when play returns to player 1.
        /// </summary>
        public int[] FinishThrewCount { get; set; }
        /// <summary>
        /// Holds one bool array per player, indexed by round minus one; it is rebuilt on start and
        /// on restart.
        /// </summary>
        List<bool[]> mBustRecord = new List<bool[]>();

        /// <summary>
        /// Holds the round at which each player's latest turn started. It is the divisor for PPR80
        /// and the base of the PPD100 dart count, and InitFlags starts it at 1.
        /// </summary>
        int[] mPPRPlayerRound;
        /// <summary>
        /// Tracks, per player, whether the double-in or master-in rule has been met; until it has,
        /// hits are stored as misses.
        /// </summary>
        public bool[] DoorOpened { get; set; }
        /// <summary>
        /// GetRemainScore sets this once a remaining score drops below TargetPPR; PPR80Persent acts
        /// only while it is true and PPRFlag is 0.
        /// </summary>
        public bool SetPPR { get; set; }
        public int PPRFlag { get; set; }
        int mNowPlayerNumber = 0;

        /// <summary>
        /// Start and OnGameOver recompute this: "101" for two players, "103" otherwise.
        /// </summary>
        protected string mScoreType = "103";

        public bool MedleyMode { get{ return mMedleyMode;} set{mMedleyMode = value;} }
        public bool SBULL{ get{ return mSet_SBULL; } }
        public bool DIn{ get{ return mSet_DIn; } }
        public bool DOut{ get{ return mSet_DOut; } }
        public bool MIn{ get{ return mSet_MIn; } }
        public bool MOut{ get{ return mSet_MOut; } }
        public int TargetRound { get{ return mTargetRound; } set{ mTargetRound = value; } }
        public int TargetScore{ get{ return mTargetScore; } set{ mTargetScore = value; } }
        public int ThrowCount { get{ return mThrowCount; } set{ mThrowCount = value; } }//輪飛鏢數
        public int TargetPPR{ get{ return mTargetPPR; } set{ mTargetPPR = value; } }
        public string SoundKey{ get{ return mKey; } }

        /// <summary>
        /// Returns false instead of indexing past the arrays, e.g. when asked for round 9 while
        /// only 8 slots exist.
        /// </summary>
        public bool BustRecord(int playerIndex, int round)
        {
            if (playerIndex >= mBustRecord.Count)
                return false;
            if (round >= mBustRecord[playerIndex].Length)
                return false;
            return mBustRecord[playerIndex][round];
        }

        protected override void Start()
        {
            // Test mode pushes the inspector values into the configuration so the reads below see
            // them; medley then overwrites the normal game_mode entry.
            if (_FakeTest)
            {
                GJ.AddConfigur("RoundCount", _Fake_RoundCount);
                GJ.AddConfigur("ZeroOneScore", _Fake_TargetScore);
                GJ.AddConfigur("ZeroOnePPR", _Fake_PPR80);
                GJ.AddConfigur("separate_bull", _Fake_SeparateBull);
                GJ.AddConfigur("double_in", _Fake_DoubleIn);
                GJ.AddConfigur("double_out", _Fake_DoubleOut);
                GJ.AddConfigur("master_in", _Fake_MasterIn);
                GJ.AddConfigur("master_out", _Fake_MasterOut);
                GJ.AddConfigur("game_mode", "game_mode_nomal");

                if (_Fake_MedleyMode)
                    GJ.AddConfigur("game_mode", "game_mode_medley");
            }

            MedleyMode = GJ.GetConfigur<string>("game_mode", "game_mode_nomal").Equals("game_mode_medley");
            mSet_SBULL = GJ.GetConfigur<bool>("separate_bull");
            mSet_DIn = GJ.GetConfigur<bool>("double_in");
            mSet_DOut = GJ.GetConfigur<bool>("double_out");
            mSet_MIn = GJ.GetConfigur<bool>("master_in");
            mSet_MOut = GJ.GetConfigur<bool>("master_out");
            TargetRound = GJ.GetConfigur<int>("RoundCount");
            TargetScore = GJ.GetConfigur<int>("ZeroOneScore");
            TargetPPR = GJ.GetConfigur<int>("ZeroOnePPR");
            // A setting of 99 becomes 1000 rounds; every other value, including the listed 7, 10,
            // 15 and 20, is used unchanged.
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
            // Maps the starting score to a game code, e.g. 501 gives 102; any other score leaves
            // mGameCode as it was.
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
            if (GJ.PlayerCount==2)
                mScoreType = "101";
            // Hooks the turn-change bookkeeping to GJ's player-change event.
            GJ.OnPlayerChange += OnPlayerChange;
                
            base.Start();
        }

        /// <summary>
        /// Subtracts the sum of rounds 1 through MaxRound from TargetScore, e.g. 301 with 250
        /// scored returns 51. With TargetPPR 60 that call also sets SetPPR, since 51 &lt; 60 and
        /// PPRFlag is 0. Every caller, CalculateRank included, triggers this side effect.
        /// </summary>
        public int GetRemainScore(GBPlayer player)
        {
            int playerscore = 0;
            for (int i = 1; i <= GJ.MaxRound; i++)
                playerscore += SumOfRound(player, i);
            int num = TargetScore - playerscore;
            if (num < TargetPPR && PPRFlag == 0)
            {
                SetPPR = true;
            }
            return num;
        }

        /// <summary>
        ///  Get player current roundCounter hitting value
        /// </summary>
        /// <param name="player"> Player in this gameController</param>
        /// <param name="roundCount"> Current RoundCounter</param>
        /// <returns></returns>
        public int GetHitScore(GBPlayer player, int roundCount)
        {
            int hitCounter = 0;

            hitCounter = SumOfRound(player, roundCount);

            return hitCounter;
        }
        /// <summary>
        /// Runs only when SetPPR is on and PPRFlag is 0, then sets the flag to 1 so later turn
        /// changes skip it. Each PPR80 is the sum of rounds 1 through MaxRound-1 divided by that
        /// player's stored round, e.g. 180 points at round 4 gives 45.
        /// </summary>
        void PPR80Persent()
        {
            if (PPRFlag != 0 || !SetPPR)
                return;
            for (int i = 1; i <= GJ.PlayerCount; i++)
            {
                GBPlayer player = GJ.GetPlayer(i);
                int sumScore = 0;

                for (int c = 1; c < GJ.MaxRound; c++)
                {
                    sumScore += SumOfRound(player, c);
                }
                player.PPR80 = (sumScore * 1.0f) / (mPPRPlayerRound[i - 1] * 1.0f);
                Log.i(i + "player PPR80%:" + player.PPR80 + "Score( " + sumScore * 1.0f + " ) / RoundCount( " + mPPRPlayerRound[i - 1] * 1.0f + " )");
            }
            PPRFlag = 1;
        }
        /// <summary>
        /// Uses the same guard and the same per-player calculation as PPR80Persent.
        /// </summary>
        void TeamPPR80Persent()
        {
            if (PPRFlag != 0 || !SetPPR)
                return;
            for (int i = 1; i <= GJ.PlayerCount; i++)
            { 
                GBPlayer player = GJ.GetPlayer(i);
                int sumScore = 0;

                for (int c = 1; c < GJ.MaxRound; c++)
                {
                    sumScore += SumOfRound(player, c);
                }

                player.PPR80 = (sumScore * 1.0f) / (mPPRPlayerRound[i - 1] * 1.0f);

				Log.i(i + "player PPR80%:" + player.PPR80+ "Score( "+sumScore* 1.0f+" ) / RoundCount( " + mPPRPlayerRound[i - 1]*1.0f +" )");
            }
            PPRFlag = 1;
        }

        /// <summary>
        /// Has no PPRFlag guard, so it recomputes on every call and then sets the flag to 1.
        /// </summary>
        void PPD100Persent()
        {
            for (int i = 1; i <= GJ.PlayerCount; i++)
            {
                GBPlayer player = GJ.GetPlayer(i);

                int sumScore = 0;

                for (int c = 1; c < GJ.MaxRound; c++)
                {
                    sumScore += SumOfRound(player, c);
                }

                // Darts thrown are the full turns before the stored round times 3, plus the darts
                // of the last turn. For round 5 with 2 darts that is 4*3+2 = 14, and 301 points /
                // 14 = 21.5.
                float throwCount = ((mPPRPlayerRound[i - 1] - 1) * 3) + FinishThrewCount[i - 1];
                Log.i(throwCount + "=(" + mPPRPlayerRound[i - 1] + " -1 × 3) + " + FinishThrewCount[i - 1]);
                // With zero darts the division is skipped and PPD100 keeps its existing value.
                if (throwCount != 0)
                {
                    player.PPD100 = (sumScore * 1.0f) / (throwCount * 1.0f);
                }
                      
				// Rounds to two decimals, e.g. 21.4286 becomes 21.43.
				player.PPD100 = Mathf.Round(player.PPD100*100f)/100f;
                Log.i(i + "Player PPD100%:" + player.PPD100 + "Score( " + sumScore * 1.0f + " ) / ( " + throwCount + " )");
            }
            PPRFlag = 1;
        }

        /// <summary>
        /// Each player starts at rank 1 and gains one for every player with a strictly lower
        /// remaining score, so ties share a rank: remaining scores 10, 40, 40 give ranks 1, 2, 2.
        /// </summary>
        public void CalculateRank()
        {
            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                GJ.GetPlayer(i + 1).GBResult.Rank = 1;
            }

            // A lone player keeps rank 1, and no remaining scores are computed.
            if (GJ.PlayerCount == 1)
                return;

            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                GBPlayer a = GJ.GetPlayer(i + 1);
                for (int t = 0; t < GJ.PlayerCount; t++)
                {
                    GBPlayer b = GJ.GetPlayer(t + 1);

					if (GetRemainScore(a) < GetRemainScore(b))
						b.GBResult.Rank += 1;
                }
            }
            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                Log.i(GJ.GetPlayer(i + 1).GBResult.Rank);
            }
        }

        /// <summary>
        /// Adds the darts of one round, throws 1 through GJ.MaxThrow. With separate bull on, a
        /// single bull counts 25 in place of GJ.GetScore's value.
        /// </summary>
        public int SumOfRound(GBPlayer player, int round)
        {
            int sum = 0;
            for (int areaIndex = 1; areaIndex <= GJ.MaxThrow; areaIndex++)
            {
                string key = player.GetKey(round, areaIndex);
                if (SBULL && GJ.GetAreaName(key) == TeldaDor.GameJudge.DartsAreaNames.Single_Bull)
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
        /// Re-reads the rule flags and sizes the per-player arrays by GJ.PlayerCount; both start
        /// paths call it after the base handler has run.
        /// </summary>
        void InitFlags()
        {
            mSet_SBULL = GJ.GetConfigur<bool>("separate_bull");
            mSet_DIn = GJ.GetConfigur<bool>("double_in");
            mSet_DOut = GJ.GetConfigur<bool>("double_out");
            mSet_MIn = GJ.GetConfigur<bool>("master_in");
            mSet_MOut = GJ.GetConfigur<bool>("master_out");
            DoorOpened = new bool[GJ.PlayerCount];
            PPRFlag = 0;
            mPPRPlayerRound = new int[GJ.PlayerCount];
			FinishThrewCount = new int[GJ.PlayerCount];
			mNowPlayerNumber = 0;

            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                // Starting at 1 keeps the PPR divisor above zero until the first turn change
                // overwrites it.
                mPPRPlayerRound[i] = 1;
            }
        }
        protected override void OnGameStart()
        {
            base.OnGameStart();
            mBustRecord.Clear();
            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                // Gives one slot per round, except in 7-round games, which get 8.
                bool[] busts = new bool[GJ.MaxRound];
                if (GJ.MaxRound == 7)
                {
                    busts = new bool[8];
                }
                mBustRecord.Add(busts);
            }
            InitFlags();
        }

        /// <summary>
        /// Rebuilds the bust record and flags exactly as OnGameStart does.
        /// </summary>
        protected override void OnGameRestart()
        {
            base.OnGameRestart();
            mBustRecord.Clear();
            for (int i = 0; i < GJ.PlayerCount; i++)
            {
                bool[] busts = new bool[GJ.MaxRound];
                if (GJ.MaxRound == 7)
                {
                    busts = new bool[8];
                }
                mBustRecord.Add(busts);
            }
            InitFlags();
        }

        /// <summary>
        /// The order of steps matters. The in-rule may first rewrite the key to a miss, then the
        /// remaining score is recomputed from the stored throws, and only non-bust hits that do not
        /// end the game reach the base at the end.
        /// </summary>
        protected override void OnBoardHit(int round, int gThrow, string key)
        {
            ThrowCount = gThrow;
            // A hit after PPR was computed moves the flag to 2, so OnRoundReverse no longer resets
            // it to 0.
            if (PPRFlag == 1)
            {
                PPRFlag = 2;
            }
            FinishThrewCount[GJ.CurrentPlayerIndex - 1] = gThrow;
        
            // Until a player's door opens, double-in accepts only area names containing D, while
            // master-in also accepts T or BULL. Double-in is checked first when both are set.
            if (DIn || MIn)
            {
                if (!DoorOpened[GJ.CurrentPlayerIndex - 1])
                {
                    string areaName = GJ.GetDart(key);

                    if (DIn)
                    {
                        if (!areaName.Contains("D"))
                        {
                            // The rejected dart is stored as a miss, so it adds nothing to
                            // SumOfRound.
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
                        if (!areaName.Contains("D") && !areaName.Contains("T") && !areaName.Contains("BULL"))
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

            SetRemainKey(key);  //save key to this controller for showing on gui

            // The score is recomputed after the possible rewrite, so a rejected dart never lowers
            // it.
            int remainScore = GetRemainScore(GJ.CurrentPlayer);
            mBust = false;
            // Reaching exactly zero finishes the game only if the out-rule accepts the last dart;
            // a finishing hit is passed to the base before GJ.OverGame.
            if (remainScore == 0)
            {
                string areaName = GJ.GetDart(key);
                if (DOut)
                {
                    if (!areaName.Contains("D"))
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
                    if (!areaName.Contains("D") && !areaName.Contains("T") && !areaName.Contains("BULL"))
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
            else if (remainScore < 0)
            {
                // Going below zero is a bust under every rule.
                mBust = true;
            }
            else if (remainScore == 1)
            {
                // Under double or master out, 1 cannot be finished because the smallest double is
                // 2, so it busts as well.
                if (DOut || MOut)
                    mBust = true;
            }

            // GJ's player and round numbers are 1-based; the record is 0-based.
            mBustRecord[GJ.CurrentPlayerIndex - 1][GJ.CurrentRound - 1] = mBust;

            if (mBust)
            {
                // A bust resets the current round through RestRound and is not passed to the base.
                GJ.CurrentPlayer.RestRound(GJ.CurrentRound);
            }
            else if (!GJ.IsOver)
            {
                // Finishing hits already reached the base above, so this branch passes the hit on
                // only while GJ.IsOver is false.
                base.OnBoardHit(round, gThrow, key);
            }

        }
        /// <summary>
        /// AwardCheck must run before mNowPlayerNumber moves on, because it reads the outgoing
        /// player's number and round. The outgoing player's dart count is then forced to 3, the
        /// counts are cleared when play wraps to player 1, and the incoming player's round is
        /// stored for the next PPR.
        /// </summary>
        void OnPlayerChange()
        {
            PPR80Persent();
            AwardCheck();
            FinishThrewCount[mNowPlayerNumber] = 3;
            mNowPlayerNumber = GJ.CurrentPlayerIndex - 1;
            if (GJ.CurrentPlayerIndex == 1)
            {
                FinishThrewCount = new int[GJ.PlayerCount];
            }
            mPPRPlayerRound[GJ.CurrentPlayerIndex - 1] = GJ.CurrentRound;
            SetPPR = false;
        }
        /// <summary>
        /// Undoing a round clears its bust flag, and in round 1 the player's door is closed again.
        /// A PPR computed but not yet followed by a hit (flag 1) is allowed to run again.
        /// </summary>
        protected override void OnRoundReverse(List<string> keys)
        {
            ThrowCount = 0;
            base.OnRoundReverse(keys);
            if (GJ.CurrentRound == 1)
            {
                DoorOpened[GJ.CurrentPlayerIndex - 1] = false;
            }
            mBustRecord[GJ.CurrentPlayerIndex - 1][GJ.CurrentRound - 1] = false;
            if (PPRFlag == 1)
            {
                PPRFlag = 0;
            }
        }
        /// <summary>
        /// Acts only when ThrowCount, the last hit's throw number, is 2. It then reports the
        /// low-ton result for the player in mNowPlayerNumber, passed 1-based, and that player's
        /// stored round.
        /// </summary>
        public void AwardCheck()
        {
            Log.i("trowcount" + ThrowCount);
            if (ThrowCount == 2)
            {
                GJ.GameCtl.GUI.GetComponent<DRAVOVIA.Game.UI.DoublesZeroOne.DoublesZeroOne_GUIController>().SetLowTonAward(mNowPlayerNumber + 1, mPPRPlayerRound[mNowPlayerNumber], CheckAward(mNowPlayerNumber + 1, mPPRPlayerRound[mNowPlayerNumber]));
            }
        }

        /// <summary>
        /// Any PPR not computed during play is forced here, and PPD100 is always computed at the
        /// end.
        /// </summary>
        protected override void OnGameOver()
        {
            base.OnGameOver();

            AwardCheck();

            if (PPRFlag == 0) //當遊戲Round數在結束時，判斷是否可以顯示PPR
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

            for (int i = 1; i <= GJ.PlayerCount; i++)
            {
                GBPlayer player = GJ.GetPlayer(i);
                string Awards = string.Empty;
                // Builds "id,count;" pairs and then drops the trailing semicolon, so counts {5:2,
                // 7:1} become "5,2;7,1".
                foreach (var item in GUI.Award.GetAllAwardCounts(i))
                {
                    string award = item.Key.ToString() + "," + item.Value.ToString() +";";
                    Awards += award;
                    Log.i("award id "+item.Key);
                    Log.i("award count "+item.Value);
                    Log.i("awards.Length:"+Awards.Length);
                }
                if (Awards != string.Empty)
                {
                    Awards = Awards.Remove(Awards.Length - 1, 1);
                }

                float ppr = player.PPR80;
                float ppd = player.PPD100;

                //關閉分隔球時，關閉計算PPR80&PPD100
                if (!PrefsUtil.MSEPARATEBULLEnable)
                {
                    ppr = 0f;
                    ppd = 0f;
                }

                //為NaN時，強制歸零
                if (float.IsNaN(ppr))
                {
                    ppr = 0f;
                    ppd = 0f;
                }

                // Test runs and players with an empty dranetecId only log the stats. Other players
                // get a result entity with PPR and PPD in fixed-point format, and it is sent
                // through NM.GameNet.
                if (_FakeTest || player.PlayerEntiy.dranetecId == string.Empty)
                {
                    Log.i("PPR80%" + ppr);
                    Log.i("PPD100%" + ppd);
                }
                else
                {
                    GBEntities.GBResultEntity res = new GBEntities.GBResultEntity(0, player.PlayerEntiy.dranetecId, mGameCode, GJ.PlayerCount, mScoreType, ppr.ToString("F"), ppd.ToString("F"), Awards, "0", "0", "0", string.Empty, 0, 100);
                    GJ.GetPlayer(i).PrepareRusult(res);
                    NM.GameNet.PrepareResult(player);
                }
            }
        }
        public void SetRemainKey(string key)
        {
            mKey = key;
        }

        /// <summary>
        /// Returns true when the given player's round scores at least 101, e.g. 60+25+20 = 105.
        /// playerCount is passed to GJ.GetPlayer as a player number.
        /// </summary>
        public bool CheckAward(int playerCount, int roundCount)
        {
            Log.i("GetHitScore" + GetHitScore(GJ.GetPlayer(playerCount), roundCount));
            if (GetHitScore(GJ.GetPlayer(playerCount), roundCount) >= 101)
                return true;
            else
                return false;
        }
    }
}
