/*
 * Holds fixed lookup tables keyed by level and board area, and searches three tab-separated text
 * assets line by line. InitDictonary must run before anything else: it builds every Hashtable and
 * splits the OpenOut and MissDictionary texts. Until it runs, the tables are the empty field
 * initialisers, so the numeric getters return zero. The numeric getters all work the same way: a
 * null or unknown key gets a Log.w call and a zero result. The text lookups re-split their asset
 * on each call, skip lines that start with '#' or a tab or are blank, and return the first row
 * whose first column equals the requested key. GetArrangeShotArea then hands that row's candidate
 * columns to GetArrengeArea, which picks one of them with HalfJudge coin flips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static TeldaDor.GM;

/// <summary>
/// Derives from MonoBehaviour so the public TextAsset fields are serialized and can be assigned to
/// the component in the Unity inspector.
/// </summary>
public class AnimalZeroOneData : MonoBehaviour
{
	#region Field_Public

	/// <summary>
	/// Tab-separated text searched by GetArrangeShotArea, which reads the first column as a score
	/// and the next three columns as candidate areas.
	/// </summary>
	public TextAsset OpenOut;

	#endregion


	#region Field_Private

	/// <summary>
	/// Split lines of OpenOut. GetArrangeShotArea replaces this array on every call, so the copy
	/// made in InitDictonary is only held until the first such call.
	/// </summary>
	private string[] mArrangeInfo;
	/// <summary>
	/// Start offset for the GetArrangeShotArea scan. It persists between calls, so a dart count
	/// other than 0, 1 or 2 reuses the previous call's offset, which is 0 on a fresh component.
	/// </summary>
	private int mArrangeIndex;

	/// <summary>
	/// Tab-separated text searched by GetMissShotArea. The first column is matched against the
	/// requested area and the whole row is returned.
	/// </summary>
	public TextAsset MissDictionary;
	private string[] mMissInfo;

	/// <summary>
	/// GetAnimalThrowPatternData reads this asset when the configured start score is exactly 501
	/// and Animal701ThrowPatternDictionary for any other value.
	/// </summary>
	public TextAsset Animal501ThrowPatternDictionary;
	public TextAsset Animal701ThrowPatternDictionary;
	/// <summary>
	/// Split lines of whichever throw-pattern asset the last GetAnimalThrowPatternData call chose.
	/// </summary>
	private string[] mPatternInfo;
	#endregion


	/// <summary>
	/// AnimalのStatsDictionary
	/// </summary>
	private Hashtable mAnimalPatternData = new Hashtable();

	/// <summary>
	/// AnimalPlayerのStatsDictionary
	/// </summary>
	private Hashtable mAnimalPlayerPatternData = new Hashtable();

	/// <summary>
	/// Uses exactly the same key set as mAnimalPlayerPatternData (animal_PlayerN_L, N 0-9, L 1-9)
	/// but holds different numbers, so the same key answers differently through GetAnimalSelfData
	/// and GetAnimalPlayerPatternData.
	/// </summary>
	private Hashtable mAnimalSelfPatternData = new Hashtable();

	/// <summary>
	/// AnimalStatsDictionary
	/// </summary>
	private Hashtable mAnimalStatsData = new Hashtable();

	/// <summary>
	/// Animal用MISSスタッツ
	/// </summary>
	private Hashtable mAnimalMissHitData = new Hashtable();

	/// <summary>
	///  Hit用ボードDictonary
	/// </summary>
	private Hashtable mHitKeyDic = new Hashtable();

	/// <summary>
	/// Does nothing, so the tables stay empty until a caller runs InitDictonary.
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// Dictionaryの初期化
	/// </summary>
	public void InitDictonary()
	{
		/// <summary>
		/// AnimalのStatsDictionaryの初期化
		/// </summary>
		mAnimalPatternData = new Hashtable();
		// Every table is replaced before any Add call because Hashtable.Add throws on a duplicate
		// key. Without the reset, a second InitDictonary call would fail on its first Add.
		mAnimalPlayerPatternData = new Hashtable();
		mAnimalSelfPatternData = new Hashtable();
		mAnimalStatsData = new Hashtable();
		mAnimalMissHitData = new Hashtable();
		mHitKeyDic = new Hashtable();
		// 可愛い
		mAnimalPatternData.Add("animal_0Min_1", 3);
		// Keys follow animal_{type}{Min|Max}_{level}, with type 0-4 and level 1-9; for example
		// GetAnimalData("animal_2Max_1") returns 75. Values are stored as boxed ints and
		// GetAnimalData unboxes them with (int), so writing a float literal here would make that
		// read throw InvalidCastException.
		mAnimalPatternData.Add("animal_0Max_1", 55);
		// やさしい
		mAnimalPatternData.Add("animal_1Min_1", 3);
		mAnimalPatternData.Add("animal_1Max_1", 55);
		// つよい
		mAnimalPatternData.Add("animal_2Min_1", 3);
		mAnimalPatternData.Add("animal_2Max_1", 75);
		// すごく強い
		mAnimalPatternData.Add("animal_3Min_1", 35);
		mAnimalPatternData.Add("animal_3Max_1", 75);
		// 化け物
		mAnimalPatternData.Add("animal_4Min_1", 20);
		mAnimalPatternData.Add("animal_4Max_1", 75);
		//animal_player
		mAnimalSelfPatternData.Add("animal_Player0_1", 25);
		// Level-1 entries for animal_Player0 through animal_Player9. The same key names reappear
		// for each level with the _L suffix changed.
		mAnimalSelfPatternData.Add("animal_Player1_1", 49);
		mAnimalSelfPatternData.Add("animal_Player2_1", 50);
		mAnimalSelfPatternData.Add("animal_Player3_1", 75);
		mAnimalSelfPatternData.Add("animal_Player4_1", 11);
		mAnimalSelfPatternData.Add("animal_Player5_1", 15);
		mAnimalSelfPatternData.Add("animal_Player6_1", 16);
		mAnimalSelfPatternData.Add("animal_Player7_1", 24);
		mAnimalSelfPatternData.Add("animal_Player8_1", 3);
		mAnimalSelfPatternData.Add("animal_Player9_1", 10);
		// Across all nine levels, Player2 is always 0, Player7 is always 149, Player8 is always
		// 150 and Player9 is always 180. Only the other keys vary by level.
		mAnimalPlayerPatternData.Add("animal_Player0_1", 10);
		mAnimalPlayerPatternData.Add("animal_Player1_1", 49);
		mAnimalPlayerPatternData.Add("animal_Player2_1", 0);
		mAnimalPlayerPatternData.Add("animal_Player3_1", 10);
		mAnimalPlayerPatternData.Add("animal_Player4_1", 50);
		mAnimalPlayerPatternData.Add("animal_Player5_1", 100);
		mAnimalPlayerPatternData.Add("animal_Player6_1", 101);
		mAnimalPlayerPatternData.Add("animal_Player7_1", 149);
		mAnimalPlayerPatternData.Add("animal_Player8_1", 150);
		mAnimalPlayerPatternData.Add("animal_Player9_1", 180);
		// Stats bands are floats and adjoin from level to level. Level 1 spans 25-49, level 2
		// starts at 50, and each later Min is the previous Max plus one, ending with 131-150 at
		// level 9. GetAnimalStats unboxes with (float), so these must stay float literals.
		mAnimalStatsData.Add("animal_Stats_Min_1", 25.0f);
		mAnimalStatsData.Add("animal_Stats_Max_1", 49.0f);
		//animal_level2
		// 可愛い
		mAnimalPatternData.Add("animal_0Min_2", 10);
		mAnimalPatternData.Add("animal_0Max_2", 65);
		// やさしい
		mAnimalPatternData.Add("animal_1Min_2", 10);
		mAnimalPatternData.Add("animal_1Max_2", 65);
		// つよい
		mAnimalPatternData.Add("animal_2Min_2", 30);
		mAnimalPatternData.Add("animal_2Max_2", 75);
		// すごく強い
		mAnimalPatternData.Add("animal_3Min_2", 40);
		mAnimalPatternData.Add("animal_3Max_2", 85);
		// 化け物
		mAnimalPatternData.Add("animal_4Min_2", 45);
		mAnimalPatternData.Add("animal_4Max_2", 85);
		mAnimalSelfPatternData.Add("animal_Player0_2", 50);
		mAnimalSelfPatternData.Add("animal_Player1_2", 60);
		mAnimalSelfPatternData.Add("animal_Player2_2", 61);
		mAnimalSelfPatternData.Add("animal_Player3_2", 85);
		mAnimalSelfPatternData.Add("animal_Player4_2", 21);
		mAnimalSelfPatternData.Add("animal_Player5_2", 30);
		mAnimalSelfPatternData.Add("animal_Player6_2", 31);
		mAnimalSelfPatternData.Add("animal_Player7_2", 49);
		mAnimalSelfPatternData.Add("animal_Player8_2", 10);
		mAnimalSelfPatternData.Add("animal_Player9_2", 20);
		mAnimalPlayerPatternData.Add("animal_Player0_2", 10);
		mAnimalPlayerPatternData.Add("animal_Player1_2", 49);
		mAnimalPlayerPatternData.Add("animal_Player2_2", 0);
		mAnimalPlayerPatternData.Add("animal_Player3_2", 10);
		mAnimalPlayerPatternData.Add("animal_Player4_2", 50);
		mAnimalPlayerPatternData.Add("animal_Player5_2", 100);
		mAnimalPlayerPatternData.Add("animal_Player6_2", 101);
		mAnimalPlayerPatternData.Add("animal_Player7_2", 149);
		mAnimalPlayerPatternData.Add("animal_Player8_2", 150);
		mAnimalPlayerPatternData.Add("animal_Player9_2", 180);
		mAnimalStatsData.Add("animal_Stats_Min_2", 50.0f);
		mAnimalStatsData.Add("animal_Stats_Max_2", 60.0f);
		// animal_level3
		// 可愛い
		mAnimalPatternData.Add("animal_0Min_3", 20);
		mAnimalPatternData.Add("animal_0Max_3", 70);
		// やさしい
		mAnimalPatternData.Add("animal_1Min_3", 20);
		mAnimalPatternData.Add("animal_1Max_3", 85);
		// つよい
		mAnimalPatternData.Add("animal_2Min_3", 30);
		mAnimalPatternData.Add("animal_2Max_3", 85);
		// すごく強い
		mAnimalPatternData.Add("animal_3Min_3", 40);
		mAnimalPatternData.Add("animal_3Max_3", 95);
		// 化け物
		mAnimalPatternData.Add("animal_4Min_3", 30);
		mAnimalPatternData.Add("animal_4Max_3", 95);
		mAnimalSelfPatternData.Add("animal_Player0_3", 60);
		mAnimalSelfPatternData.Add("animal_Player1_3", 75);
		mAnimalSelfPatternData.Add("animal_Player2_3", 76);
		mAnimalSelfPatternData.Add("animal_Player3_3", 95);
		mAnimalSelfPatternData.Add("animal_Player4_3", 30);
		mAnimalSelfPatternData.Add("animal_Player5_3", 49);
		mAnimalSelfPatternData.Add("animal_Player6_3", 50);
		mAnimalSelfPatternData.Add("animal_Player7_3", 59);
		mAnimalSelfPatternData.Add("animal_Player8_3", 20);
		mAnimalSelfPatternData.Add("animal_Player9_3", 30);
		mAnimalPlayerPatternData.Add("animal_Player0_3", 15);
		mAnimalPlayerPatternData.Add("animal_Player1_3", 49);
		mAnimalPlayerPatternData.Add("animal_Player2_3", 0);
		mAnimalPlayerPatternData.Add("animal_Player3_3", 14);
		mAnimalPlayerPatternData.Add("animal_Player4_3", 50);
		mAnimalPlayerPatternData.Add("animal_Player5_3", 100);
		mAnimalPlayerPatternData.Add("animal_Player6_3", 101);
		mAnimalPlayerPatternData.Add("animal_Player7_3", 149);
		mAnimalPlayerPatternData.Add("animal_Player8_3", 150);
		mAnimalPlayerPatternData.Add("animal_Player9_3", 180);
		mAnimalStatsData.Add("animal_Stats_Min_3", 61.0f);
		mAnimalStatsData.Add("animal_Stats_Max_3", 70.0f);
		// animal_level4
		// 可愛い
		mAnimalPatternData.Add("animal_0Min_4", 50);
		mAnimalPatternData.Add("animal_0Max_4", 80);
		// やさしい
		mAnimalPatternData.Add("animal_1Min_4", 50);
		mAnimalPatternData.Add("animal_1Max_4", 85);
		// つよい
		mAnimalPatternData.Add("animal_2Min_4", 40);
		mAnimalPatternData.Add("animal_2Max_4", 95);
		// すごく強い
		mAnimalPatternData.Add("animal_3Min_4", 50);
		mAnimalPatternData.Add("animal_3Max_4", 100);
		// 化け物
		mAnimalPatternData.Add("animal_4Min_4", 40);
		mAnimalPatternData.Add("animal_4Max_4", 105);
		mAnimalSelfPatternData.Add("animal_Player0_4", 61);
		mAnimalSelfPatternData.Add("animal_Player1_4", 79);
		mAnimalSelfPatternData.Add("animal_Player2_4", 80);
		mAnimalSelfPatternData.Add("animal_Player3_4", 105);
		mAnimalSelfPatternData.Add("animal_Player4_4", 41);
		mAnimalSelfPatternData.Add("animal_Player5_4", 49);
		mAnimalSelfPatternData.Add("animal_Player6_4", 50);
		mAnimalSelfPatternData.Add("animal_Player7_4", 60);
		mAnimalSelfPatternData.Add("animal_Player8_4", 30);
		mAnimalSelfPatternData.Add("animal_Player9_4", 40);
		mAnimalPlayerPatternData.Add("animal_Player0_4", 21);
		mAnimalPlayerPatternData.Add("animal_Player1_4", 55);
		mAnimalPlayerPatternData.Add("animal_Player2_4", 0);
		mAnimalPlayerPatternData.Add("animal_Player3_4", 20);
		mAnimalPlayerPatternData.Add("animal_Player4_4", 56);
		mAnimalPlayerPatternData.Add("animal_Player5_4", 100);
		mAnimalPlayerPatternData.Add("animal_Player6_4", 101);
		mAnimalPlayerPatternData.Add("animal_Player7_4", 149);
		mAnimalPlayerPatternData.Add("animal_Player8_4", 150);
		mAnimalPlayerPatternData.Add("animal_Player9_4", 180);
		mAnimalStatsData.Add("animal_Stats_Min_4", 71.0f);
		mAnimalStatsData.Add("animal_Stats_Max_4", 80.0f);
		// animal_level5
		// 可愛い
		mAnimalPatternData.Add("animal_0Min_5", 50);
		mAnimalPatternData.Add("animal_0Max_5", 90);
		// やさしい
		mAnimalPatternData.Add("animal_1Min_5", 50);
		mAnimalPatternData.Add("animal_1Max_5", 95);
		// つよい
		mAnimalPatternData.Add("animal_2Min_5", 60);
		mAnimalPatternData.Add("animal_2Max_5", 100);
		// すごく強い
		mAnimalPatternData.Add("animal_3Min_5", 60);
		mAnimalPatternData.Add("animal_3Max_5", 110);
		// 化け物
		mAnimalPatternData.Add("animal_4Min_5", 60);
		mAnimalPatternData.Add("animal_4Max_5", 120);
		mAnimalSelfPatternData.Add("animal_Player0_5", 81);
		mAnimalSelfPatternData.Add("animal_Player1_5", 95);
		mAnimalSelfPatternData.Add("animal_Player2_5", 96);
		mAnimalSelfPatternData.Add("animal_Player3_5", 120);
		mAnimalSelfPatternData.Add("animal_Player4_5", 61);
		mAnimalSelfPatternData.Add("animal_Player5_5", 70);
		mAnimalSelfPatternData.Add("animal_Player6_5", 71);
		mAnimalSelfPatternData.Add("animal_Player7_5", 80);
		mAnimalSelfPatternData.Add("animal_Player8_5", 50);
		mAnimalSelfPatternData.Add("animal_Player9_5", 60);
		mAnimalPlayerPatternData.Add("animal_Player0_5", 31);
		mAnimalPlayerPatternData.Add("animal_Player1_5", 60);
		mAnimalPlayerPatternData.Add("animal_Player2_5", 0);
		mAnimalPlayerPatternData.Add("animal_Player3_5", 30);
		mAnimalPlayerPatternData.Add("animal_Player4_5", 100);
		mAnimalPlayerPatternData.Add("animal_Player5_5", 61);
		mAnimalPlayerPatternData.Add("animal_Player6_5", 101);
		mAnimalPlayerPatternData.Add("animal_Player7_5", 149);
		mAnimalPlayerPatternData.Add("animal_Player8_5", 150);
		mAnimalPlayerPatternData.Add("animal_Player9_5", 180);
		mAnimalStatsData.Add("animal_Stats_Min_5", 81.0f);
		mAnimalStatsData.Add("animal_Stats_Max_5", 90.0f);
		// animal_level6
		// 可愛い
		mAnimalPatternData.Add("animal_0Min_6", 60);
		mAnimalPatternData.Add("animal_0Max_6", 100);
		// やさしい
		mAnimalPatternData.Add("animal_1Min_6", 60);
		mAnimalPatternData.Add("animal_1Max_6", 110);
		// つよい
		mAnimalPatternData.Add("animal_2Min_6", 70);
		mAnimalPatternData.Add("animal_2Max_6", 110);
		// すごく強い
		mAnimalPatternData.Add("animal_3Min_6", 70);
		mAnimalPatternData.Add("animal_3Max_6", 120);
		// 化け物
		mAnimalPatternData.Add("animal_4Min_6", 80);
		mAnimalPatternData.Add("animal_4Max_6", 120);
		mAnimalSelfPatternData.Add("animal_Player0_6", 90);
		mAnimalSelfPatternData.Add("animal_Player1_6", 100);
		mAnimalSelfPatternData.Add("animal_Player2_6", 101);
		mAnimalSelfPatternData.Add("animal_Player3_6", 130);
		mAnimalSelfPatternData.Add("animal_Player4_6", 71);
		mAnimalSelfPatternData.Add("animal_Player5_6", 80);
		mAnimalSelfPatternData.Add("animal_Player6_6", 81);
		mAnimalSelfPatternData.Add("animal_Player7_6", 89);
		mAnimalSelfPatternData.Add("animal_Player8_6", 60);
		mAnimalSelfPatternData.Add("animal_Player9_6", 70);
		mAnimalPlayerPatternData.Add("animal_Player0_6", 31);
		mAnimalPlayerPatternData.Add("animal_Player1_6", 80);
		mAnimalPlayerPatternData.Add("animal_Player2_6", 0);
		mAnimalPlayerPatternData.Add("animal_Player3_6", 30);
		mAnimalPlayerPatternData.Add("animal_Player4_6", 100);
		mAnimalPlayerPatternData.Add("animal_Player5_6", 81);
		mAnimalPlayerPatternData.Add("animal_Player6_6", 101);
		mAnimalPlayerPatternData.Add("animal_Player7_6", 149);
		mAnimalPlayerPatternData.Add("animal_Player8_6", 150);
		mAnimalPlayerPatternData.Add("animal_Player9_6", 180);
		mAnimalStatsData.Add("animal_Stats_Min_6", 91.0f);
		mAnimalStatsData.Add("animal_Stats_Max_6", 100.0f);
		// animal_level7
		// 可愛い
		mAnimalPatternData.Add("animal_0Min_7", 70);
		mAnimalPatternData.Add("animal_0Max_7", 110);
		// やさしい
		mAnimalPatternData.Add("animal_1Min_7", 70);
		mAnimalPatternData.Add("animal_1Max_7", 110);
		// つよい
		mAnimalPatternData.Add("animal_2Min_7", 80);
		mAnimalPatternData.Add("animal_2Max_7", 120);
		// すごく強い
		mAnimalPatternData.Add("animal_3Min_7", 80);
		mAnimalPatternData.Add("animal_3Max_7", 140);
		// 化け物
		mAnimalPatternData.Add("animal_4Min_7", 90);
		mAnimalPatternData.Add("animal_4Max_7", 120);
		mAnimalSelfPatternData.Add("animal_Player0_7", 101);
		mAnimalSelfPatternData.Add("animal_Player1_7", 110);
		mAnimalSelfPatternData.Add("animal_Player2_7", 111);
		mAnimalSelfPatternData.Add("animal_Player3_7", 150);
		mAnimalSelfPatternData.Add("animal_Player4_7", 81);
		mAnimalSelfPatternData.Add("animal_Player5_7", 90);
		mAnimalSelfPatternData.Add("animal_Player6_7", 91);
		mAnimalSelfPatternData.Add("animal_Player7_7", 100);
		mAnimalSelfPatternData.Add("animal_Player8_7", 70);
		mAnimalSelfPatternData.Add("animal_Player9_7", 80);
		mAnimalPlayerPatternData.Add("animal_Player0_7", 50);
		mAnimalPlayerPatternData.Add("animal_Player1_7", 90);
		mAnimalPlayerPatternData.Add("animal_Player2_7", 0);
		mAnimalPlayerPatternData.Add("animal_Player3_7", 49);
		mAnimalPlayerPatternData.Add("animal_Player4_7", 91);
		mAnimalPlayerPatternData.Add("animal_Player5_7", 110);
		mAnimalPlayerPatternData.Add("animal_Player6_7", 111);
		mAnimalPlayerPatternData.Add("animal_Player7_7", 149);
		mAnimalPlayerPatternData.Add("animal_Player8_7", 150);
		mAnimalPlayerPatternData.Add("animal_Player9_7", 180);
		mAnimalStatsData.Add("animal_Stats_Min_7", 101.0f);
		mAnimalStatsData.Add("animal_Stats_Max_7", 115.0f);
		// animal_level8
		// 可愛い
		mAnimalPatternData.Add("animal_0Min_8", 80);
		mAnimalPatternData.Add("animal_0Max_8", 125);
		// やさしい
		mAnimalPatternData.Add("animal_1Min_8", 80);
		mAnimalPatternData.Add("animal_1Max_8", 125);
		// つよい
		mAnimalPatternData.Add("animal_2Min_8", 90);
		mAnimalPatternData.Add("animal_2Max_8", 145);
		// すごく強い
		mAnimalPatternData.Add("animal_3Min_8", 100);
		mAnimalPatternData.Add("animal_3Max_8", 150);
		// 化け物
		mAnimalPatternData.Add("animal_4Min_8", 100);
		mAnimalPatternData.Add("animal_4Max_8", 160);
		mAnimalSelfPatternData.Add("animal_Player0_8", 101);
		mAnimalSelfPatternData.Add("animal_Player1_8", 120);
		mAnimalSelfPatternData.Add("animal_Player2_8", 121);
		mAnimalSelfPatternData.Add("animal_Player3_8", 160);
		mAnimalSelfPatternData.Add("animal_Player4_8", 81);
		mAnimalSelfPatternData.Add("animal_Player5_8", 90);
		mAnimalSelfPatternData.Add("animal_Player6_8", 91);
		mAnimalSelfPatternData.Add("animal_Player7_8", 100);
		mAnimalSelfPatternData.Add("animal_Player8_8", 70);
		mAnimalSelfPatternData.Add("animal_Player9_8", 80);
		mAnimalPlayerPatternData.Add("animal_Player0_8", 50);
		mAnimalPlayerPatternData.Add("animal_Player1_8", 100);
		mAnimalPlayerPatternData.Add("animal_Player2_8", 0);
		mAnimalPlayerPatternData.Add("animal_Player3_8", 49);
		mAnimalPlayerPatternData.Add("animal_Player4_8", 101);
		mAnimalPlayerPatternData.Add("animal_Player5_8", 120);
		mAnimalPlayerPatternData.Add("animal_Player6_8", 121);
		mAnimalPlayerPatternData.Add("animal_Player7_8", 149);
		mAnimalPlayerPatternData.Add("animal_Player8_8", 150);
		mAnimalPlayerPatternData.Add("animal_Player9_8", 180);
		mAnimalStatsData.Add("animal_Stats_Min_8", 116.0f);
		mAnimalStatsData.Add("animal_Stats_Max_8", 130.0f);
		// animal_level9
		// 可愛い
		mAnimalPatternData.Add("animal_0Min_9", 90);
		mAnimalPatternData.Add("animal_0Max_9", 160);
		// やさしい
		mAnimalPatternData.Add("animal_1Min_9", 90);
		mAnimalPatternData.Add("animal_1Max_9", 160);
		// つよい
		mAnimalPatternData.Add("animal_2Min_9", 100);
		mAnimalPatternData.Add("animal_2Max_9", 160);
		// すごく強い
		mAnimalPatternData.Add("animal_3Min_9", 101);
		mAnimalPatternData.Add("animal_3Max_9", 180);
		// 化け物
		mAnimalPatternData.Add("animal_4Min_9", 101);
		mAnimalPatternData.Add("animal_4Max_9", 160);
		mAnimalSelfPatternData.Add("animal_Player0_9", 125);
		mAnimalSelfPatternData.Add("animal_Player1_9", 149);
		mAnimalSelfPatternData.Add("animal_Player2_9", 150);
		mAnimalSelfPatternData.Add("animal_Player3_9", 180);
		mAnimalSelfPatternData.Add("animal_Player4_9", 90);
		mAnimalSelfPatternData.Add("animal_Player5_9", 100);
		mAnimalSelfPatternData.Add("animal_Player6_9", 101);
		mAnimalSelfPatternData.Add("animal_Player7_9", 120);
		mAnimalSelfPatternData.Add("animal_Player8_9", 50);
		mAnimalSelfPatternData.Add("animal_Player9_9", 89);
		mAnimalPlayerPatternData.Add("animal_Player0_9", 50);
		mAnimalPlayerPatternData.Add("animal_Player1_9", 100);
		mAnimalPlayerPatternData.Add("animal_Player2_9", 0);
		mAnimalPlayerPatternData.Add("animal_Player3_9", 49);
		mAnimalPlayerPatternData.Add("animal_Player4_9", 101);
		mAnimalPlayerPatternData.Add("animal_Player5_9", 130);
		mAnimalPlayerPatternData.Add("animal_Player6_9", 131);
		mAnimalPlayerPatternData.Add("animal_Player7_9", 149);
		mAnimalPlayerPatternData.Add("animal_Player8_9", 150);
		mAnimalPlayerPatternData.Add("animal_Player9_9", 180);
		mAnimalStatsData.Add("animal_Stats_Min_9", 131.0f);
		mAnimalStatsData.Add("animal_Stats_Max_9", 150.0f);
		//================================
		//HIT Dictionary
		mHitKeyDic.Add("S1", "2.3@");
		// Maps each board area name to a target string ending in '@'. The keys are S, D and T with
		// numbers 1-20, an _out variant for each single, S-BULL, D-BULL, OUT, and "-" whose value
		// is "MISS@". GetTargetKey reads this table without a ContainsKey check, so every area it
		// is asked for must be added here.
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
		mHitKeyDic.Add("OUT", "OUT@");
		mHitKeyDic.Add("-", "MISS@");
		//================================
		//飛行Areaリスト
		char[] sepArrange = { '\r', '\n' };
		// Splitting on '\r' and '\n' as separate separators turns each CRLF break into an extra
		// empty entry. The search loops skip empty entries, so files with either line ending are
		// read the same way.
		mArrangeInfo = OpenOut.text.Split(sepArrange);
		//ミスリスト
		mMissInfo = MissDictionary.text.Split(sepArrange);
		//ミス用スタッツリスト
		mAnimalMissHitData.Add("animal_1_BULL", 90);
		mAnimalMissHitData.Add("animal_1_T", 80);
		mAnimalMissHitData.Add("animal_1_S", 80);
		mAnimalMissHitData.Add("animal_2_BULL", 75);
		mAnimalMissHitData.Add("animal_2_T", 85);
		mAnimalMissHitData.Add("animal_2_S", 70);
		mAnimalMissHitData.Add("animal_3_BULL", 65);
		mAnimalMissHitData.Add("animal_3_T", 80);
		mAnimalMissHitData.Add("animal_3_S", 60);
		mAnimalMissHitData.Add("animal_4_BULL", 55);
		mAnimalMissHitData.Add("animal_4_T", 75);
		mAnimalMissHitData.Add("animal_4_S", 40);
		mAnimalMissHitData.Add("animal_5_BULL", 40);
		mAnimalMissHitData.Add("animal_5_T", 70);
		mAnimalMissHitData.Add("animal_5_S", 30);
		mAnimalMissHitData.Add("animal_6_BULL", 30);
		mAnimalMissHitData.Add("animal_6_T", 65);
		mAnimalMissHitData.Add("animal_6_S", 20);
		mAnimalMissHitData.Add("animal_7_BULL", 25);
		mAnimalMissHitData.Add("animal_7_T", 60);
		mAnimalMissHitData.Add("animal_7_S", 10);
		mAnimalMissHitData.Add("animal_8_BULL", 15);
		mAnimalMissHitData.Add("animal_8_T", 30);
		mAnimalMissHitData.Add("animal_8_S", 5);
		mAnimalMissHitData.Add("animal_9_BULL", 0);
		mAnimalMissHitData.Add("animal_9_T", 0);
		mAnimalMissHitData.Add("animal_9_S", 0);
	}

	/// <summary>
	/// AnimalDataの取得
	/// </summary>
	/// <param name="key"></param>
	/// <returns></returns>
	public int GetAnimalData(string key)
	{
		// Hashtable.ContainsKey throws ArgumentNullException on a null key, so null is screened
		// first and given the same result as a missing key: 0.
		if (key == null) {
			Log.w("there is no this key in dictonary");
			return 0;
		}
		// Example: after InitDictonary, "animal_3Min_2" returns 40, while "animal_3Min_10" is not
		// a key and returns 0.
		if (mAnimalPatternData.ContainsKey(key)) {
			return (int)mAnimalPatternData[key];
		} else {
			Log.w("there is no this key in dictonary");
			return 0;
		}
	}

	/// <summary>
	/// Same lookup rules as GetAnimalData, run against mAnimalSelfPatternData; for example
	/// "animal_Player3_1" returns 75 here.
	/// </summary>
	public int GetAnimalSelfData(string key)
	{
		if (key == null) {
			Log.w("there is no this key in dictonary");
			return 0;
		}
		if (mAnimalSelfPatternData.ContainsKey(key)) {
			return (int)mAnimalSelfPatternData[key];
		} else {
			Log.w("there is no this key in dictonary");
			return 0;
		}
	}

	/// <summary>
	/// AnimalPlayerPatternの取得
	/// </summary>
	/// <param name="key"></param>
	/// <returns></returns>
	public int GetAnimalPlayerPatternData(string key)
	{
		if (key == null) {
			Log.w("there is no this key in dictonary");
			return 0;
		}
		// Calling ToString on a string returns the same value, so the lookup uses the key as
		// given. "animal_Player3_1" returns 10 here, against 75 from GetAnimalSelfData.
		if (mAnimalPlayerPatternData.ContainsKey(key.ToString())) {
			return (int)mAnimalPlayerPatternData[key];
		} else {
			Log.w("there is no this key in dictonary");
			return 0;
		}
	}

	/// <summary>
	/// AnimalStatsの取得
	/// </summary>
	/// <param name="key"></param>
	/// <returns></returns>
	public float GetAnimalStats(string key)
	{
		if (key == null) {
			Log.w("there is no this key in dictonary");
			return 0.0f;
		}
		if (mAnimalStatsData.ContainsKey(key.ToString())) {
			// A missing key gives 0.0f, which lies below every stats band (the lowest starts at
			// 25), so callers can tell a failed lookup from a real band edge.
			return (float)mAnimalStatsData[key];
		} else {
			Log.w("there is no this key in dictonary");
			return 0.0f;
		}
	}

	/// <summary>
	/// MISS_Stats_GET
	/// </summary>
	/// <param name="key"></param>
	/// <returns></returns>
	public int GetAnimalMissHitData(string key)
	{
		if (key == null) {
			Log.w("key null");
			return 0;
		}
		// Example: "animal_8_T" returns 30, and any level outside 1-9 returns 0 through the else
		// branch.
		if (mAnimalMissHitData.ContainsKey(key.ToString())) {
			return (int)mAnimalMissHitData[key];
		} else {
			Log.w("there is no this key in MISS dictonary");
			return 0;
		}
	}

	/// <summary>
	/// HitKeyの取得
	/// </summary>
	public string GetTargetKey(string area)
	{
		// A null area returns "0", a value that does not appear in mHitKeyDic, instead of a target
		// string.
		if (area == null) {
			Log.w("there is no this key in dictonary");
			return "0";
		}
		// S0, D0 and T0 have no entries of their own and are answered with the S1 string, "2.3@".
		if (area == "S0" || area == "D0" || area == "T0") {
			return mHitKeyDic["S1"].ToString();
		} else {
			// Any other area must be a key added by InitDictonary. The Hashtable indexer returns
			// null for an absent key, and calling ToString on that null throws.
			return mHitKeyDic[area].ToString();
		}
	}


	/// <summary>
	/// 飛行エリアHitOut判定
	/// </summary>
	/// <param name="score">点数</param>
	/// <param name="threwDartsCount">飛行回数</param>
	/// <returns></returns>
	public string GetArrangeShotArea(string score, int threwDartsCount)
	{
		// Re-splits OpenOut on every call, so mArrangeInfo always reflects the current asset text.
		char[] sep = { '\r', '\n' };
		mArrangeInfo = OpenOut.text.Split(sep);
		// Dart counts 0, 1 and 2 start the scan at entries 0, 183 and 364 of the split array.
		// Those offsets count the empty entries made by CRLF splitting, so adding or removing
		// lines above them in OpenOut changes which rows are searched.
		switch (threwDartsCount) {
		case 0:
			mArrangeIndex = 0;
			break;
		case 1:
			mArrangeIndex = 183;
			break;
		case 2:
			mArrangeIndex = 364;
			break;
		// Any other count keeps mArrangeIndex from the previous call.
		default:
			break;
		}
		string[] info;
		string arrangeArea = string.Empty;
		for (int i = mArrangeIndex; i < mArrangeInfo.Length; i++) {
			// Comment lines (#), tab-led lines and empty entries are not data rows and are skipped
			// before any column access.
			if ((mArrangeInfo[i].StartsWith("#")) || (mArrangeInfo[i].StartsWith("\t")) || (mArrangeInfo[i] == string.Empty))
				continue;
			// "\t"[0] is the tab character. A matching row needs at least four columns, because
			// columns 1 to 3 are passed on to GetArrengeArea.
			info = mArrangeInfo[i].Split("\t"[0]);
			// The first data row at or after the start offset whose first column equals score is
			// used. The scan runs to the end of the text, so rows after the chosen start section
			// can also match. With no match at all, the result is the empty string.
			if (info[0] == score) {
				arrangeArea = GetArrengeArea(info[1], info[2], info[3]);
				break;
			}
		}
		return arrangeArea;
	}

	/// <summary>
	/// Arrangeエリア取得
	/// </summary>
	/// <param name="one"></param>
	/// <param name="two"></param>
	/// <param name="three"></param>
	/// <returns></returns>
	private string GetArrengeArea(string one, string two, string three)
	{
		// A single space marks an empty candidate column. If only the first column is filled, it
		// is returned; with two filled, each has about a half chance; with three, one gets about
		// 1/2, three about 1/4 and two about 1/4. Example: ("T20", "S20", " ") returns T20 when
		// HalfJudge is true and S20 otherwise. Any other blank pattern, such as an empty first
		// column, returns the empty string.
		string shotArea = string.Empty;
		if (one != " " && two == " " && three == " ") {
			shotArea = one;
		} else if (one != " " && two != " " && three == " ") {
			if (HalfJudge()) {
				shotArea = one;
			} else {
				shotArea = two;
			}
		} else if (one != " " && two != " " && three != " ") {
			if (HalfJudge()) {
				shotArea = one;
			} else if (HalfJudge()) {
				shotArea = three;
			} else {
				shotArea = two;
			}
		}
		return shotArea;
	}

	/// <summary>
	/// 約半分の確率の抽選判定
	/// </summary>
	/// <returns></returns>
	private bool HalfJudge()
	{
		// The int overload of Random.Range excludes its maximum, so draws run from 100 to 998.
		// That range holds 450 even and 449 odd values, so the method returns true (odd) with
		// probability 449/899, just under one half.
		if (UnityEngine.Random.Range(100, 999) % 2 == 0) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Missエリア
	/// </summary>
	/// <param name="area"></param>
	/// <returns></returns>
	public string[] GetMissShotArea(string area)
	{
		// Re-splits MissDictionary on every call and returns the whole tab-split row, area column
		// included, of the first data line whose first column equals area.
		char[] sep = { '\r', '\n' };
		mMissInfo = MissDictionary.text.Split(sep);
		string[] shotArea = new string[15];
		for (int i = 0; i < mMissInfo.Length; i++) {
			if ((mMissInfo[i].StartsWith("#")) || (mMissInfo[i].StartsWith("\t")) || (mMissInfo[i] == string.Empty))
				continue;
			shotArea = mMissInfo[i].Split("\t"[0]);
			// If no row matches, shotArea keeps the columns of the last data line scanned. If no
			// line passed the filter, it is the initial array of 15 null entries.
			if (shotArea[0] == area)
				break;
		}
		return shotArea;
	}

	/// <summary>
	/// 飛行Pattern取得
	/// </summary>
	public List<List<string>> GetAnimalThrowPatternData(string key)
	{
		char[] separater_dir = { '\r', '\n' };
		// The value returned by GJ.GetConfigur for "ZeroOneScore" decides which asset is read.
		// Only exactly 501 selects the 501 asset; any other value selects the 701 one.
		int startScore = GJ.GetConfigur<int>("ZeroOneScore", null);
		if (startScore == 501) {
			mPatternInfo = Animal501ThrowPatternDictionary.text.Split(separater_dir);
		} else {
			mPatternInfo = Animal701ThrowPatternDictionary.text.Split(separater_dir);
		}
		string[] Info = new string[15];
		List<string> patternList = new List<string>();
		Log.i("key:" + key);
		for (int j = 0; j < mPatternInfo.Length; j++) {
			if ((mPatternInfo[j].StartsWith("#")) || (mPatternInfo[j].StartsWith("\t")) || (mPatternInfo[j] == string.Empty))
				continue;
			Info = mPatternInfo[j].Split("\t"[0]);
			// Copies every column of the first matching row, the key column included, then stops
			// searching.
			if (Info[0] == key) {
				foreach (string scores in Info) {
					patternList.Add(scores);
				}
				break;
			}
		}
		// Drops the key column so only scores remain. If no row matched, the list is empty and
		// RemoveAt(0) throws ArgumentOutOfRangeException, so key must name an existing row.
		patternList.RemoveAt(0);
		int index = 0;
		List<List<string>> scorePatternList = new List<List<string>>();
		// Makes one pass per remaining score, and each pass takes up to three consecutive scores
		// starting at index. With six scores, the first two lists hold scores 0-2 and 3-5; after
		// that index is 6, so the remaining four passes add empty lists.
		for (int i = 0; i < patternList.Count; i++) {
			int num = index + 3;
			// When index plus three runs past the end, num is reduced by the list length and ends
			// up below index, so the inner loop does not run. Example: eight scores give lists 0-2
			// and 3-5, and scores 6 and 7 are not placed in any list.
			if (num > patternList.Count) {
				num -= patternList.Count;
			}
			List<string> threeScoreList = new List<string>();
			for (int j = index; j < num; j++) {
				threeScoreList.Add(patternList[j]);
				index++;
			}
			scorePatternList.Add(threeScoreList);
		}
		return scorePatternList;
	}
}
