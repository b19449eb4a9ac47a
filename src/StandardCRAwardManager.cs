/*
 * Records a turn's dart keys in mHitAreaKeyList and asks AwardMovieChecker for an award after each
 * of the first three non-miss darts. It raises achieveAwardEvent with the matching Award.Type.
 * S-BULL and D-BULL hits are counted and reported one event each on a player change. Player
 * changes and round resets clear the turn, and darts are ignored once UIManager reports the game
 * ended.
 */
using System.Collections.Generic;
using UnityEngine;

public class StandardCRAwardManager : MonoSingleton<StandardCRAwardManager>
{
	public static event System.Action<Award.Type, string> achieveAwardEvent;
	public bool Ton80Flag { get; set; }
	public float AwardTime { get; set; }
	private List<string> mHitAreaKeyList;
	private int sBullCount;
	private int dBullCount;
	private void OnEnable()
	{
		DartsManager.changePlayerEvent += ChangePlayerEvent;
		StandardCRRoundReverseManager.resetRoundEvent += ResetRoundEvent;
	}
	private void OnDisable()
	{
		DartsManager.changePlayerEvent -= ChangePlayerEvent;
		StandardCRRoundReverseManager.resetRoundEvent -= ResetRoundEvent;
	}
	private void Awake()
	{
		mHitAreaKeyList = new List<string>();
		Ton80Flag = false;
		sBullCount = 0;
		dBullCount = 0;
	}
	/// <summary>
	/// Clears darts and bull counts but leaves AwardTime and Ton80Flag as they are.
	/// </summary>
	private void ResetRoundEvent()
	{
		mHitAreaKeyList = new List<string>();
		sBullCount = 0;
		dBullCount = 0;
	}
	public void HitDartsEvent(string areaKey)
	{
		if (MonoSingleton<UIManager>.instance.GameEndFlag)
		{
			mHitAreaKeyList = new List<string>();
			Log.i("ゲーム終了");
			return;
		}
		Log.i("当たったKey" + areaKey);
		Log.i("当たった場所" + GBB.ble_nm_dic[areaKey]);
		mHitAreaKeyList.Add(areaKey);
		Log.i("当たった回数" + mHitAreaKeyList.Count);
		// A fourth or later dart, or "MISS@", stops here after being recorded, before bull
		// counting and award checks.
		if (mHitAreaKeyList.Count >= 4 || areaKey == "MISS@")
		{
			Log.i("ミスか4投以上");
			return;
		}
		if (GBB.ble_nm_dic[areaKey] == "S-BULL")
		{
			sBullCount++;
		}
		if (GBB.ble_nm_dic[areaKey] == "D-BULL")
		{
			dBullCount++;
		}
		var awardName = AwardMovieChecker.CheckAward(mHitAreaKeyList);
		switch (awardName)
		{
		// HIGHTON and LOWTON results are ignored.
		case "HIGHTON":
		case "LOWTON":
			break;
		default:
			if (string.IsNullOrEmpty(awardName))
			{
				return;
			}
			Log.i("Awardの名前" + awardName);
			if (awardName == "TON80_data")
			{
				Ton80Flag = true;
			}
			// AwardTime is set only when there is a listener, while PlayedAward runs either way.
			if (achieveAwardEvent != null)
			{
				NotifyPlayAwardEvent(awardName);
				AwardTime = WaitAwardTime(awardName);
			}
			MonoSingleton<StandardCRRoundReverseManager>.instance.PlayedAward();
			break;
		}
	}
	private void NotifyPlayAwardEvent(string movieName)
	{
		switch (movieName)
		{
		case "intheblack":
			achieveAwardEvent(Award.Type.ThreeInTheBlack, movieName);
			break;
		case "HAT_TRICK":
			achieveAwardEvent(Award.Type.HatTrick, movieName);
			break;
		case "TON80_data":
			achieveAwardEvent(Award.Type.TonEighty, movieName);
			// A ton-eighty also reports ThreeInABed, with an empty movie name.
			achieveAwardEvent(Award.Type.ThreeInABed, string.Empty);
			break;
		case "BED":
			achieveAwardEvent(Award.Type.ThreeInABed, movieName);
			break;
		case "white_horse":
			achieveAwardEvent(Award.Type.WhiteHorse, movieName);
			break;
		}
	}
	/// <summary>
	/// Invokes achieveAwardEvent without a null check, so the listed names need a subscriber; other
	/// names do nothing.
	/// </summary>
	public void NotifyPlayCountAwardEvent(string movieName)
	{
		switch (movieName)
		{
		case "5Count":
			achieveAwardEvent(Award.Type.FiveCount, movieName);
			break;
		case "6Count":
			achieveAwardEvent(Award.Type.SixCount, movieName);
			break;
		case "7Count":
			achieveAwardEvent(Award.Type.SevenCount, movieName);
			break;
		case "8Count":
			achieveAwardEvent(Award.Type.EightCount, movieName);
			break;
		case "9Count":
			achieveAwardEvent(Award.Type.NineCount, movieName);
			break;
		}
	}
	/// <summary>
	/// Reports the turn's bulls before the per-turn state is cleared.
	/// </summary>
	private void ChangePlayerEvent()
	{
		if (MonoSingleton<UIManager>.instance.GameEndFlag)
		{
			return;
		}
		BullCheck();
		mHitAreaKeyList = new List<string>();
		AwardTime = 0f;
		Ton80Flag = false;
		sBullCount = 0;
		dBullCount = 0;
	}
	public void BullCheck()
	{
		for (var i = 0; i < sBullCount; i++)
		{
			achieveAwardEvent(Award.Type.SBull, string.Empty);
		}
		for (var i = 0; i < dBullCount; i++)
		{
			achieveAwardEvent(Award.Type.DBull, string.Empty);
		}
	}
	/// <summary>
	/// Returns 9 seconds for TON80_data and 7.5 seconds for any other award.
	/// </summary>
	public float WaitAwardTime(string awardName)
	{
		return awardName switch
		{
			"TON80_data" => 9f,
			_ => 7.5f,
		};
	}
}
