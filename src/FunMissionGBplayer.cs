/*
 * Holds per-player state for the fun mission mode: round, lives, clear and miss counts, team rank,
 * the last few mission types and the slot mission's score. CachePlayerLife takes a snapshot of
 * lives and counts. ResetPlayerLife restores that snapshot together with the cached slot score, so
 * a round can be rolled back to the last snapshot.
 */
using System.Collections.Generic;
using DRAVOVIA.Game;
using static TeldaDor.GM;
using UnityEngine;

public class FunMissionGBplayer {
    private List<FunMissionGBplayer> mTeamList = new List<FunMissionGBplayer>();
    public List<int> BeforeGameTypeList = new List<int>();

    public FunMissionGBplayer() {
        Round = 1;
        // Every player starts with 4 lives, and the constructor ends by caching this starting
        // state.
        Life = 4;
        SlotScore = 0;
        BeforeGameTypeList = new List<int>();
        Clear = 0;
        Miss = 0;
        TeamRank = 0;
        CachePlayerLife();
    }

    public int Round { get; set; }
    public int Life { get; set; }
    public int Clear { get; set; }
    public int Miss { get; set; }
    private GBPlayer.TeamTagEnum TeamTag {
        get { return mTeamList[0].TeamTag; }
    }

    public bool CompareTeam(GBPlayer.TeamTagEnum Tag) {
        if (Tag == TeamTag) {
            return true;
        }
        return false;
    }

    public List<FunMissionGBplayer> TeamList {
        get { return mTeamList; }
        set { mTeamList = value; }
    }

    private int mCacheLife;
    private int mCacheClearCount;
    private int mCacheMissCount;

    public void CachePlayerLife() {
        mCacheLife = Life;
        mCacheClearCount = Clear;
        mCacheMissCount = Miss;

    }

    public void ResetPlayerLife() {
        Life = mCacheLife;
        Clear = mCacheClearCount;
        Miss = mCacheMissCount;
        SlotScoreReset();
    }

    /// <summary>
    /// Keeps only the three most recent types: adding 1, 2, 3 and 4 leaves 2, 3 and 4.
    /// </summary>
    public void SetBeforeGameTypeList(int gametype) {
        Log.e("Setbeforetype:" + gametype);
        BeforeGameTypeList.Add(gametype);
        if (BeforeGameTypeList.Count > 3) {
            BeforeGameTypeList.RemoveAt(0);
        }
    }
    /// <summary>
    /// Returns the most recently added type. On an empty list the index is -1, and List throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public int GetBeforeGameType() {
        return BeforeGameTypeList[BeforeGameTypeList.Count - 1];
    }

    public int TeamRank;

    #region Slot Game
    public bool SlotGame;
    public int SlotScore;
    public int SlotScoreChace;

    /// <summary>
    /// With reverse true the current SlotScore is kept. Otherwise Unity's integer Random.Range
    /// excludes its maximum, so the score is 676 to 739. The logged norm is 777 minus the score, so
    /// a score of 700 needs 77.
    /// </summary>
    public void SlotGameInit(bool reverse) {
        if (!reverse) {
            SlotScoreChace = SlotScore = Random.Range(676, 740);
        }

        Log.i("randomScore" + SlotScore);
        Log.i("Hit norm score" + (777 - SlotScore));
        SlotGame = true;
    }

    public void ChaceSlotScore() {
        SlotScoreChace = SlotScore;
    }

    public void SlotScoreReset() {
        // Restores the value saved by SlotGameInit or ChaceSlotScore.
        SlotScore = SlotScoreChace;
        CheckSlotGame();
    }

    public void CheckSlotGame() {
    }

    public void SlotGameEnd() {
        SlotScore = 0;
        SlotGame = false;
    }
    #endregion
}
