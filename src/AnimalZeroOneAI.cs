/*
 * Chooses the darts thrown by a computer opponent in a zero-one game and tracks a mood state from
 * 0 to 4 based on score ranges. InitAnimalData must run first: it copies the id from the game
 * controller, then loads stat bounds, ten player and ten self score bounds, and one of four
 * shuffled throw-pattern tables from _AnimalData. Each round, AnimalThrowkey draws three keys from
 * that table. AnimalArrangeThrowAreaKey, followed by AnimalArrangeThrow, picks an area from
 * animalScore and the throw number, then rolls hit or miss against a per-area rate. Each chosen
 * area string becomes a board key through _AnimalData.GetTargetKey.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimalZeroOneAI : MonoBehaviour
{
    public AnimalZeroOneData _AnimalData;
    public DRAVOVIA.Game.AnimalZeroOne.AnimalZeroOne_GameController _GameController;
    /// <summary>
    /// Holds a value from 0 to 4, written by the two state setters. It keeps its last value when a
    /// score falls in none of the configured ranges.
    /// </summary>
    private int mAnimalState;
    public int _AnimalID;
    float mAnimalMinStats;
    float mAnimalMaxStats;
    float mAnimalStats;

    /// <summary>
    /// Holds the area after the "_out" and bull rewrites; AnimalArrangeThrow uses it as the result
    /// when the dart hits.
    /// </summary>
    string mAnimalArrangeShotArea;
    /// <summary>
    /// Holds the raw area from GetArrangeShotArea, left unrewritten so the miss rate and miss
    /// candidates are looked up from it.
    /// </summary>
    string mAnimalArrangeSearchArea;
    /// <summary>
    /// The outer list is indexed by round in CreateThrowKeys, so each row used needs at least three
    /// keys.
    /// </summary>
    List<List<string>> mAnimalThrowPatternData = new List<List<string>>();

    /// <summary>
    /// Holds five inclusive [low, high] score pairs at indexes 0-1, 2-3, 4-5, 6-7 and 8-9.
    /// </summary>
    int[] mPlayerPattern = new int[10];
    int[] mSelfPattern = new int[10];
    /// <summary>
    /// Holds the three dart keys of the current round; they are refilled when throw 0 is requested.
    /// </summary>
    string[] mDartsKey = new string[3];

    public int AnimalState
    {
        get { return mAnimalState; }
        set { mAnimalState = value; }
    }

    public float AnimalStats
    {
        get { return mAnimalStats; }
        set { mAnimalStats = value; }
    }

    // Use this for initialization
    void Start()
    {
    }

    public void InitAnimalData()
    {
        // The id is set before CreateAnimalThrowData runs because that method builds its lookup
        // key from _AnimalID.
        _AnimalID = _GameController._AnimalID;
        _AnimalData.InitDictonary();
        mAnimalState = 0;
        mAnimalMinStats = 0;
        // The integer Range excludes its upper bound, so the pattern number is 1 to 4.
        int AnimalThrowPattern = UnityEngine.Random.Range(1, 5);
        mAnimalThrowPatternData = CreateAnimalThrowData(AnimalThrowPattern);

        // For id 2 this gives "animal_Stats_Min_2" and "animal_Stats_Max_2".
        string AnimalStats = "animal_Stats_Min_" + _AnimalID;
        string AnimalStatsMAX = "animal_Stats_Max_" + _AnimalID;
        mAnimalMinStats = _AnimalData.GetAnimalStats(AnimalStats);
        mAnimalMaxStats = _AnimalData.GetAnimalStats(AnimalStatsMAX);
        mAnimalStats = UnityEngine.Random.Range(mAnimalMinStats, mAnimalMaxStats);

        for (int i = 0; i < 10; i++)
        {
            // The same key reads both tables; for example, i 3 and id 2 give "animal_Player3_2".
            string _AnimalKey = "animal_Player" + i + "_" + _AnimalID;
            mPlayerPattern[i] = _AnimalData.GetAnimalPlayerPatternData(_AnimalKey);
            mSelfPattern[i] = _AnimalData.GetAnimalSelfData(_AnimalKey);
        }

        // Rounds the drawn value to two decimals: 45.678 becomes 4567.8, then 4568, then 45.68.
        mAnimalStats = Mathf.Round(mAnimalStats * 100) / 100;
    }

    //**********Animal's state**********
    public void SetAnimalState(int playerScore)
    {
        // The 2-3 pair is tested before the 0-1 pair, so a score inside both ranges yields state
        // 1. A score in no range leaves the state unchanged.
        if (playerScore >= mPlayerPattern[2] && playerScore <= mPlayerPattern[3])
        {
            mAnimalState = 1;
        }
        else if (playerScore >= mPlayerPattern[0] && playerScore <= mPlayerPattern[1])
        {
            mAnimalState = 0;
        }
        else if (playerScore >= mPlayerPattern[4] && playerScore <= mPlayerPattern[5])
        {
            mAnimalState = 2;
        }

        else if (playerScore >= mPlayerPattern[6] && playerScore <= mPlayerPattern[7])
        {
            mAnimalState = 3;
        }

        else if (playerScore >= mPlayerPattern[8] && playerScore <= mPlayerPattern[9])
        {
            mAnimalState = 4;
        }

    }

    public void SetAnimalThrowSelfState(int playerScore)
    {
        // Unlike SetAnimalState, the pairs here are tested in index order, so the first matching
        // range wins.
        if (playerScore >= mSelfPattern[0] && playerScore <= mSelfPattern[1])
        {
            mAnimalState = 0;
        }
        else if (playerScore >= mSelfPattern[2] && playerScore <= mSelfPattern[3])
        {
            mAnimalState = 1;
        }
        else if (playerScore >= mSelfPattern[4] && playerScore <= mSelfPattern[5])
        {
            mAnimalState = 2;
        }
        else if (playerScore >= mSelfPattern[6] && playerScore <= mSelfPattern[7])
        {
            mAnimalState = 3;
        }
        else if (playerScore >= mSelfPattern[8] && playerScore <= mSelfPattern[9])
        {
            mAnimalState = 4;
        }
    }

    public List<List<string>> CreateAnimalThrowData(int AnimalThrowPattern)
    {
        // For id 2 and pattern 3 the key is "2_3"; the fetched table is then reordered by
        // ShuffleList.
        string AnimalDatakey = _AnimalID + "_" + AnimalThrowPattern;
        List<List<string>> AnimalThrowData = _AnimalData.GetAnimalThrowPatternData(AnimalDatakey);
        AnimalThrowData = ShuffleList(AnimalThrowData);
        return AnimalThrowData;
    }

    public List<List<string>> ShuffleList(List<List<string>> list)
    {
        List<List<string>> Shufflelist = new List<List<string>>();
        // Shufflelist refers to the caller's list, so the swaps reorder the passed list in place;
        // the new list created above is dropped.
        Shufflelist = list;
        System.Random rng = new System.Random();
        // Only the first Count/3 rows take part. With 9 rows, n is 3 and only indexes 0 to 2 are
        // swapped; with fewer than 6 rows, n is below 2 and nothing moves.
        int n = list.Count / 3;
        while (1 < n)
        {
            n--;
            // Next(n + 1) returns 0 to n inclusive, so a row may stay where it is.
            int k = rng.Next(n + 1);
            List<string> value = Shufflelist[k];
            Shufflelist[k] = Shufflelist[n];
            Shufflelist[n] = value;
        }
        return Shufflelist;
    }

    public List<string> Shuffle(List<string> list)
    {
        List<string> ShuffleStrlist = new List<string>();
        ShuffleStrlist = list;
        System.Random rng = new System.Random();
        // Runs a Fisher-Yates pass over the whole list and reorders the caller's list in place.
        int n = list.Count;
        while (1 < n)
        {
            n--;
            int k = rng.Next(n + 1);
            string value = ShuffleStrlist[k];
            ShuffleStrlist[k] = ShuffleStrlist[n];
            ShuffleStrlist[n] = value;
        }
        return ShuffleStrlist;
    }

    public string AnimalArrangeThrowAreaKey(int animalScore, int gThrow)
    {
        string AnimalPredictionArea = _AnimalData.GetArrangeShotArea(animalScore.ToString(), gThrow);
        // Stored before any rewrite so MissHitRate and GetMissArea see the area exactly as
        // returned.
        mAnimalArrangeSearchArea = AnimalPredictionArea;

        if (AnimalPredictionArea.Contains("S"))
        {
            // For example, "S20" becomes "S20_out" before the target key is looked up.
            AnimalPredictionArea += "_out";
        }

        if (AnimalPredictionArea.Contains("BULL"))
        {
            // Any bull area is replaced by a random single or double bull from HitBull.
            AnimalPredictionArea = HitBull();
        }

        mAnimalArrangeShotArea = AnimalPredictionArea;
        return _AnimalData.GetTargetKey(AnimalPredictionArea);
    }

    public string AnimalArrangeThrow()
    {
        string KeyValue = string.Empty;
        // Reads the two fields set by AnimalArrangeThrowAreaKey, so that method must be called
        // first for the same dart.
        KeyValue = CreateAnimalArrangeThrowKey(mAnimalArrangeSearchArea, mAnimalArrangeShotArea, MissHitRate(mAnimalArrangeSearchArea));
        return KeyValue;
    }

    int MissHitRate(string hitArea)
    {
        string dbKey = "animal_" + _AnimalID.ToString();
        // BULL is tested first so that "S-BULL" and "D-BULL" never reach the S branch. If no
        // branch matches, the key stays "animal_2" for id 2.
        if (hitArea.Contains("BULL"))
        {
            dbKey += "_BULL";
        }
        else if (hitArea.Contains("S"))
        {
            dbKey += "_S";
        }
        else if (hitArea.Contains("D"))
        {
            dbKey += "_BULL";
        }
        else if (hitArea.Contains("T"))
        {
            dbKey += "_T";
        }
        var hitRate = _AnimalData.GetAnimalMissHitData(dbKey);
        return hitRate;
    }

    public string CreateAnimalArrangeThrowKey(string animalPredictionSearchArea, string animalPredictionArea, int missHitrate)
    {
        string KeyValue = string.Empty;
        // The miss area is drawn before the roll, so it is computed even when the dart hits.
        string missArea = GetMissArea(animalPredictionSearchArea);
        // Gives a roll of 1 to 100, and the dart hits when the roll exceeds the rate. For example,
        // a rate of 30 lets rolls 31 to 100 hit, which is 70 of 100.
        int hitRate = UnityEngine.Random.Range(1, 101);

        if (hitRate > missHitrate)
        {
            KeyValue = animalPredictionArea;
            //Hit
            Log.w("animalThow:" + KeyValue);
        }
        else
        {
            //Miss
            KeyValue = missArea;
            Log.w("MISSThrow:" + missArea);
        }
        return _AnimalData.GetTargetKey(KeyValue);
    }

    string GetMissArea(string animalPredictionArea)
    {
        List<string> missAreaList = new List<string>();
        string[] missArea = new string[15];
        int randomMissCount;

        if (animalPredictionArea.Contains("BULL"))
        {
            // Builds the twenty single areas "S1" to "S20"; an index from 0 to 19 can pick any of
            // them.
            for (int i = 1; i <= 20; i++)
            {
                var missAreas = "S" + i.ToString();
                missAreaList.Add(missAreas);
            }
            randomMissCount = UnityEngine.Random.Range(0, 20);
        }
        else
        {
            missArea = _AnimalData.GetMissShotArea(animalPredictionArea);
            for (int i = 0; i < missArea.Length; i++)
            {
                missAreaList.Add(missArea[i]);
            }

            // An index from 4 to 11 needs at least 12 entries; for ids up to 3 the index is 1 to
            // 14, which needs 15.
            randomMissCount = UnityEngine.Random.Range(4, 12);
            if (_AnimalID <= 3)
            {
                randomMissCount = UnityEngine.Random.Range(1, 15);
            }
        }

        var KeyValue = missAreaList[randomMissCount];
        return KeyValue;
    }


    public string[] SetThrowKeys(int roundCount)
    {
        string[] dartkeys = new string[3];
        Log.w("AnimalRoundCount:" + roundCount);
        dartkeys = CreateThrowKeys(roundCount);
        return dartkeys;
    }

    public string AnimalThrowkey(int roundCount, int currentThrow)
    {
        // Keys are regenerated only at throw 0, and throws 1 and 2 reuse them, so each round must
        // start with currentThrow 0. Valid values are 0 to 2.
        if (currentThrow == 0)
        {
            mDartsKey = SetThrowKeys(roundCount);
        }
        if (mDartsKey[currentThrow].Contains("BULL"))
        {
            // Overwrites the stored entry with the random bull from HitBull before the key lookup.
            mDartsKey[currentThrow] = HitBull();
        }
        return _AnimalData.GetTargetKey(mDartsKey[currentThrow]);
    }

    string[] CreateThrowKeys(int roundCount)
    {
        List<string> emptyList = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            // roundCount indexes the shuffled outer table; only the first three entries of that
            // row are taken.
            emptyList.Add(mAnimalThrowPatternData[roundCount][i]);
        }
        int size = emptyList.Count;
        if (size >= 3)
        {
            size = 3;
        }
        string[] dartkeys = new string[size];
        // Shuffle reorders the list in place, and ToArray then yields the three keys in that
        // order.
        emptyList = Shuffle(emptyList);
        dartkeys = emptyList.ToArray();
        return dartkeys;
    }

    bool IsAnimalArrangeScore()
    {
        // Returns true when the animal's score is 180 or less, the same limit the GUI uses for its
        // hint bar.
        if (_GameController.GetAnimalScore() <= 180)
        {
            return true;
        }
        return false;
    }

    bool HalfJudge()
    {
        // Range(100, 999) gives 100 to 998, which is 899 values; the 450 even ones return false.
        int value = UnityEngine.Random.Range(100, 999) % 2;
        if (value == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    string HitBull()
    {
        // 299 of the 899 values from 100 to 998 are multiples of 3, so about one draw in three
        // gives a double bull.
        int value = UnityEngine.Random.Range(100, 999) % 3;
        if (value == 0)
        {
            return "D-BULL";
        }
        else
        {
            return "S-BULL";
        }
    }
}
