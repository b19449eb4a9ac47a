/*
 * Holds static data for the play-data screens: a user number and id, two colors, rank stage rows
 * and a map from ranking item tag to RankCond. init overwrites the user values from
 * TeldaDor.GM.DBM and rebuilds both collections.
 */
using TeldaDor;
using System.Collections.Generic;
using DRAVOVIA.Data.UI;
using UnityEngine;

public class PlayDataConstants
{
    public static int userNo = 10000021;
    public static string dranetecId = "dranetec111";

    public static Color32 RED = new Color32(255, 2, 74, 255);
    public static Color32 GREEN = new Color32(90, 231, 14, 255);

    public static List<RankStageData> STATS_RANK = new List<RankStageData>();
    public static Dictionary<RankingItemTag, RankCond> RANK_CONDITION = new Dictionary<RankingItemTag, RankCond>();

    public static void init()
    {
        userNo = TeldaDor.GM.DBM.UserNo;
        dranetecId = TeldaDor.GM.DBM.DranetecId;
        STATS_RANK.Clear();
        STATS_RANK.Add(new RankStageData(1, 0, 0.198f, 0, 6));
        STATS_RANK.Add(new RankStageData(2, 0.198f, 0.398f, 6, 10));
        STATS_RANK.Add(new RankStageData(3, 0.398f, 0.600f, 10, 14));
        STATS_RANK.Add(new RankStageData(4, 0.600f, 0.800f, 14, 18));
        STATS_RANK.Add(new RankStageData(5, 0.800f, 1.000f, 18, 19));
        // Stage 5 appears twice, differing only in the last two arguments; each row's fourth
        // argument equals the fifth of the row before.
        STATS_RANK.Add(new RankStageData(5, 0.800f, 1.000f, 19, 100));

        // Dictionary.Add throws on an existing key, so without this Clear a second init call would
        // fail.
        RANK_CONDITION.Clear();
        // The first seven tags carry a nonzero scoreType with awardType 0, the last nine a nonzero
        // awardType with scoreType 0.
        RANK_CONDITION.Add(RankingItemTag.A01_GAME, new RankCond(101, 0));
        RANK_CONDITION.Add(RankingItemTag.CRICKET, new RankCond(102, 0));
        RANK_CONDITION.Add(RankingItemTag.COUNT_UP, new RankCond(201, 0));
        RANK_CONDITION.Add(RankingItemTag.CRICKET_COUNT_UP, new RankCond(202, 0));
        RANK_CONDITION.Add(RankingItemTag.HALF_IT, new RankCond(203, 0));
        RANK_CONDITION.Add(RankingItemTag.SHOOT_FORCE, new RankCond(209, 0));
        RANK_CONDITION.Add(RankingItemTag.HYPER_BULL, new RankCond(212, 0));
        RANK_CONDITION.Add(RankingItemTag.A3_IN_THE_BLACK, new RankCond(0, 1));
        RANK_CONDITION.Add(RankingItemTag.TON80, new RankCond(0, 2));
        RANK_CONDITION.Add(RankingItemTag.A3_IN_A_BED, new RankCond(0, 3));
        RANK_CONDITION.Add(RankingItemTag.WHITE_HORSE, new RankCond(0, 4));
        RANK_CONDITION.Add(RankingItemTag.HAT_TRICK, new RankCond(0, 5));
        RANK_CONDITION.Add(RankingItemTag.HIGH_TON, new RankCond(0, 6));
        RANK_CONDITION.Add(RankingItemTag.LOW_TON, new RankCond(0, 7));
        RANK_CONDITION.Add(RankingItemTag.D_BULL, new RankCond(0, 8));
        RANK_CONDITION.Add(RankingItemTag.S_BULL, new RankCond(0, 9));
    }

}
/// <summary>
/// Pairs a score type and an award type for one ranking item; the constructor stores both
/// unchecked.
/// </summary>
public class RankCond
{
    public int scoreType;
    public int awardType;
    public RankCond(int sc, int aw)
    {
        this.scoreType = sc;
        this.awardType = aw;
    }
}
