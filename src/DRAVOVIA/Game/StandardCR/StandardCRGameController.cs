/*
 * Runs a dart game scored on seven target areas (0–6), on top of BaseGameControllor. Start reads
 * the round count, the medley and auto-handicap settings, and picks the result game code.
 * OnGameStart and OnGameRestart rebuild the per-player StandardCRGBPlayer records, plus two team
 * records in VS mode. Each OnBoardHit passes the throw through the StandardCRScoreJudge in a fixed
 * order to update marks, score, flags and live stats, then hands an adjusted key to the base.
 * OnPlayerChange, OnRoundReverse and OnTurnFinish keep round counters, miss marks and the 80%
 * mark-per-round stat in step. OnGameOver finalises stats and prepares results for players with a
 * non-empty dranetecId.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldaDor;
using LitJson;

namespace DRAVOVIA.Game.StandardCR
{
    /// <summary>
    /// The per-hit flags below (IsClosed, IsOverKill, IsHitClosedArea, ChangeKey and others) are
    /// cleared by InitFlags at the start of every hit. They are then set during that hit, so they
    /// describe only the latest throw.
    /// </summary>
    public class StandardCRGameController : BaseGameControllor
    {
        /// <summary>
        /// ReadyFakePlayers copies these by position onto GM.GJ.PlayersList, so each array needs at
        /// least as many entries as that list has players.
        /// </summary>
        public string[] _FakeRank;
        public float[] _FakeRating;
        /// <summary>
        /// Raw RoundCount setting. Start turns 7, 10, 15 and 20 into the same MaxRound, and 99 into
        /// 1000. Any other value leaves MaxRound unchanged.
        /// </summary>
        private int mRound;
        /// <summary>
        /// Marks the current player already had on the hit area before this throw. SetRemainCount
        /// sets it, and SetRemainScore passes it to IsHitScore, so SetRemainCount must run first
        /// for the same throw.
        /// </summary>
        private int beforeCount;
        private bool mMedleyMode;
        /// <summary>
        /// Finds the judge among child components on first use and caches it in mScoreJudge.
        /// </summary>
        public StandardCRScoreJudge CRSJ
        {
            get
            {
                if (mScoreJudge == null)
                {
                    mScoreJudge = GetComponentInChildren<StandardCRScoreJudge>();
                }
                return mScoreJudge;
            }
        }

        public bool MedleyMode
        {
            get
            {
                return mMedleyMode;
            }
            set
            {
                mMedleyMode = value;
            }
        }
        /// <summary>
        /// Seven entries, one per target area. A value of 1 is promoted to 2 by
        /// CheckNotReverseClose on the next turn's first throw. ReverseCloseLine resets only 1s to
        /// 0, so entries at 2 survive a round reverse.
        /// </summary>
        public int[] ClosedMark { get; set; }
        public bool IsClosed { get; set; }
        public bool IsHitClosedArea { get; set; }
        public bool ChangeKey { get; set; }
        public bool IsOverKill{ get; set; }
        /// <summary>
        /// State of the 80% stat. 0 means not taken yet, and MPR80Persent sets it to 1.
        /// CheckNotReverseClose makes 1 permanent as 2 on the next first throw. OnRoundReverse
        /// turns 1 back to 0 so the stat can be taken again.
        /// </summary>
        public int IsMPR { get; set; }

        /// <summary>
        /// MPR80Persent does nothing unless this is true and IsMPR is 0. OnPlayerChange clears it
        /// after each change, and OnGameOver sets it to force a final calculation.
        /// </summary>
        public bool SetMPR { get;set;}

        public bool ChangeDownKey { get; set; }
        public bool IsHitMissArea { get; set; }
        public bool IsEndFlag { get; set; }
        /// <summary>
        /// Used only when _TieScore is set. SetRank reads it as a 1-based player index, and
        /// CalculateTeamRank uses only its parity.
        /// </summary>
        public int _Winner { get; set; }
        public bool _TieScore{ get; set; }

        public bool _FakeHandicapTest;

        /// <summary>
        /// Start overwrites this from the AutoHandicap setting. In a fake test the inspector value
        /// is first written into that setting, so it survives the overwrite.
        /// </summary>
        public bool Autohandicap;
        public bool _ScoreFlag { get; set; }
        public CRAutoHandicap _HandiCap;
        public int _Fake_RoundCount = 20;
        /// <summary>
        /// 201 for one player, 202 for several. In VS mode a "2" is appended to the text of 202,
        /// giving 2022.
        /// </summary>
        private int gameCode = 201;
        /// <summary>
        /// "104" for a single player and "102" otherwise, chosen in OnGameOver before results are
        /// built.
        /// </summary>
        private string scoreType = "104";
        /// <summary>
        /// Results of the latest hit, kept so the getters below can return them after OnBoardHit
        /// finishes.
        /// </summary>
        private int mRemainCount = 0;
        private string mSoundRemainKey = null;
        private string mRemainKey = null;
        private int mRemainScore = 0;
        private int mThrowCount = 0;
        public int ThrowCount
        {
            get
            {
                return mThrowCount;
            }

            set
            {
                mThrowCount = value;
            }
        }
        public StandardCRGBPlayer[] StandardCRTeam
        {
            get
            {
                return mStandardCRGBTeam;
            }
        }

        /// <summary>
        /// Set in Start when three players are playing and team A has a single member.
        /// ConvertPlayerIndex then sends player 3 to team 2.
        /// </summary>
        public bool OnePlayerTeamFirst { get; set; }
        private bool DoublesAutohandicapSetting = false;
        /// <summary>
        /// Queue of 0-based player indexes whose rating was requested, in request order.
        /// OnGetUserRateCallback consumes it through callCount.
        /// </summary>
        List<int> mSetList = new List<int>();
        /// <summary>
        /// One formatted 80% stat per player, 0-based, starting at "0.00".
        /// </summary>
        List<string> mStatsList = new List<string>();
        int callCount;
        StandardCRScoreJudge mScoreJudge;
        /// <summary>
        /// One record per player, indexed from 0. GetCRGBTeamPlayer reads it directly, and outside
        /// VS mode GetCRGBPlayer reads it with a 1-based index.
        /// </summary>
        StandardCRGBPlayer[] mStandardCRGBPlayer;
        /// <summary>
        /// Two records, team A at 0 and team B at 1. Built only in VS mode, where GetCRGBPlayer
        /// returns these instead of per-player records.
        /// </summary>
        StandardCRGBPlayer[] mStandardCRGBTeam;

        /// <summary>
        /// Player and round of the turn in progress, both 1-based. OnPlayerChange uses them to
        /// close out the outgoing turn before overwriting them with the new values.
        /// </summary>
        int mPlayerIndex;
        int mRoundIndex;
        /// <summary>
        /// Last live mark-per-round value for each player. MPR100Persent takes it as the final
        /// figure.
        /// </summary>
        float[] mRealtimestats;
        /// <summary>
        /// Rank of team A at index 0 and team B at index 1. Filled only by CalculateTeamRank in VS
        /// mode.
        /// </summary>
        int[] mTeamRank = new int[2];
        public int[] TeamRank
        {
            get { return mTeamRank; }
        }
        protected override void Start()
        {
            if (_FakeTest)
            {
                TeldaDor.GM.GJ.AddConfigur("RoundCount", _Fake_RoundCount);
                TeldaDor.GM.GJ.AddConfigur("game_mode", "game_mode_medley");
                TeldaDor.GM.GJ.AddConfigur("AutoHandicap", Autohandicap);
            }

            // Medley mode is on only when game_mode equals "game_mode_medley" exactly.
            this.MedleyMode = TeldaDor.GM.GJ.GetConfigur<string>("game_mode").Equals("game_mode_medley");
            this.Autohandicap = TeldaDor.GM.GJ.GetConfigur<bool>("AutoHandicap");
            mRound = TeldaDor.GM.GJ.GetConfigur<int>("RoundCount");
            // The 99 case gives MaxRound 1000 rather than 99.
            switch (mRound)
            {
                case 7:
                    GM.GJ.MaxRound = 7;
                    break;
                case 10:
                    GM.GJ.MaxRound = 10;
                    break;
                case 15:
                    GM.GJ.MaxRound = 15;
                    break;
                case 20:
                    GM.GJ.MaxRound = 20;
                    break;
                case 99:
                    GM.GJ.MaxRound = 1000;
                    break;
                default:
                    break;
            }
            if (TeldaDor.GM.GJ.PlayerCount == 1)
            {
                gameCode = 201;
            }
            else
            {
                gameCode = 202;
                if (GM.GJ.IsVSMod)
                {
                    // Example: 202 becomes the text "2022", which parses to 2022.
                    string code = gameCode.ToString() + "2";
                    gameCode = int.Parse(code);
                }
            }

            OnePlayerTeamFirst = false;

            if (TeldaDor.GM.GJ.PlayerCount == 3)
            {
                if (TeldaDor.GM.GJ.GetTeam(GBPlayer.TeamTagEnum.A).Count == 1)
                {
                    OnePlayerTeamFirst = true;
                }
            }

            // Player changes drive the per-turn bookkeeping in OnPlayerChange. Rating replies
            // arrive through OnGetUserRateCallback.
            GM.GJ.OnPlayerChange += OnPlayerChange;
            GM.NM.PlayerNet.Reg_GetPlayerRating(OnGetUserRateCallback, false);

            // Runs after the settings above are read, so anything base.Start triggers sees the
            // configured MaxRound, MedleyMode and Autohandicap.
            base.Start();
        }

        protected override void ReadyFakePlayers()
        {
            // Fake players are set up only in a fake test with a positive fake player count.
            if (!_FakeTest)
                return;

            if (_FakePlayerCount <= 0)
                return;

            base.ReadyFakePlayers();

            int index = 0;
            foreach (GBPlayer player in GM.GJ.PlayersList)
            {
                // _FakeRank and _FakeRating are copied by the same running index, after the base
                // has created the players.
                player.PlayerEntiy.rank = _FakeRank[index];
                player.PlayerEntiy.rating = _FakeRating[index];
                index++;
            }
        }

        protected override void OnGameStart()
        {
            // The base runs first. InitScore then rebuilds the records before the live-stat panel
            // is reset and ratings are requested for the new players.
            base.OnGameStart();
            InitScore();
            GM.GJ.GameCtl.GUI.GetComponent<UI.StandardCR.StandardCRGUIManager>()._RealTimeStats.InitValue();
            GetDranetecId();
        }


        protected override void OnGameRestart()
        {
            base.OnGameRestart();
            InitScore();
            GM.GJ.GameCtl.GUI.GetComponent<UI.StandardCR.StandardCRGUIManager>()._RealTimeStats.InitValue();
            GetDranetecId();
        }

        void GetDranetecId()
        {
            // New lists and a zero callCount make replies for this game start at the front of the
            // new queue.
            mSetList = new List<int>();
            mStatsList = new List<string>();
            callCount = 0;
            for (int i = 1; i <= GM.GJ.PlayerCount; i++)
            {
                // Every player gets a "0.00" placeholder first. This gives mStatsList one slot per
                // player for the callback to overwrite, and the panel shows a value even with no
                // reply.
                mStatsList.Add("0.00");
                GM.GJ.GameCtl.GUI.GetComponent<UI.StandardCR.StandardCRGUIManager>()._RealTimeStats.Set80Persentstats(i - 1, mStatsList[i - 1]);
            }
            // Only registered players, those with a non-empty dranetecId, have their stored 80%
            // stat requested. The rest keep showing "0.00".
            for (int i = 1; i <= GM.GJ.PlayerCount; i++)
            {
                if (GM.GJ.GetPlayer(i).PlayerEntiy.dranetecId != string.Empty)
                {
                    mSetList.Add(i - 1);
                    GM.NM.PlayerNet.GetPlayerRating(GM.GJ.GetPlayer(i).PlayerEntiy.dranetecId, 102);
                }

            }
        }

        void OnGetUserRateCallback(JsonData data)
        {
            // The reply's statsScore.formatScore1 text is stored and shown unchanged as the
            // player's 80% stat.
            JsonData statsScore = data["statsScore"];
            string stats = statsScore["formatScore1"].ToString();
            // The rating replies are matched to players in the order the requests were sent in
            // GetDranetecId. This assumes they arrive in that same order.
            int setIndex = mSetList[callCount];
            mStatsList[setIndex] = stats;
            callCount++;
            GM.GJ.GameCtl.GUI.GetComponent<UI.StandardCR.StandardCRGUIManager>()._RealTimeStats.Set80Persentstats(setIndex, mStatsList[setIndex]);
        }

        private void InitScore()
        {
            // A fresh seven-entry array starts every area at 0, meaning no close line to keep or
            // reverse.
            ClosedMark = new int[7];
            IsClosed = false;
            IsHitClosedArea = false;
            IsOverKill = false;
            IsEndFlag = false;
            // The judge is reset before CreateStandardCRPlayer, because handicap setup there
            // already feeds keys through the judge.
            CRSJ.InitDic();
            ChangeDownKey = false;
            IsMPR = 0;
            _TieScore = false;
            IsHitMissArea = false;
            SetMPR = false;
            // Both start at 1 so the first OnPlayerChange treats player 1, round 1 as the outgoing
            // turn.
            mRoundIndex = 1;
            mPlayerIndex = 1;
            GM.GJ.GameCtl.GUI.GetComponent<UI.StandardCR.StandardCRGUIManager>().centerScore.Init();
            CreateStandardCRPlayer();
        }

        private void CreateStandardCRPlayer()
        {
            // mRealtimestats is sized here too, so RealTimeStats can be called for every player
            // from the first hit.
            mStandardCRGBPlayer = new StandardCRGBPlayer[GM.GJ.PlayerCount];
            mRealtimestats = new float[GM.GJ.PlayerCount];
            for (int i = 0; i < mStandardCRGBPlayer.Length; i++)
            {
                mStandardCRGBPlayer[i] = new StandardCRGBPlayer();
            }

            if (GM.GJ.IsVSMod)
            {
                // Team ratings are built from the players' ratings right after
                // SetGuestPlayerRating.
                this._HandiCap.SetGuestPlayerRating();
                GBPlayer.TeamTagEnum[] Team = new GBPlayer.TeamTagEnum[2] { GBPlayer.TeamTagEnum.A, GBPlayer.TeamTagEnum.B };
                mStandardCRGBTeam = new StandardCRGBPlayer[2];
                for (int i = 0; i < mStandardCRGBTeam.Length; i++)
                {
                    mStandardCRGBTeam[i] = new StandardCRGBPlayer();
                    mStandardCRGBTeam[i].TeamList = GM.GJ.GetTeam(Team[i]);
                    mStandardCRGBTeam[i].CreateTeamRating();
                }
                if (this.Autohandicap)
                {
                    // The lower-rated team gets the handicap. With equal ratings the comparison is
                    // false, so team A (index 0) gets it.
                    if (mStandardCRGBTeam[0].TeamRating > mStandardCRGBTeam[1].TeamRating)
                    {
                        mStandardCRGBTeam[1]._HandicapTeam = true;
                    }
                    else
                    {
                        mStandardCRGBTeam[0]._HandicapTeam = true;
                    }
                    List<string[]> list = _HandiCap.GetTeamList(mStandardCRGBTeam);
                    // In VS mode GetCRGBPlayer(1) and (2) map to the team records, while
                    // SetUpHandicap writes handicap counts into per-player records 0 and 1.
                    for (int i = 1; i <= mStandardCRGBTeam.Length; i++)
                    {
                        GetCRGBPlayer(i).Handicapkeys = list[i - 1];
                        SetUpHandicap(i, GetCRGBPlayer(i).Handicapkeys, false);
                    }
                }

            }
            else
            {
                if (this.Autohandicap)
                {
                    List<string[]> list = _HandiCap.GetPlayerList(GM.GJ.PlayersList);
                    for (int i = 1; i <= GM.GJ.PlayerCount; i++)
                    {
                        GetCRGBPlayer(i).Handicapkeys = list[i - 1];
                        SetUpHandicap(i, GetCRGBPlayer(i).Handicapkeys, false);
                    }
                }
            }

        }

        public void SetUpHandicap(int playerIndex, string[] keys, bool self = false)
        {
            // Without auto-handicap, handicap setup is skipped entirely.
            if (!this.Autohandicap || this.DoublesAutohandicapSetting)
                return;

            // keys[1] to keys[3] are mark keys, applied as hits in round 1 through SetRemainCount
            // with ResetHandicap true. keys[0] is the score part handled after the loop.
            for (int i = 1; i <= 3; i++)
            {

                int remainCount = SetRemainCount(playerIndex, keys[i], 1, true);
                // Only an empty (zero) slot is filled. A repeat setup after a reverse therefore
                // keeps the first recorded count and does not add to MarkCount again.
                if (GetCRGBTeamPlayer(playerIndex - 1).HandicapCountArray[i - 1] == 0)
                {
                    GetCRGBTeamPlayer(playerIndex - 1).HandicapCountArray[i - 1] = remainCount;
                    // At 3 or more marks the area counts as marked, so MarkCount goes up by one.
                    if (remainCount >= 3)
                    {
                        GetCRGBTeamPlayer(playerIndex - 1).MarkCount++;
                    }

                }
            }

            // The score key is converted with GetScore and applied through SettingHandicapScore on
            // the mapped record. The result is shown and kept as the latest score.
            mRemainScore = GetCRGBPlayer(playerIndex).SettingHandicapScore(GM.GJ.GetScore(keys[0]));
            GM.GJ.GameCtl.GUI.GetComponent<UI.StandardCR.StandardCRGUIManager>().ShowHandicapScore(playerIndex, mRemainScore);

        }

        public void InitFlags()
        {
            IsClosed = false;
            // Scoring is assumed until OnBoardHit finds the area has fewer than 4 marks.
            _ScoreFlag = true;
            IsOverKill = false;
            IsHitClosedArea = false;
            ChangeKey = false;
            ChangeDownKey = false;
            IsHitMissArea = false;
        }
        /// <summary>
        /// The steps run in this order: clear flags, freeze earlier closes, apply marks, count
        /// marked areas, possibly turn the key into a miss, record it, add score, recompute
        /// overkill and check all marks. The base is then given the adjusted key, not the raw one.
        /// </summary>
        protected override void OnBoardHit(int round, int gThrow, string key)
        {
            InitFlags();
            // Must run before new marks are applied, so closes from earlier turns are frozen
            // before this throw can add new ones.
            CheckNotReverseClose(gThrow);
            mThrowCount = gThrow;
            // Returns the area's mark total after the hit. It returns 0 for a miss area or when
            // overkill allows no marks.
            mRemainCount = SetRemainCount(TeldaDor.GM.GJ.CurrentPlayerIndex, key, round);
            MarkRecode(TeldaDor.GM.GJ.CurrentPlayerIndex, round);
            // Example: 2 marks plus a single gives 3, so no score. 2 plus a triple gives 5, so
            // _ScoreFlag stays true.
            if (mRemainCount < 4)
            {
                _ScoreFlag = false;
            }

            // Must come after SetRemainCount, which sets IsOverKill and the count this check
            // reads.
            key = KeyCheck(key, mRemainCount);
            mSoundRemainKey = SetSoundKeyCheck(key);
            mRemainKey = SetKeyCheck(key);
            AddRoundMark(TeldaDor.GM.GJ.CurrentPlayerIndex, round, gThrow, mRemainKey);
            // Runs before OverKillCheck, so the overkill state for the next hit uses the score
            // that includes this one.
            mRemainScore = SetRemainScore(TeldaDor.GM.GJ.CurrentPlayerIndex, mRemainKey);
            OverKillCheck();
            CRSJ.AllMarkCheck(GetCRGBPlayer(TeldaDor.GM.GJ.CurrentPlayerIndex));
            // The base receives mRemainKey, the key after miss conversion and judge mapping.
            base.OnBoardHit(round, gThrow, mRemainKey);
            RealTimeStats(TeldaDor.GM.GJ.CurrentPlayerIndex - 1);
        }

        protected override void OnTurnFinish()
        {
            base.OnTurnFinish();
            // Takes the 80% stat at turn end once SetMPR is on and IsMPR is still 0.
            MPR80Persent();
        }

        void OnPlayerChange()
        {

            // mPlayerIndex and mRoundIndex still hold the outgoing turn here. The stats refresh,
            // round rollback and miss filling all apply to that player before the fields are
            // overwritten.
            RealTimeStats(mPlayerIndex - 1);
            mThrowCount = 0;
            ResetRoundCount();
            AddMissMark(mPlayerIndex, mRoundIndex);
            mRoundIndex = GM.GJ.CurrentRound;
            mPlayerIndex = GM.GJ.CurrentPlayerIndex;
            // From here on, every step acts on the incoming player and round.
            SetRoundCount(mRoundIndex);
            RealTimeStats(mPlayerIndex - 1);
            MPR80Persent();
            SetTargetMark(mPlayerIndex, mRoundIndex, GM.GJ.ClickReverse);
            // Cleared after the stat check, so an 80% trigger has to be set again during the next
            // turn.
            this.SetMPR = false;
        }
        protected override void OnRoundReverse(List<string> keys)
        {
            // The keys argument is ignored. Keys come from the records, and in VS mode from the
            // per-player record at its own Round.
            if (GM.GJ.IsVSMod)
            {
                base.OnRoundReverse(GetCRGBTeamPlayer(GM.GJ.CurrentPlayerIndex - 1).GetKeys(GetCRGBTeamPlayer(GM.GJ.CurrentPlayerIndex - 1).Round));
            }
            else
            {
                base.OnRoundReverse(GetCRGBPlayer(GM.GJ.CurrentPlayerIndex).GetKeys(GM.GJ.CurrentRound));
            }

            ResetRound(GM.GJ.CurrentPlayerIndex);
            // Scores may have dropped after ResetRound, so the 200-point overkill state is
            // recalculated.
            OverKillCheck();
            mThrowCount = 0;
            RealTimeStats(GM.GJ.CurrentPlayerIndex - 1);
            GM.GJ.GameCtl.GUI.GetComponent<UI.StandardCR.StandardCRGUIManager>()._RealTimeStats.NotActive80Persent(IsMPR);
            ReverseCloseLine();
            // A stat taken during the reversed turn is withdrawn so it can be taken again. A value
            // of 2 from an earlier turn is kept.
            if (IsMPR == 1)
            {
                IsMPR = 0;
            }

            // Handicap marks are reapplied when the reverse lands on round 1.
            ResetHandicap();
        }
        protected override void OnGameOver()
        {
            base.OnGameOver();
            if (GM.GJ.PlayerCount != 1)
            {
                scoreType = "102";
            }
            else
            {
                scoreType = "104";
            }

            // If the 80% stat was never taken, SetMPR is forced on so MPR80Persent runs now and
            // MPR80Persent values exist for the results.
            if (IsMPR == 0)
            {
                SetMPR = true;
                MPR80Persent();
            }
            MPR100Persent();

            for (int i = 1; i <= GM.GJ.PlayerCount; i++)
            {
                GBPlayer player = GM.GJ.GetPlayer(i);

                string id = player.PlayerEntiy.dranetecId;
                string rank = player.GBResult.Rank.ToString();
                string gametype = "0";
                string analysis = "0";
                // Opponent id, rank, game type "2" and analysis are sent only in games with
                // exactly two players. Otherwise they are "0".
                if (GM.GJ.PlayerCount != 2)
                {
                    id = "0";
                    rank = "0";
                }
                else
                {
                    gametype = "2";
                    analysis = CreateAnalysisData(player, i - 1);
                }

                string awards = string.Empty;
                // Awards are joined as "key,value;" pairs, then the trailing ";" is removed.
                // Example: {3:1, 5:2} gives "3,1;5,2".
                foreach (KeyValuePair<int, int> it in GM.GJ.GameCtl.GUI.Award.GetAllAwardCounts(i))
                {
                    string s = it.Key + "," + it.Value + ";";
                    awards += s;
                }
                if (awards != string.Empty)
                {
                    awards = awards.Remove(awards.Length - 1, 1);
                }
                // CreateAnalysisData ends with ",", which is removed here. The plain "0" value is
                // left as it is.
                if (analysis != "0")
                {
                    analysis = analysis.Remove(analysis.Length - 1, 1);
                }

                // The award and analysis strings are built before these checks. Fake tests and
                // players with an empty dranetecId send no result.
                if (this._FakeTest)
                    continue;

                if (player.PlayerEntiy.dranetecId == string.Empty)
                    continue;

                // The two stats are formatted with the "F" fixed-point specifier.
                GBEntities.GBResultEntity gbr = new GBEntities.GBResultEntity(0,
                    player.PlayerEntiy.dranetecId,
                    gameCode,
                    GM.GJ.PlayerCount,
                    scoreType,
                    GetCRGBTeamPlayer(i - 1).MPR80Persent.ToString("F"),
                    GetCRGBTeamPlayer(i - 1).MPR100Persent.ToString("F"),
                    awards,
                    id, rank, gametype, analysis,
                    0,
                    100);

                GM.GJ.GetPlayer(i).PrepareRusult(gbr);
                GM.NM.GameNet.PrepareResult(player);
            }
        }

        private string CreateAnalysisData(GBPlayer player, int playerIndex)
        {
            string analysis = string.Empty;
            int PPR80Round = player.PPR80Round;
            // Throws not counted in TotalCountThrow. When this is 0, both bull counts are zeroed
            // too.
            int SingleBull = player.GetThrowCount() - player.TotalCountThrow;
            int BullCount = player.TotalCountThrow;
            int SingleBullCount = player.SingleBullCount;
            int InnerBullCount = player.InnerBullCount;
            if (SingleBull == 0)
            { SingleBullCount = 0; InnerBullCount = 0; }
            // Entries 3 to 12 all carry PPR80Round. Only the first three differ.
            int[] array1 = new int[] { SingleBull, SingleBullCount, BullCount, PPR80Round, PPR80Round, PPR80Round, PPR80Round, PPR80Round, PPR80Round, PPR80Round, PPR80Round, PPR80Round, PPR80Round };
            int[] array2 = new int[] { SingleBullCount, InnerBullCount, player.TripleCount, player.KeepCount, player.MarkCount[0], player.MarkCount[1], player.MarkCount[2], player.MarkCount[3], player.MarkCount[4], player.MarkCount[5], player.MarkCount[6], player.MarkCount[7], player.MarkCount[8] };
            // Produces 13 entries "i;second;first," for i from 7 to 19. Example first entry:
            // "7;<SingleBullCount>;<SingleBull>,". player.MarkCount needs at least 9 entries.
            for (int i = 7; i < 20; i++)
            {
                analysis += i + ";" + array2[i - 7] + ";" + array1[i - 7] + ",";
            }
            return analysis;
        }

        /// <summary>
        /// Maps a 1-based player index to a 1-based team index in VS mode, which implies players
        /// alternate teams. Example with four players: 1→1, 2→2, 3→1, 4→2. With OnePlayerTeamFirst
        /// set, index 3 maps to 2.
        /// </summary>
        public int ConvertPlayerIndex(int index)
        {
            if (!GM.GJ.IsVSMod)
                return index;

            if (index >= 3)
            {
                index = index / 2;
                if (OnePlayerTeamFirst)
                {
                    return 2;
                }
            }
            return index;
        }

        /// <summary>
        /// Indexes below 1, including 0, fall back to the first record. In VS mode the index is
        /// first mapped to a team.
        /// </summary>
        public StandardCRGBPlayer GetCRGBPlayer(int index)
        {
            if (GM.GJ.IsVSMod)
            {
                if (index < 1)
                {
                    return mStandardCRGBTeam[0];
                }
                index = ConvertPlayerIndex(index);
                return mStandardCRGBTeam[index - 1];
            }

            if (index < 1)
                return mStandardCRGBPlayer[0];

            return mStandardCRGBPlayer[index - 1];
        }
        /// <summary>
        /// Takes a 0-based index into the per-player array and never maps to a team, even in VS
        /// mode.
        /// </summary>
        public StandardCRGBPlayer GetCRGBTeamPlayer(int index)
        {
            return mStandardCRGBPlayer[index];
        }


        public void AddRoundMark(int index, int round, int throwCount, string key)
        {
            // Both downgrades can apply, closed first and then overkill, before the key is stored.
            if (IsClosed)
            {
                key = CRSJ.DownKeyCheck(key);
            }

            if (IsOverKill)
            {
                key = CRSJ.OverKillDownKeyCheck(key);
            }
            AddKeyList(index, round, throwCount, key);
        }

        public void AddMissMark(int index, int round)
        {
            bool hasMiss = false;
            // Reversed turns are not padded with misses.
            if (GM.GJ.ClickReverse)
            {
                return;
            }
            // Every throw slot from 1 to MaxThrow with no stored key is filled with "MISS@". The
            // award check runs only if at least one slot was filled.
            for (int i = 1; i <= GM.GJ.MaxThrow; i++)
            {
                if (GetCRGBPlayer(index).GetKey(round, i) == null)
                {
                    AddKeyList(index, round, i, "MISS@");
                    hasMiss = true;
                }
            }
            if (hasMiss)
            {
                hasMiss = GM.GJ.GameCtl.GUI.GetComponent<UI.StandardCR.StandardCRGUIManager>().CheckAward(index, round);
            }

        }

        /// <summary>
        /// Fills empty slots like AddMissMark but also works during a reverse. Returns false when
        /// no slot was empty, and otherwise the award check's result.
        /// </summary>
        public bool GameEndAwardCheck(int index, int round)
        {
            bool hasMiss = false;
            for (int i = 1; i <= GM.GJ.MaxThrow; i++)
            {
                if (GetCRGBPlayer(index).GetKey(round, i) == null)
                {
                    AddKeyList(index, round, i, "MISS@");
                    hasMiss = true;
                }
            }
            if (hasMiss)
            {
                hasMiss = GM.GJ.GameCtl.GUI.GetComponent<UI.StandardCR.StandardCRGUIManager>().CheckAward(index, round);
            }

            return hasMiss;
        }

        void SetRoundCount(int round)
        {
            if (!GM.GJ.ClickReverse)
            {
                // In VS mode the team record takes the game round. A single-member team's player
                // record also takes it.
                if (GM.GJ.IsVSMod)
                {
                    GetCRGBPlayer(mPlayerIndex).Round = round;
                    if (GetCRGBPlayer(mPlayerIndex).TeamList.Count == 1)
                    {
                        GetCRGBTeamPlayer(mPlayerIndex - 1).Round = round;
                    }
                    else
                    {
                        // For a player in a two-member team, the personal Round advances by one
                        // per turn only once the game round is 3 or more.
                        if (2 < mRoundIndex)
                        {
                            GetCRGBTeamPlayer(mPlayerIndex - 1).Round++;
                        }
                    }
                }
                else
                {
                    GetCRGBPlayer(mPlayerIndex).Round = round;
                }
            }
        }

        public void CheckNotReverseClose(int gThrow)
        {
            // Acts only on the first throw of a turn (gThrow 1 or less).
            if (gThrow > 1)
                return;

            if (IsMPR == 1)
            {
                IsMPR = 2;
            }

            for (int nCloseIndex = 0; nCloseIndex < 7; nCloseIndex++)
            {
                if (ClosedMark[nCloseIndex] == 1)
                {
                    ClosedMark[nCloseIndex] = 2;
                }
            }
        }

        public string KeyCheck(string key, int count)
        {
            // A hit is turned into "MISS@" when overkill allowed no marks, or when it landed on a
            // closed area. ChangeKey records the change.
            if (count == 0 && IsOverKill)
            {
                ChangeKey = true;
                return "MISS@";
            }

            if (IsHitClosedArea)
            {
                ChangeKey = true;
                return "MISS@";
            }

            return key;
        }

        public int SetRemainCount(int index, string key, int round, bool ResetHandicap = false)
        {
            int initialIndex = index;
            // initialIndex is kept for the per-player record. index becomes the team index in VS
            // mode.
            index = ConvertPlayerIndex(index);

            int targetArea = CRSJ.AreaCheck(key, ResetHandicap);
            int remainCount = 0;
            // Areas above 6 count as a miss. Nothing is recorded and 0 is returned.
            if (targetArea > 6)
            {
                IsHitMissArea = true;
                return 0;
            }

            beforeCount = GetCRGBPlayer(index).GetMark(round, targetArea);
            int hitCount = CRSJ.IsHitCount(key, ResetHandicap);
            remainCount = beforeCount + hitCount;
            int closeCount = CRSJ.CloseCheck(key, remainCount, hitCount, beforeCount, ResetHandicap);
            // Overkill applies only in VS mode or two-player games, the same cases OverKillCheck
            // handles.
            if (GM.GJ.IsVSMod || GM.GJ.PlayerCount == 2)
            {
                bool canOverKill = CheckOverKillEffect(index, closeCount, GetCRGBPlayer(index).GetMark(round, targetArea));
                int overKillCount = CRSJ.JudgeOverKill(canOverKill, closeCount, GetCRGBPlayer(index).GetMark(round, targetArea));
                // A reduced count means overkill cut the hit, so IsOverKill is set and the reduced
                // count is used.
                if (closeCount != overKillCount)
                {
                    IsOverKill = true;
                    closeCount = overKillCount;
                }
                // When overkill allows no marks, nothing is recorded and 0 is returned, which
                // KeyCheck turns into a miss.
                if (overKillCount == 0)
                {
                    return 0;
                }
            }
            AddTargetMark(initialIndex, index, round, targetArea, closeCount);
            return GetCRGBPlayer(index).GetMark(round, targetArea);
        }

        void AddTargetMark(int playerIndex, int index, int round, int target, int count)
        {
            GetCRGBPlayer(index).AddTargetMarkList(round, target, count);
            if (GM.GJ.IsVSMod)
            {
                // In VS mode the per-player record gets the same marks at its own Round, so
                // individual stats track team play.
                GetCRGBTeamPlayer(playerIndex - 1).AddTargetMarkList(GetCRGBTeamPlayer(playerIndex - 1).Round, target, count);
            }
        }
        void AddKeyList(int index, int round, int throwCount, string key)
        {
            GetCRGBPlayer(index).AddKeyList(round, throwCount, key);
            if (GM.GJ.IsVSMod)
            {
                GetCRGBTeamPlayer(index - 1).AddKeyList(GetCRGBTeamPlayer(index - 1).Round, throwCount, key);
            }
        }

        public int GetRemainCount()
        {
            return mRemainCount;
        }

        /// <summary>
        /// True only when the player already has OverKill and the marks would reach 4 or more.
        /// Example: 2 before plus 1 is 3, so false. Plus 2 makes 4, so true.
        /// </summary>
        public bool CheckOverKillEffect(int index, int markCount, int beforeMark)
        {
            if (GetCRGBPlayer(index).OverKill)
            {
                if (beforeMark + markCount >= 4)
                {
                    return true;
                }
            }
            return false;
        }

        public int SetRemainScore(int index, string key)
        {
            int targetArea = CRSJ.AreaCheck(key, false);
            // No score is added for a miss area, a closed area or an overkill hit, but the running
            // total is still returned.
            if (targetArea > 6 || IsClosed || IsOverKill)
            {
                return GetCRGBPlayer(index).GetPlayerScore();
            }
            // Score goes into GM.GJ.CurrentRound and depends on beforeCount from SetRemainCount.
            GetCRGBPlayer(index).AddScoreList(GM.GJ.CurrentRound, CRSJ.IsHitScore(key, beforeCount));
            return GetCRGBPlayer(index).GetPlayerScore();
        }

        public int GetRemainScore()
        {
            return mRemainScore;
        }
        public string SetSoundKeyCheck(string key)
        {
            return CRSJ.SoundKeyCheck(key);
        }

        public string GetSoundKeyCheck()
        {
            return mSoundRemainKey;
        }
        public string SetKeyCheck(string key)
        {
            return CRSJ.KeyCheck(key);
        }

        public string GetKeyCheck()
        {
            return mRemainKey;
        }

        public void SetTargetMark(int index, int round, bool reverse)
        {
            GetCRGBPlayer(index).SetTargetMark(round, reverse);
            if (GM.GJ.IsVSMod)
            {
                if (GetCRGBPlayer(index).TeamList.Count >= 2)
                {
                    GetCRGBTeamPlayer(index - 1).SetTargetMark(GetCRGBTeamPlayer(index - 1).Round, reverse);
                }
                else
                {
                    GetCRGBTeamPlayer(index - 1).SetTargetMark(round, reverse);
                }
            }
        }

        void AllShowMark()
        {
            for (int i = 1; i <= GM.GJ.PlayerCount; i++)
            {
                GetCRGBTeamPlayer(i - 1).ShowMark(i, 1);
                Log.i("MarkCount:" + GetCRGBTeamPlayer(i - 1).MarkCount);
            }

        }

        public void ResetRound(int index)
        {
            // The mapped record resets its own Round. In VS mode the per-player record resets its
            // Round as well.
            GetCRGBPlayer(index).ResetRound(GetCRGBPlayer(index).Round, true);
            if (GM.GJ.IsVSMod)
            {
                if (GetCRGBPlayer(index).TeamList.Count >= 2)
                {
                    GetCRGBTeamPlayer(index - 1).ResetRound(GetCRGBTeamPlayer(index - 1).Round, true);
                }
                else
                {
                    GetCRGBTeamPlayer(index - 1).ResetRound(GetCRGBTeamPlayer(index - 1).Round, true);
                }
            }
        }

        void ReverseCloseLine()
        {
            // Only closes made this turn (value 1) are undone. Every area left at 0 has its close
            // line hidden.
            for (int nCloseIndex = 0; nCloseIndex < 7; nCloseIndex++)
            {
                if (ClosedMark[nCloseIndex] == 1)
                {
                    ClosedMark[nCloseIndex] = 0;
                }
                if (ClosedMark[nCloseIndex] == 0)
                {
                    HideCloseLine(nCloseIndex);
                }
            }
        }

        void ResetRoundCount()
        {
            // Only during a reverse, and never below round 1: each Round is lowered by one only
            // when it is 2 or more.
            if (GM.GJ.ClickReverse)
            {
                if (GM.GJ.IsVSMod)
                {
                    if (2 <= GetCRGBTeamPlayer(mPlayerIndex - 1).Round)
                    {
                        GetCRGBTeamPlayer(mPlayerIndex - 1).Round -= 1;
                    }
                }
                if (2 <= GetCRGBPlayer(mPlayerIndex).Round)
                {
                    GetCRGBPlayer(mPlayerIndex).Round -= 1;
                }
            }
        }

        void ResetHandicap()
        {
            if (GM.GJ.IsVSMod)
            {
                // In VS mode only a handicapped team reapplies handicap, and only while the game
                // round is 1.
                if (mRoundIndex == 1 && GetCRGBPlayer(mPlayerIndex)._HandicapTeam)
                {
                    SetUpHandicap(mPlayerIndex, GetCRGBPlayer(mPlayerIndex).Handicapkeys, true);
                }
            }
            else
            {
                if (GetCRGBPlayer(mPlayerIndex).Round == 1)
                {
                    SetUpHandicap(mPlayerIndex, GetCRGBPlayer(mPlayerIndex).Handicapkeys, false);
                }
            }
        }

        public void ShowCloseLine(int target)
        {
            MonoSingleton<CloseLine>.instance.ShowCloseLine(target);
        }

        public int GetCloseArea()
        {
            return CRSJ.GetCloseTargetArea();
        }

        public void HideCloseLine(int target)
        {
            MonoSingleton<CloseLine>.instance.HideCloseLine(target);
        }

        public void OverKillCheck()
        {
            // Runs only in VS mode or two-player games. Indexes 1 and 2 map to the two teams in VS
            // mode.
            if (!GM.GJ.IsVSMod && GM.GJ.PlayerCount != 2)
            {
                return;
            }
            int player01Score = PlayerScore(1);
            int player02score = PlayerScore(2);
            // A lead of 200 or more gives the leader OverKill. Example: 450 to 250 gives player 1
            // OverKill, while 449 to 250 clears it for both.
            if (player01Score - player02score >= 200)
            {
                GetCRGBPlayer(1).OverKill = true;
                GetCRGBPlayer(2).OverKill = false;
            }
            else if (player02score - player01Score >= 200)
            {
                GetCRGBPlayer(1).OverKill = false;
                GetCRGBPlayer(2).OverKill = true;
            }
            else
            {
                GetCRGBPlayer(1).OverKill = false;
                GetCRGBPlayer(2).OverKill = false;
            }


        }

        public int PlayerScore(int index)
        {
            return GetCRGBPlayer(index).GetPlayerScore();
        }

        public void GameEndCheck()
        {
            // Ends the game when the judge says so. Otherwise IsEndFlag is cleared.
            if (CRSJ.GameEndJudge())
            {
                GM.GJ.OverGame();
            }
            else
            {
                IsEndFlag = false;
            }
        }





        public void MarkRecode(int index, int round)
        {
            // The same marked-area count is written to both the mapped record and the per-player
            // record.
            StandardCRGBPlayer crTeam = GetCRGBTeamPlayer(index - 1);
            int markCount = MarkCheck(index, round);
            GetCRGBPlayer(index).MarkCount = markCount;
            crTeam.MarkCount = markCount;
        }

        public int MarkCheck(int index, int round)
        {
            int mark = 0;
            for (int i = 0; i < 7; i++)
            {
                // Counts areas with 3 or more marks. Example: marks 3,5,1,0,3,0,2 give 3.
                if (GetCRGBPlayer(index).GetTargetMark(i) >= 3)
                {
                    mark++;
                }
            }
            return mark;
        }

        void RealTimeStats(int playernumber)
        {

            int realmark = 0;
            int roundcount = GM.GJ.GetPlayer(playernumber + 1).GetThrowCount();
            for (int i = 0; i < 7; i++)
            {
                // Handicap marks are subtracted area by area, and the total is floored at 0.
                realmark = realmark + (GetCRGBTeamPlayer(playernumber).GetTargetMark(i) - GetCRGBTeamPlayer(playernumber).HandicapCountArray[i]);
            }
            if (realmark <= 0)
            {
                realmark = 0;
            }
            // Float division: with zero throws and zero marks this gives NaN rather than throwing.
            float realtimestats = (realmark * 1.0F) / (roundcount * 1.0F);

            // Per-throw marks times 3, rounded to two decimals. Example: 10 marks in 9 throws
            // gives 1.111 × 3 = 3.33.
            float nonhandicapstats = realtimestats * 1.0F * 3;

            nonhandicapstats = Mathf.Round(nonhandicapstats * 100.0F) / 100.0F;

            GM.GJ.GameCtl.GUI.GetComponent<UI.StandardCR.StandardCRGUIManager>().Show_RealTimeStats(playernumber, GetCRGBTeamPlayer(playernumber).MPR80Persent, nonhandicapstats, IsMPR);
            mRealtimestats[playernumber] = nonhandicapstats;

        }


        public void MPR80Persent()
        {
            // Runs once per trigger: only when IsMPR is 0 and SetMPR is set.
            if (!(IsMPR == 0 && SetMPR))
            {
                return;
            }
            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                int mark = 0;
                for (int j = 0; j < 7; j++)
                {
                    mark = mark + (GetCRGBTeamPlayer(i).GetTargetMark(j) - GetCRGBTeamPlayer(i).HandicapCountArray[j]);
                }
                float nround = GetCRGBTeamPlayer(i).Round;
                GetCRGBTeamPlayer(i).CreateAnalysisMarkCount(1);
                GetCRGBTeamPlayer(i).MPR80PersentRound = GetCRGBTeamPlayer(i).Round;
                GBPlayer player = GM.GJ.GetPlayer(i + 1);
                // nround is a float, so this is float division. Example: 18 marks by round 6 gives
                // 3.0.
                float persent = mark / nround;
                GetCRGBTeamPlayer(i).MPR80Persent = persent;
                player.PPR80 = persent;

            }
            // Setting IsMPR to 1 stops the stat from being taken again until a reverse resets it.
            IsMPR = 1;
            RealTimeStats(GM.GJ.CurrentPlayerIndex - 1);
            if (GM.GJ.IsVSMod)
            {
                TeamMPR80Persent();
            }
        }

        public void TeamMPR80Persent()
        {
            float value01 = 0;
            float value02 = 0;
            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                // Player stats are summed per team, and each sum is divided by 2.0 onto the team
                // record whose tag matches.
                if (GetCRGBPlayer(i + 1).CompareTeam(GBPlayer.TeamTagEnum.A))
                {
                    value01 = value01 + GetCRGBTeamPlayer(i).MPR80Persent;
                }
                else
                {
                    value02 = value02 + GetCRGBTeamPlayer(i).MPR80Persent;
                }
            }

            if (GetCRGBPlayer(1).CompareTeam(GBPlayer.TeamTagEnum.A))
            {
                GetCRGBPlayer(1).MPR80Persent = value01 / 2.0F;
                GetCRGBPlayer(2).MPR80Persent = value02 / 2.0F;
            }
            else
            {
                GetCRGBPlayer(2).MPR80Persent = value01 / 2.0F;
                GetCRGBPlayer(1).MPR80Persent = value02 / 2.0F;
            }
        }

        public void MPR100Persent()
        {
            for (int i = 0; i < GM.GJ.PlayerCount; i++)
            {
                GBPlayer player = GM.GJ.GetPlayer(i + 1);
                // The final stat is the last live value stored by RealTimeStats, not a new
                // calculation.
                float mpr100 = mRealtimestats[i];
                GetCRGBTeamPlayer(i).MPR100Persent = mpr100;
                player.PPD100 = mpr100;

                int round = GetCRGBTeamPlayer(i).MPR80PersentRound;
                // When the 80% round is behind the current Round, the analysis uses the round
                // after it.
                if (GetCRGBTeamPlayer(i).MPR80PersentRound < GetCRGBPlayer(i).Round)
                {
                    round = GetCRGBTeamPlayer(i).MPR80PersentRound + 1;
                }

                GM.GJ.GetPlayer(i + 1).CreateAnalysisBullCount(round, GM.GJ.GetPlayer(i + 1), i);

                GM.GJ.GetPlayer(i + 1).TripleCount = GetCRGBTeamPlayer(i).TripleCount;
                GM.GJ.GetPlayer(i + 1).KeepCount = GetCRGBTeamPlayer(i).KeepCount;
                // These counts are copied onto the GBPlayer, where CreateAnalysisData reads them.
                GM.GJ.GetPlayer(i + 1).MarkCount = GetCRGBTeamPlayer(i).RoundMarkCount;
                GM.GJ.GetPlayer(i + 1).TotalCountThrow = GetCRGBTeamPlayer(i).TotalCountThrow;
                GM.GJ.GetPlayer(i + 1).PPR80Round = GetCRGBTeamPlayer(i).MPR80PersentRound;
            }
        }

        /// <summary>
        /// Unlike TeamMPR80Persent, the team values are stored as plain sums, not halved.
        /// </summary>
        public void TeamMPR100Persent()
        {
            float value01 = 0;
            float value02 = 0;

            for (int i = 0; i < 2; i++)
            {
                if (GetCRGBPlayer(i).CompareTeam(GBPlayer.TeamTagEnum.A))
                {
                    value01 = value01 + GetCRGBPlayer(i).MPR100Persent;
                }
                else
                {
                    value02 = value02 + GetCRGBPlayer(i).MPR100Persent;
                }
            }
            GetCRGBPlayer(1).MPR100Persent = value01;
            GetCRGBPlayer(2).MPR100Persent = value02;
        }

        void CalculateTeamRank()
        {
            int player01Score = PlayerScore(1);
            int player02score = PlayerScore(2);
            if (_TieScore)
            {
                // On a tie, an even _Winner gives team B rank 1 and an odd one gives team A rank
                // 1.
                if (_Winner % 2 == 0)
                {
                    mTeamRank[0] = 2;
                    mTeamRank[1] = 1;
                }
                else
                {
                    mTeamRank[0] = 1;
                    mTeamRank[1] = 2;
                }
            }
            else
            {
                // With equal scores and no _TieScore, team B (index 1) gets rank 1.
                if (player02score < player01Score)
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
        }
        public void SetRank()
        {
            if (GM.GJ.IsVSMod)
            {
                CalculateTeamRank();
                return;
            }

            for (int i = 1; i <= GM.GJ.PlayerCount; i++)
            {
                // Everyone starts at rank 1, and a single player gets rank 0 instead.
                GM.GJ.GetPlayer(i).GBResult.Rank = 1;
            }
            if (GM.GJ.PlayerCount == 1)
            {
                GM.GJ.GetPlayer(1).GBResult.Rank = 0;
                return;
            }
            for (int forA = 1; forA <= GM.GJ.PlayerCount; forA++)
            {
                for (int forB = 1; forB <= GM.GJ.PlayerCount; forB++)
                {
                    // In tie mode every player is set to rank 2, then _Winner to rank 1. Repeating
                    // this over the loops gives the same result.
                    if (_TieScore)
                    {
                        GM.GJ.GetPlayer(forA).GBResult.Rank = 2;
                        GM.GJ.GetPlayer(_Winner).GBResult.Rank = 1;
                    }
                    else if (PlayerScore(forA) > PlayerScore(forB))
                    {
                        // A player's GameRank rises once for each player with a strictly higher
                        // score, and Rank takes that value. Players with equal scores therefore
                        // share a rank, and the top scorer keeps 1.
                        mStandardCRGBPlayer[forB - 1].GameRank += 1;
                        GM.GJ.GetPlayer(forB).GBResult.Rank = mStandardCRGBPlayer[forB - 1].GameRank;
                    }
                }
            }
        }
    }
}
