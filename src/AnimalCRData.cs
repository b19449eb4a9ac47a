/*
 * Holds fixed tuning tables for a game mode and answers lookups against them. InitDictonary
 * rebuilds five Hashtables in place. Four of them map composed string keys such as "animal_3Max_4"
 * to int or float values, and one maps board area names like "T20" to key strings ending in "@".
 * The Get methods read those tables and return 0, 0f or "0" instead of throwing when given null,
 * and the number lookups do the same for an unknown key. GetMissShotArea separately scans the text
 * asset MissDictionary for the tab-separated row whose first column names an area. Call
 * InitDictonary before the table lookups; until then the number lookups return their fallbacks.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// アニマルアドベンチャーの設定を持つクラス
/// </summary>
public class AnimalCRData : MonoBehaviour
{
    /// <summary> ミス表のデータファイル </summary>
    public TextAsset MissDictionary;

    /// <summary> ミス表の全体データ </summary>
    private string[] mMissInfo;

    /// <summary> アニマル辞書 </summary>
    private Hashtable mAnimalPatternData = new Hashtable();

    /// <summary> アニマルユーザー辞書 </summary>
    private Hashtable mAnimalPlayerPatternData = new Hashtable();

    /// <summary> アニマルパターン辞書 </summary>
    private Hashtable mAnimalSelfPatternData = new Hashtable();

    /// <summary> アニマルステータス辞書 </summary>
    private Hashtable mAnimalStatsData = new Hashtable();

    /// <summary> ボードヒットキー辞書 </summary>
    private Hashtable mHitKeyDic = new Hashtable();
    
	/// <summary>
	/// Unity calls Start before the component's first frame update; nothing is loaded here, so the
	/// tables stay empty until some caller runs InitDictonary.
	/// </summary>
	void Start () {
	
	}

    /// <summary>
    /// Builds every lookup table from the literals below and then splits MissDictionary into lines.
    /// Each call starts from fresh tables, so it can run more than once. MissDictionary must
    /// reference a TextAsset before this runs, since its text is read at the end.
    /// </summary>
    public void InitDictonary()
    {
        // Replacing the tables, rather than adding to the existing ones, is what lets a second
        // call succeed. Hashtable.Add throws ArgumentException on a key that is already present,
        // so without these lines a repeat call would fail on the first Add below.
        mAnimalPatternData = new Hashtable();
        mAnimalPlayerPatternData = new Hashtable();
        mAnimalSelfPatternData = new Hashtable();
        mAnimalStatsData = new Hashtable();
        // mHitKeyDic maps each board area name to a key string, and every value added below ends
        // with "@". Each number 1 to 20 gets four keys (S1, S1_out, D1 and T1 for 1, and so on),
        // plus S-BULL, D-BULL, OUT and "-", giving 84 entries in all.
        mHitKeyDic = new Hashtable();

        #region animal

        // Pattern keys are "animal_" + index 0..4 + "Min" or "Max" + "_" + level 1..9, written as
        // one block per level. In every pair Min is less than or equal to Max; for example, level
        // 4 index 3 spans 3 to 4. Values are boxed ints and GetAnimalData unboxes them with (int),
        // so a value of any other numeric type added here would make that cast throw
        // InvalidCastException.
        mAnimalPatternData.Add("animal_0Min_1",0);
        mAnimalPatternData.Add("animal_0Max_1",3);
        mAnimalPatternData.Add("animal_1Min_1",0);
        mAnimalPatternData.Add("animal_1Max_1",3);
        mAnimalPatternData.Add("animal_2Min_1",0);
        mAnimalPatternData.Add("animal_2Max_1",2);
        mAnimalPatternData.Add("animal_3Min_1",1);
        mAnimalPatternData.Add("animal_3Max_1",3);
        mAnimalPatternData.Add("animal_4Min_1",0);
        mAnimalPatternData.Add("animal_4Max_1",3);

        // The self and player tables share one key format, "animal_Player" + index 0..9 + "_" +
        // level, so the same key can be looked up in both with different results. For example,
        // "animal_Player2_1" gives 3 here and -1 in the player table. Values in both tables run
        // from -1 to 9.
        mAnimalSelfPatternData.Add("animal_Player0_1",1);
        mAnimalSelfPatternData.Add("animal_Player1_1",2);
        mAnimalSelfPatternData.Add("animal_Player2_1",3);
        mAnimalSelfPatternData.Add("animal_Player3_1",3);
        mAnimalSelfPatternData.Add("animal_Player4_1",0);
        mAnimalSelfPatternData.Add("animal_Player5_1",1);
        mAnimalSelfPatternData.Add("animal_Player6_1",-1);
        mAnimalSelfPatternData.Add("animal_Player7_1",0);
        mAnimalSelfPatternData.Add("animal_Player8_1",-1);
        mAnimalSelfPatternData.Add("animal_Player9_1",0);

        // In this table the rows for levels 1 to 4 are identical, as are those for levels 5 to 7;
        // only levels 8 and 9 differ from their neighbours. A stored -1 is returned as -1 by
        // GetAnimalPlayerPatternData, distinct from the 0 it returns for a missing key.
        mAnimalPlayerPatternData.Add("animal_Player0_1",1);
        mAnimalPlayerPatternData.Add("animal_Player1_1",2);
        mAnimalPlayerPatternData.Add("animal_Player2_1",-1);
        mAnimalPlayerPatternData.Add("animal_Player3_1",0);
        mAnimalPlayerPatternData.Add("animal_Player4_1",3);
        mAnimalPlayerPatternData.Add("animal_Player5_1",4);
        mAnimalPlayerPatternData.Add("animal_Player6_1",5);
        mAnimalPlayerPatternData.Add("animal_Player7_1",6);
        mAnimalPlayerPatternData.Add("animal_Player8_1",7);
        mAnimalPlayerPatternData.Add("animal_Player9_1",9);

        // Stats entries are boxed floats keyed "animal_Stats_Min_" or "animal_Stats_Max_" plus the
        // level, and they are read back with a (float) unboxing cast. Across levels 1 to 9 both
        // bounds rise, from 1.3–1.5 at level 1 to 5–7 at level 9, and Min stays below Max at every
        // level.
        mAnimalStatsData.Add("animal_Stats_Min_1",1.3f);
        mAnimalStatsData.Add("animal_Stats_Max_1",1.5f);

        // Level 2 repeats the level 1 layout: ten pattern bounds, ten self values, ten player
        // values and a stats pair. Every later level follows the same order, so a new level needs
        // all four groups with the new suffix before its keys can be found.
        mAnimalPatternData.Add("animal_0Min_2",0);
        mAnimalPatternData.Add("animal_0Max_2",3);
        mAnimalPatternData.Add("animal_1Min_2",0);
        mAnimalPatternData.Add("animal_1Max_2",3);
        mAnimalPatternData.Add("animal_2Min_2",0);
        mAnimalPatternData.Add("animal_2Max_2",3);
        mAnimalPatternData.Add("animal_3Min_2",1);
        mAnimalPatternData.Add("animal_3Max_2",3);
        mAnimalPatternData.Add("animal_4Min_2",1);
        mAnimalPatternData.Add("animal_4Max_2",4);

        mAnimalSelfPatternData.Add("animal_Player0_2",2);
        mAnimalSelfPatternData.Add("animal_Player1_2",2);
        mAnimalSelfPatternData.Add("animal_Player2_2",3);
        mAnimalSelfPatternData.Add("animal_Player3_2",4);
        mAnimalSelfPatternData.Add("animal_Player4_2",1);
        mAnimalSelfPatternData.Add("animal_Player5_2",1);
        mAnimalSelfPatternData.Add("animal_Player6_2",-1);
        mAnimalSelfPatternData.Add("animal_Player7_2",0);
        mAnimalSelfPatternData.Add("animal_Player8_2",-1);
        mAnimalSelfPatternData.Add("animal_Player9_2",0);

        mAnimalPlayerPatternData.Add("animal_Player0_2",1);
        mAnimalPlayerPatternData.Add("animal_Player1_2",2);
        mAnimalPlayerPatternData.Add("animal_Player2_2",-1);
        mAnimalPlayerPatternData.Add("animal_Player3_2",0);
        mAnimalPlayerPatternData.Add("animal_Player4_2",3);
        mAnimalPlayerPatternData.Add("animal_Player5_2",4);
        mAnimalPlayerPatternData.Add("animal_Player6_2",5);
        mAnimalPlayerPatternData.Add("animal_Player7_2",6);
        mAnimalPlayerPatternData.Add("animal_Player8_2",7);
        mAnimalPlayerPatternData.Add("animal_Player9_2",9);

        mAnimalStatsData.Add("animal_Stats_Min_2",1.7f);
        mAnimalStatsData.Add("animal_Stats_Max_2",2f);

        mAnimalPatternData.Add("animal_0Min_3",1);
        mAnimalPatternData.Add("animal_0Max_3",3);
        mAnimalPatternData.Add("animal_1Min_3",0);
        mAnimalPatternData.Add("animal_1Max_3",3);
        mAnimalPatternData.Add("animal_2Min_3",1);
        mAnimalPatternData.Add("animal_2Max_3",4);
        mAnimalPatternData.Add("animal_3Min_3",1);
        mAnimalPatternData.Add("animal_3Max_3",4);
        mAnimalPatternData.Add("animal_4Min_3",1);
        mAnimalPatternData.Add("animal_4Max_3",4);

        mAnimalSelfPatternData.Add("animal_Player0_3",2);
        mAnimalSelfPatternData.Add("animal_Player1_3",3);
        mAnimalSelfPatternData.Add("animal_Player2_3",4);
        mAnimalSelfPatternData.Add("animal_Player3_3",4);
        mAnimalSelfPatternData.Add("animal_Player4_3",1);
        mAnimalSelfPatternData.Add("animal_Player5_3",1);
        mAnimalSelfPatternData.Add("animal_Player6_3",-1);
        mAnimalSelfPatternData.Add("animal_Player7_3",0);
        mAnimalSelfPatternData.Add("animal_Player8_3",-1);
        mAnimalSelfPatternData.Add("animal_Player9_3",0);

        mAnimalPlayerPatternData.Add("animal_Player0_3",1);
        mAnimalPlayerPatternData.Add("animal_Player1_3",2);
        mAnimalPlayerPatternData.Add("animal_Player2_3",-1);
        mAnimalPlayerPatternData.Add("animal_Player3_3",0);
        mAnimalPlayerPatternData.Add("animal_Player4_3",3);
        mAnimalPlayerPatternData.Add("animal_Player5_3",4);
        mAnimalPlayerPatternData.Add("animal_Player6_3",5);
        mAnimalPlayerPatternData.Add("animal_Player7_3",6);
        mAnimalPlayerPatternData.Add("animal_Player8_3",7);
        mAnimalPlayerPatternData.Add("animal_Player9_3",9);

        mAnimalStatsData.Add("animal_Stats_Min_3",2.1f);
        mAnimalStatsData.Add("animal_Stats_Max_3",2.4f);

        mAnimalPatternData.Add("animal_0Min_4",1);
        mAnimalPatternData.Add("animal_0Max_4",3);
        mAnimalPatternData.Add("animal_1Min_4",1);
        mAnimalPatternData.Add("animal_1Max_4",2);
        mAnimalPatternData.Add("animal_2Min_4",1);
        mAnimalPatternData.Add("animal_2Max_4",3);
        mAnimalPatternData.Add("animal_3Min_4",3);
        mAnimalPatternData.Add("animal_3Max_4",4);
        mAnimalPatternData.Add("animal_4Min_4",2);
        mAnimalPatternData.Add("animal_4Max_4",4);

        mAnimalSelfPatternData.Add("animal_Player0_4",3);
        mAnimalSelfPatternData.Add("animal_Player1_4",3);
        mAnimalSelfPatternData.Add("animal_Player2_4",4);
        mAnimalSelfPatternData.Add("animal_Player3_4",4);
        mAnimalSelfPatternData.Add("animal_Player4_4",2);
        mAnimalSelfPatternData.Add("animal_Player5_4",2);
        mAnimalSelfPatternData.Add("animal_Player6_4",0);
        mAnimalSelfPatternData.Add("animal_Player7_4",0);
        mAnimalSelfPatternData.Add("animal_Player8_4",1);
        mAnimalSelfPatternData.Add("animal_Player9_4",1);

        mAnimalPlayerPatternData.Add("animal_Player0_4",1);
        mAnimalPlayerPatternData.Add("animal_Player1_4",2);
        mAnimalPlayerPatternData.Add("animal_Player2_4",-1);
        mAnimalPlayerPatternData.Add("animal_Player3_4",0);
        mAnimalPlayerPatternData.Add("animal_Player4_4",3);
        mAnimalPlayerPatternData.Add("animal_Player5_4",4);
        mAnimalPlayerPatternData.Add("animal_Player6_4",5);
        mAnimalPlayerPatternData.Add("animal_Player7_4",6);
        mAnimalPlayerPatternData.Add("animal_Player8_4",7);
        mAnimalPlayerPatternData.Add("animal_Player9_4",9);

        mAnimalStatsData.Add("animal_Stats_Min_4",2.5f);
        mAnimalStatsData.Add("animal_Stats_Max_4",2.8f);

        mAnimalPatternData.Add("animal_0Min_5",1);
        mAnimalPatternData.Add("animal_0Max_5",3);
        mAnimalPatternData.Add("animal_1Min_5",1);
        mAnimalPatternData.Add("animal_1Max_5",3);
        mAnimalPatternData.Add("animal_2Min_5",2);
        mAnimalPatternData.Add("animal_2Max_5",4);
        mAnimalPatternData.Add("animal_3Min_5",3);
        mAnimalPatternData.Add("animal_3Max_5",5);
        mAnimalPatternData.Add("animal_4Min_5",3);
        mAnimalPatternData.Add("animal_4Max_5",5);

        mAnimalSelfPatternData.Add("animal_Player0_5",3);
        mAnimalSelfPatternData.Add("animal_Player1_5",3);
        mAnimalSelfPatternData.Add("animal_Player2_5",4);
        mAnimalSelfPatternData.Add("animal_Player3_5",6);
        mAnimalSelfPatternData.Add("animal_Player4_5",2);
        mAnimalSelfPatternData.Add("animal_Player5_5",2);
        mAnimalSelfPatternData.Add("animal_Player6_5",0);
        mAnimalSelfPatternData.Add("animal_Player7_5",0);
        mAnimalSelfPatternData.Add("animal_Player8_5",1);
        mAnimalSelfPatternData.Add("animal_Player9_5",1);

        mAnimalPlayerPatternData.Add("animal_Player0_5",2);
        mAnimalPlayerPatternData.Add("animal_Player1_5",3);
        mAnimalPlayerPatternData.Add("animal_Player2_5",0);
        mAnimalPlayerPatternData.Add("animal_Player3_5",1);
        mAnimalPlayerPatternData.Add("animal_Player4_5",4);
        mAnimalPlayerPatternData.Add("animal_Player5_5",4);
        mAnimalPlayerPatternData.Add("animal_Player6_5",5);
        mAnimalPlayerPatternData.Add("animal_Player7_5",6);
        mAnimalPlayerPatternData.Add("animal_Player8_5",7);
        mAnimalPlayerPatternData.Add("animal_Player9_5",9);

        mAnimalStatsData.Add("animal_Stats_Min_5",2.9f);
        mAnimalStatsData.Add("animal_Stats_Max_5",3.2f);

        mAnimalPatternData.Add("animal_0Min_6",2);
        mAnimalPatternData.Add("animal_0Max_6",4);
        mAnimalPatternData.Add("animal_1Min_6",2);
        mAnimalPatternData.Add("animal_1Max_6",3);
        mAnimalPatternData.Add("animal_2Min_6",2);
        mAnimalPatternData.Add("animal_2Max_6",4);
        mAnimalPatternData.Add("animal_3Min_6",3);
        mAnimalPatternData.Add("animal_3Max_6",5);
        mAnimalPatternData.Add("animal_4Min_6",3);
        mAnimalPatternData.Add("animal_4Max_6",6);

        mAnimalSelfPatternData.Add("animal_Player0_6",3);
        mAnimalSelfPatternData.Add("animal_Player1_6",3);
        mAnimalSelfPatternData.Add("animal_Player2_6",4);
        mAnimalSelfPatternData.Add("animal_Player3_6",6);
        mAnimalSelfPatternData.Add("animal_Player4_6",2);
        mAnimalSelfPatternData.Add("animal_Player5_6",2);
        mAnimalSelfPatternData.Add("animal_Player6_6",-1);
        mAnimalSelfPatternData.Add("animal_Player7_6",0);
        mAnimalSelfPatternData.Add("animal_Player8_6",1);
        mAnimalSelfPatternData.Add("animal_Player9_6",1);

        mAnimalPlayerPatternData.Add("animal_Player0_6",2);
        mAnimalPlayerPatternData.Add("animal_Player1_6",3);
        mAnimalPlayerPatternData.Add("animal_Player2_6",0);
        mAnimalPlayerPatternData.Add("animal_Player3_6",1);
        mAnimalPlayerPatternData.Add("animal_Player4_6",4);
        mAnimalPlayerPatternData.Add("animal_Player5_6",4);
        mAnimalPlayerPatternData.Add("animal_Player6_6",5);
        mAnimalPlayerPatternData.Add("animal_Player7_6",6);
        mAnimalPlayerPatternData.Add("animal_Player8_6",7);
        mAnimalPlayerPatternData.Add("animal_Player9_6",9);

        mAnimalStatsData.Add("animal_Stats_Min_6",3.3f);
        mAnimalStatsData.Add("animal_Stats_Max_6",3.7f);

        // Index 1 at level 7 has Min and Max both 4; it is the only pair in the table whose range
        // holds a single value.
        mAnimalPatternData.Add("animal_0Min_7",3);
        mAnimalPatternData.Add("animal_0Max_7",5);
        mAnimalPatternData.Add("animal_1Min_7",4);
        mAnimalPatternData.Add("animal_1Max_7",4);
        mAnimalPatternData.Add("animal_2Min_7",4);
        mAnimalPatternData.Add("animal_2Max_7",6);
        mAnimalPatternData.Add("animal_3Min_7",4);
        mAnimalPatternData.Add("animal_3Max_7",7);
        mAnimalPatternData.Add("animal_4Min_7",4);
        mAnimalPatternData.Add("animal_4Max_7",7);

        mAnimalSelfPatternData.Add("animal_Player0_7",4);
        mAnimalSelfPatternData.Add("animal_Player1_7",4);
        mAnimalSelfPatternData.Add("animal_Player2_7",5);
        mAnimalSelfPatternData.Add("animal_Player3_7",7);
        mAnimalSelfPatternData.Add("animal_Player4_7",3);
        mAnimalSelfPatternData.Add("animal_Player5_7",3);
        mAnimalSelfPatternData.Add("animal_Player6_7",-1);
        mAnimalSelfPatternData.Add("animal_Player7_7",0);
        mAnimalSelfPatternData.Add("animal_Player8_7",2);
        mAnimalSelfPatternData.Add("animal_Player9_7",2);

        mAnimalPlayerPatternData.Add("animal_Player0_7",2);
        mAnimalPlayerPatternData.Add("animal_Player1_7",3);
        mAnimalPlayerPatternData.Add("animal_Player2_7",0);
        mAnimalPlayerPatternData.Add("animal_Player3_7",1);
        mAnimalPlayerPatternData.Add("animal_Player4_7",4);
        mAnimalPlayerPatternData.Add("animal_Player5_7",4);
        mAnimalPlayerPatternData.Add("animal_Player6_7",5);
        mAnimalPlayerPatternData.Add("animal_Player7_7",6);
        mAnimalPlayerPatternData.Add("animal_Player8_7",7);
        mAnimalPlayerPatternData.Add("animal_Player9_7",9);

        mAnimalStatsData.Add("animal_Stats_Min_7",3.8f);
        mAnimalStatsData.Add("animal_Stats_Max_7",4.2f);

        mAnimalPatternData.Add("animal_0Min_8",4);
        mAnimalPatternData.Add("animal_0Max_8",5);
        mAnimalPatternData.Add("animal_1Min_8",4);
        mAnimalPatternData.Add("animal_1Max_8",5);
        mAnimalPatternData.Add("animal_2Min_8",4);
        mAnimalPatternData.Add("animal_2Max_8",7);
        mAnimalPatternData.Add("animal_3Min_8",4);
        mAnimalPatternData.Add("animal_3Max_8",9);
        mAnimalPatternData.Add("animal_4Min_8",4);
        mAnimalPatternData.Add("animal_4Max_8",9);

        mAnimalSelfPatternData.Add("animal_Player0_8",4);
        mAnimalSelfPatternData.Add("animal_Player1_8",4);
        mAnimalSelfPatternData.Add("animal_Player2_8",5);
        mAnimalSelfPatternData.Add("animal_Player3_8",6);
        mAnimalSelfPatternData.Add("animal_Player4_8",0);
        mAnimalSelfPatternData.Add("animal_Player5_8",2);
        mAnimalSelfPatternData.Add("animal_Player6_8",7);
        mAnimalSelfPatternData.Add("animal_Player7_8",9);
        mAnimalSelfPatternData.Add("animal_Player8_8",3);
        mAnimalSelfPatternData.Add("animal_Player9_8",3);

        mAnimalPlayerPatternData.Add("animal_Player0_8",3);
        mAnimalPlayerPatternData.Add("animal_Player1_8",4);
        mAnimalPlayerPatternData.Add("animal_Player2_8",0);
        mAnimalPlayerPatternData.Add("animal_Player3_8",2);
        mAnimalPlayerPatternData.Add("animal_Player4_8",5);
        mAnimalPlayerPatternData.Add("animal_Player5_8",5);
        mAnimalPlayerPatternData.Add("animal_Player6_8",6);
        mAnimalPlayerPatternData.Add("animal_Player7_8",7);
        mAnimalPlayerPatternData.Add("animal_Player8_8",8);
        mAnimalPlayerPatternData.Add("animal_Player9_8",9);

        mAnimalStatsData.Add("animal_Stats_Min_8",4.3f);
        mAnimalStatsData.Add("animal_Stats_Max_8",4.9f);

        // Level 9 is the highest level in every table, so a key with level 10 or more finds
        // nothing and the getters return 0.
        mAnimalPatternData.Add("animal_0Min_9",5);
        mAnimalPatternData.Add("animal_0Max_9",7);
        mAnimalPatternData.Add("animal_1Min_9",5);
        mAnimalPatternData.Add("animal_1Max_9",7);
        mAnimalPatternData.Add("animal_2Min_9",5);
        mAnimalPatternData.Add("animal_2Max_9",7);
        mAnimalPatternData.Add("animal_3Min_9",5);
        mAnimalPatternData.Add("animal_3Max_9",9);
        mAnimalPatternData.Add("animal_4Min_9",6);
        mAnimalPatternData.Add("animal_4Max_9",9);

        mAnimalSelfPatternData.Add("animal_Player0_9",5);
        mAnimalSelfPatternData.Add("animal_Player1_9",5);
        mAnimalSelfPatternData.Add("animal_Player2_9",6);
        mAnimalSelfPatternData.Add("animal_Player3_9",7);
        mAnimalSelfPatternData.Add("animal_Player4_9",0);
        mAnimalSelfPatternData.Add("animal_Player5_9",3);
        mAnimalSelfPatternData.Add("animal_Player6_9",8);
        mAnimalSelfPatternData.Add("animal_Player7_9",9);
        mAnimalSelfPatternData.Add("animal_Player8_9",4);
        mAnimalSelfPatternData.Add("animal_Player9_9",4);

        mAnimalPlayerPatternData.Add("animal_Player0_9",4);
        mAnimalPlayerPatternData.Add("animal_Player1_9",5);
        mAnimalPlayerPatternData.Add("animal_Player2_9",0);
        mAnimalPlayerPatternData.Add("animal_Player3_9",3);
        mAnimalPlayerPatternData.Add("animal_Player4_9",6);
        mAnimalPlayerPatternData.Add("animal_Player5_9",6);
        mAnimalPlayerPatternData.Add("animal_Player6_9",7);
        mAnimalPlayerPatternData.Add("animal_Player7_9",8);
        mAnimalPlayerPatternData.Add("animal_Player8_9",9);
        mAnimalPlayerPatternData.Add("animal_Player9_9",9);

        // Level 9 has the widest stats span, 5 to 7, against spans of 0.2 to 0.6 at the lower
        // levels.
        mAnimalStatsData.Add("animal_Stats_Min_9",5f);
        mAnimalStatsData.Add("animal_Stats_Max_9",7f);
        #endregion

        #region hit

        // エリアのキーを登録
        // シングル数字
        mHitKeyDic.Add("S1", "2.3@");
        mHitKeyDic.Add("S1_out", "2.5@");
        mHitKeyDic.Add("D1", "2.6@");
        mHitKeyDic.Add("T1", "2.4@");
        mHitKeyDic.Add("S2", "9.1@");
        mHitKeyDic.Add("S2_out", "9.2@");
        mHitKeyDic.Add("D2", "8.2@");
        mHitKeyDic.Add("T2", "9.0@");
        mHitKeyDic.Add("S3", "7.1@");
        mHitKeyDic.Add("S3_out", "7.2@");
        mHitKeyDic.Add("D3", "8.4@");
        mHitKeyDic.Add("T3", "7.0@");
        mHitKeyDic.Add("S4", "0.1@");
        mHitKeyDic.Add("S4_out", "0.5@");
        mHitKeyDic.Add("D4", "0.6@");
        mHitKeyDic.Add("T4", "0.3@");
        mHitKeyDic.Add("S5", "5.1@");
        mHitKeyDic.Add("S5_out", "5.4@");
        mHitKeyDic.Add("D5", "4.6@");
        mHitKeyDic.Add("T5", "5.2@");
        mHitKeyDic.Add("S6", "1.0@");
        mHitKeyDic.Add("S6_out", "1.3@");
        mHitKeyDic.Add("D6", "4.4@");
        mHitKeyDic.Add("T6", "1.1@");
        mHitKeyDic.Add("S7", "11.1@");
        mHitKeyDic.Add("S7_out", "11.4@");
        mHitKeyDic.Add("D7", "8.6@");
        mHitKeyDic.Add("T7", "11.2@");
        mHitKeyDic.Add("S8", "6.2@");
        mHitKeyDic.Add("S8_out", "6.5@");
        mHitKeyDic.Add("D8", "6.6@");
        mHitKeyDic.Add("T8", "6.4@");
        mHitKeyDic.Add("S9", "9.3@");
        mHitKeyDic.Add("S9_out", "9.5@");
        mHitKeyDic.Add("D9", "9.6@");
        mHitKeyDic.Add("T9", "9.4@");
        mHitKeyDic.Add("S10", "2.0@");
        mHitKeyDic.Add("S10_out", "2.2@");
        mHitKeyDic.Add("D10", "4.3@");
        mHitKeyDic.Add("T10", "2.1@");
        mHitKeyDic.Add("S11", "7.3@");
        mHitKeyDic.Add("S11_out", "7.5@");
        mHitKeyDic.Add("D11", "7.6@");
        mHitKeyDic.Add("T11", "7.4@");
        mHitKeyDic.Add("S12", "5.0@");
        mHitKeyDic.Add("S12_out", "5.5@");
        mHitKeyDic.Add("D12", "5.6@");
        mHitKeyDic.Add("T12", "5.3@");
        mHitKeyDic.Add("S13", "0.0@");
        mHitKeyDic.Add("S13_out", "0.4@");
        mHitKeyDic.Add("D13", "4.5@");
        mHitKeyDic.Add("T13", "0.2@");
        mHitKeyDic.Add("S14", "10.3@");
        mHitKeyDic.Add("S14_out", "10.5@");
        mHitKeyDic.Add("D14", "10.6@");
        mHitKeyDic.Add("T14", "10.4@");
        mHitKeyDic.Add("S15", "3.0@");
        mHitKeyDic.Add("S15_out", "3.2@");
        mHitKeyDic.Add("D15", "4.2@");
        mHitKeyDic.Add("T15", "3.1@");
        mHitKeyDic.Add("S16", "11.0@");
        mHitKeyDic.Add("S16_out", "11.5@");
        mHitKeyDic.Add("D16", "11.6@");
        mHitKeyDic.Add("T16", "11.3@");
        mHitKeyDic.Add("S17", "10.1@");
        mHitKeyDic.Add("S17_out", "10.2@");
        mHitKeyDic.Add("D17", "8.3@");
        mHitKeyDic.Add("T17", "10.0@");
        mHitKeyDic.Add("S18", "1.2@");
        mHitKeyDic.Add("S18_out", "1.5@");
        mHitKeyDic.Add("D18", "1.6@");
        mHitKeyDic.Add("T18", "1.4@");
        mHitKeyDic.Add("S19", "6.1@");
        mHitKeyDic.Add("S19_out", "6.3@");
        mHitKeyDic.Add("D19", "8.5@");
        mHitKeyDic.Add("T19", "6.0@");
        mHitKeyDic.Add("S20", "3.3@");
        mHitKeyDic.Add("S20_out", "3.5@");
        mHitKeyDic.Add("D20", "3.6@");
        mHitKeyDic.Add("T20", "3.4@");
        mHitKeyDic.Add("S-BULL", "8.0@");
        mHitKeyDic.Add("D-BULL", "4.0@");
        // OUT and "-" are the only keys whose values are words rather than numbers followed by
        // "@".
        mHitKeyDic.Add("OUT", "OUT@");
        mHitKeyDic.Add("-", "MISS@");
        #endregion

        // データファイルを取得
        var delimiters = new[] { '\r', '\n' };
        // Splitting on both '\r' and '\n' means a file with "\r\n" line ends yields an empty
        // string between each pair of lines. The array kept here is replaced by the next
        // GetMissShotArea call, which splits the text again.
        mMissInfo = MissDictionary.text.Split(delimiters);
    }

    /// <summary>
    /// キーの攻撃力を取得する
    /// </summary>
    /// <returns>キー攻撃力</returns>
    public int GetAnimalData(string key)
    {
        // nullチェック
        if (key == null)
        {
            Log.w("there is no this key in dictonary");
            // A null key would make ContainsKey throw ArgumentNullException, so it is caught here
            // and answered with the same 0 as an unknown key.
            return 0;
        }
        // キー存在チェック
        if (mAnimalPatternData.ContainsKey(key))
        {
            // キーが存在したら対応した値を返す
            return ((int)mAnimalPatternData[key]);
        }
        // Reached for a key with no entry, for example "animal_5Min_1" (index 5 is not stored), or
        // for any key before InitDictonary runs. The 0 returned matches a real stored 0 such as
        // "animal_0Min_1", so callers cannot tell the two apart from the result alone.
        Log.w("there is no this key in dictonary");
        // キーが存在しないので0を返す
        return 0;
    }

    /// <summary>
    /// キーの攻撃力を取得する
    /// </summary>
    /// <returns>キー攻撃力</returns>
    public int GetAnimalSelfData(string key)
    {
        // nullチェック
        if (key == null)
        {
            Log.w("there is no this key in dictonary");
            // Same null guard as GetAnimalData; this method reads the self table, whose keys are
            // "animal_Player" + index + "_" + level.
            return 0;
        }
        // キー存在チェック
        if (mAnimalSelfPatternData.ContainsKey(key))
        {
            // キーが存在したら対応した値を返す
            return ((int)mAnimalSelfPatternData[key]);
        }
        // A missing key gives 0, while a stored -1 such as "animal_Player6_1" comes back as -1.
        Log.w("there is no this key in dictonary");
        // キーが存在しないので0を返す
        return 0;
    }

    /// <summary>
    /// キーの攻撃力を取得する
    /// </summary>
    /// <returns>キー攻撃力</returns>
    public int GetAnimalPlayerPatternData(string key)
    {
        // nullチェック
        if (key == null)
        {
            Log.w("there is no this key in dictonary");
            // Null returns 0 before ContainsKey is reached, since ContainsKey would throw on null.
            return 0;
        }
        // キー存在チェック
        if (mAnimalPlayerPatternData.ContainsKey(key.ToString()))
        {
            // キーが存在したら対応した値を返す
            return ((int)mAnimalPlayerPatternData[key]);
        }
        // The ToString() call in the check above returns the string itself, so the check and the
        // indexer use the same key. As in the other getters, an unknown key ends here with 0.
        Log.w("there is no this key in dictonary");
        // キーが存在しないので0を返す
        return 0;
    }

    /// <summary>
    /// キーの攻撃力を取得する
    /// </summary>
    /// <returns>キー攻撃力</returns>
    public float GetAnimalStats(string key)
    {
        // nullチェック
        if (key == null)
        {
            Log.w("there is no this key in dictonary");
            // Returns 0f for null. Every stored stats value is 1.3 or above, so in this table 0f
            // can only mean a null or a missing key.
            return 0f;
        }
        // キー存在チェック
        if (mAnimalStatsData.ContainsKey(key.ToString()))
        {
            // キーが存在したら対応した値を返す
            return ((float)mAnimalStatsData[key]);
        }
        // Unknown keys, such as a level outside 1 to 9, also give 0f. The (float) unboxing above
        // works because every stats value was added as a float literal.
        Log.w("there is no this key in dictonary");
        // キーが存在しないので0を返す
        return 0f;
    }

    /// <summary>
    /// エリア名からキーの文字列を取得する
    /// </summary>
    /// <returns>変換先キー文字列</returns>
    public string GetTargetKey(string area)
    {
        // nullチェック
        if (area == null)
        {
            Log.w("there is no this key in dictonary");
            // Null gives "0", a string that matches none of the stored values, since each of those
            // ends with "@".
            return "0";
        }

        // area must be one of the keys added in InitDictonary. The stored string is returned
        // unchanged, so "T20" gives "3.4@" and "-" gives "MISS@".
        return mHitKeyDic[area].ToString();
    }

    /// <summary>
    /// エリア名から対応するミス表エリアを取得する
    /// </summary>
    public string[] GetMissShotArea(string area)
    {
        // The text is split again on every call, so this method does not depend on InitDictonary
        // and always reads the asset's current text. It also overwrites mMissInfo.
        var delimiters = new[] { '\r', '\n' };
        mMissInfo = MissDictionary.text.Split(delimiters);
        // This starting value is returned only when the text has no line that passes the filter
        // below, and it then holds 15 null entries. Any line that is examined replaces it with an
        // array sized to that line's columns.
        var lineSplit = new string[15];

        for (var i = 0; i < mMissInfo.Length; i++)
        {
            // Skips comment lines beginning with "#", lines beginning with a tab (whose first
            // column would be empty) and the empty strings left by splitting "\r\n".
            if (mMissInfo[i].StartsWith("#") || mMissInfo[i].StartsWith("\t") || mMissInfo[i] == string.Empty) continue;

            // "\t"[0] is the tab character, so each row is cut into its tab-separated columns; for
            // example, a row "X\tY\tZ" becomes {"X", "Y", "Z"}.
            lineSplit = mMissInfo[i].Split("\t"[0]);
            // Matching is exact and case-sensitive against the first column, which stays in the
            // returned array at index 0.
            if (lineSplit[0] == area)
            {
                // Stopping at the first match means a later row with the same first column is
                // never returned.
                break;
            }
        }
        // When no row matches, including when area is null, the loop runs to the end and this
        // returns the columns of the last line that passed the filter. Comparing element 0 with
        // area therefore shows whether the row was found.
        return lineSplit;
    }
}
