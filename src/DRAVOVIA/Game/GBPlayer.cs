using System.Collections.Generic;
using TeldaDor;

namespace DRAVOVIA.Game
{
    /// <summary>
    /// One player in a running game: the keys thrown per round and throw (rounds and throws are
    /// 1-based), the team, the awards, the statistics sent with the result and the result entity
    /// itself. A key that was never thrown is null; a throw skipped by a player change is "".
    /// </summary>
    public class GBPlayer
    {
        public enum TeamTagEnum
        {
            A,
            B,
            None
        }

        private List<string[]> mAllKeys = new List<string[]>();
        private Dictionary<int, int> mAwards = new Dictionary<int, int>();
        private PlayerEntity mPlayerEntity;
        private GBEntities.GBResultEntity mGBResult = new GBEntities.GBResultEntity();
        private TeamTagEnum mTeamTag = TeamTagEnum.None;
        private bool mGamePlayCache = true;
        private int mRankCache;

        #region Stats
        public float PPR80;
        public int PPR80Round;
        public float PPD100;
        public int TotalCountThrow;
        /// <summary>
        /// Bull hits, single and inner together (the inner rate is InnerBullCount / SingleBullCount).
        /// </summary>
        public int SingleBullCount;
        public int InnerBullCount;
        public int LowtonCount;
        public int HatTrickCount;
        public int HatTryCount;
        public int HattrySucessCount;
        public int TripleCount;
        public int KeepCount;
        public int[] MarkCount = new int[9];
        public int MaxAwardCombo;
        public int TotalScore;
        #endregion

        /// <summary>
        /// Still in play (continue mode takes finished players out).
        /// </summary>
        public bool GamePlay = true;

        #region Medley
        public int WinCount;
        public List<string> ResultList = new List<string>();
        public List<string> PPRList = new List<string>();
        #endregion

        public GBPlayer(PlayerEntity entity)
        {
            mPlayerEntity = entity;
            Reset();
        }

        public PlayerEntity PlayerEntiy
        {
            get { return mPlayerEntity; }
        }

        public GBEntities.GBResultEntity GBResult
        {
            get { return mGBResult; }
        }

        /// <summary>
        /// The rank of the last game, kept in the result entity.
        /// </summary>
        public int Rank
        {
            get { return mGBResult.Rank; }
            set { mGBResult.Rank = value; }
        }

        public List<string[]> AllKeys
        {
            get { return mAllKeys; }
        }

        /// <summary>
        /// Award counts keyed by (int)BaseAwardControllor.AwardType.
        /// </summary>
        public Dictionary<int, int> Awards
        {
            get { return mAwards; }
        }

        public TeamTagEnum TeamTag
        {
            get { return mTeamTag; }
        }

        /// <summary>
        /// Clears everything of the last game and sizes the key store to the judge's rounds and
        /// throws. Team, entity and the medley tallies stay.
        /// </summary>
        public void Reset()
        {
            mAllKeys.Clear();
            for (int i = 0; i < GM.GJ.MaxRound; i++)
            {
                mAllKeys.Add(new string[GM.GJ.MaxThrow]);
            }
            mAwards.Clear();
            mGBResult = new GBEntities.GBResultEntity();
            PPR80 = PPD100 = 0f;
            PPR80Round = TotalCountThrow = SingleBullCount = InnerBullCount = 0;
            LowtonCount = HatTrickCount = HatTryCount = HattrySucessCount = 0;
            TripleCount = KeepCount = MaxAwardCombo = TotalScore = 0;
            MarkCount = new int[9];
            GamePlay = mGamePlayCache = true;
            mRankCache = 0;
        }

        /// <summary>
        /// Replaces the result entity with the one the game controller made.
        /// </summary>
        public void PrepareRusult(GBEntities.GBResultEntity entity)
        {
            mGBResult = entity;
        }

        #region Keys
        public void SetThrow(int round, int gThrow, string key)
        {
            while (mAllKeys.Count < round)
            {
                mAllKeys.Add(new string[GM.GJ.MaxThrow]);
            }
            mAllKeys[round - 1][gThrow - 1] = key;
        }

        public string GetKey(int round, int gThrow)
        {
            if (round < 1 || round > mAllKeys.Count || gThrow < 1 || gThrow > mAllKeys[round - 1].Length)
            {
                return null;
            }
            return mAllKeys[round - 1][gThrow - 1];
        }

        /// <summary>
        /// The key at the judge's current round and throw, "" when none was thrown there.
        /// </summary>
        public string GetKey()
        {
            return GetKey(GM.GJ.CurrentRound, GM.GJ.CurrentThrow) ?? string.Empty;
        }

        public List<string> GetKeys(int round)
        {
            List<string> keys = new List<string>();
            for (int i = 1; i <= GM.GJ.MaxThrow; i++)
            {
                keys.Add(GetKey(round, i));
            }
            return keys;
        }

        /// <summary>
        /// Wipes the keys of one round, as if it had not been thrown.
        /// </summary>
        public void RestRound(int round)
        {
            if (round >= 1 && round <= mAllKeys.Count)
            {
                mAllKeys[round - 1] = new string[GM.GJ.MaxThrow];
            }
        }

        /// <summary>
        /// Throw slots used, skipped throws ("") included.
        /// </summary>
        public int GetThrowCount()
        {
            int count = 0;
            foreach (string[] keys in mAllKeys)
            {
                foreach (string key in keys)
                {
                    if (key != null)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        public int GetKeyCount(GameJudge.DartsAreaNames area)
        {
            int count = 0;
            foreach (string[] keys in mAllKeys)
            {
                foreach (string key in keys)
                {
                    if (!string.IsNullOrEmpty(key) && GM.GJ.GetAreaName(key) == area)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// The longest run of consecutive throws landing in any of the areas, counted as the hits
        /// that followed the first one (a run of 4 gives 3; no hit gives 0).
        /// </summary>
        public int GetKeyComboCount(params GameJudge.DartsAreaNames[] areas)
        {
            List<GameJudge.DartsAreaNames> targets = new List<GameJudge.DartsAreaNames>(areas);
            int run = 0;
            int best = 0;
            foreach (string[] keys in mAllKeys)
            {
                foreach (string key in keys)
                {
                    if (key == null)
                    {
                        continue;
                    }
                    if (key != string.Empty && targets.Contains(GM.GJ.GetAreaName(key)))
                    {
                        run++;
                        if (run > best)
                        {
                            best = run;
                        }
                    }
                    else
                    {
                        run = 0;
                    }
                }
            }
            return best > 0 ? best - 1 : 0;
        }

        public int SumOfRound(int round)
        {
            return GM.GJ.SumScoreOfRound(this, round);
        }

        public int SumOfAllRound()
        {
            int sum = 0;
            for (int i = 1; i <= mAllKeys.Count; i++)
            {
                sum += SumOfRound(i);
            }
            return sum;
        }
        #endregion

        #region Team
        public void SetTeam(TeamTagEnum tag)
        {
            mTeamTag = tag;
        }

        public bool CompareTeam(TeamTagEnum tag)
        {
            return mTeamTag == tag;
        }
        #endregion

        #region Continue mode
        /// <summary>
        /// Keeps the in-play state and rank at the start of a turn, for an undo.
        /// </summary>
        public void SetChaceGamePlay()
        {
            mGamePlayCache = GamePlay;
            mRankCache = mGBResult.Rank;
        }

        public void ResetChaceGamePlay()
        {
            GamePlay = mGamePlayCache;
            mGBResult.Rank = mRankCache;
        }
        #endregion

        #region Analysis
        /// <summary>
        /// Counts over the rounds thrown so far: LowtonCount (rounds of 101 or more), HatTrickCount
        /// (three bulls), HatTryCount (first two darts bulls) and HattrySucessCount (those finished
        /// with a third bull).
        /// </summary>
        public void CreateAnalysisAwardCount()
        {
            LowtonCount = HatTrickCount = HatTryCount = HattrySucessCount = 0;
            for (int r = 1; r <= mAllKeys.Count; r++)
            {
                List<string> keys = GetKeys(r);
                if (keys[0] == null)
                {
                    continue;
                }
                if (SumOfRound(r) >= 101)
                {
                    LowtonCount++;
                }
                int bulls = 0;
                foreach (string key in keys)
                {
                    if (IsBull(key))
                    {
                        bulls++;
                    }
                }
                if (bulls >= 3)
                {
                    HatTrickCount++;
                }
                if (keys.Count >= 3 && IsBull(keys[0]) && IsBull(keys[1]))
                {
                    HatTryCount++;
                    if (IsBull(keys[2]))
                    {
                        HattrySucessCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Counts the player's throws and bull hits from startRound to the last round thrown into
        /// TotalCountThrow, SingleBullCount (all bulls) and InnerBullCount (double bulls).
        /// </summary>
        public void CreateAnalysisBullCount(int startRound, GBPlayer player, int index)
        {
            player.TotalCountThrow = player.SingleBullCount = player.InnerBullCount = 0;
            for (int r = startRound < 1 ? 1 : startRound; r <= player.mAllKeys.Count; r++)
            {
                foreach (string key in player.mAllKeys[r - 1])
                {
                    if (key == null)
                    {
                        continue;
                    }
                    player.TotalCountThrow++;
                    if (IsBull(key))
                    {
                        player.SingleBullCount++;
                        if (GM.GJ.GetAreaName(key) == GameJudge.DartsAreaNames.Double_Bull)
                        {
                            player.InnerBullCount++;
                        }
                    }
                }
            }
        }

        private static bool IsBull(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }
            GameJudge.DartsAreaNames area = GM.GJ.GetAreaName(key);
            return area == GameJudge.DartsAreaNames.Single_Bull || area == GameJudge.DartsAreaNames.Double_Bull;
        }
        #endregion
    }
}
