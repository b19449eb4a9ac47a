/*
 * Holds one player's state for this game: score, ship life, bonus and combo counters, destroy
 * count, and a grid of hit keys. The key grid is indexed by 1-based round and throw and sized from
 * the judge's maximum round and throw counts at construction. Score, ship life, combo and destroy
 * count each have a Cache and a Reverse call. Cache takes a snapshot of the value and Reverse
 * restores it, so the snapshot must be taken before any change an undo should roll back.
 */
using UnityEngine;
using System.Collections.Generic;

public class PairatesGBPlayer
{
	private List<string[]> mKeyInRound = new List<string[]> ();

	public int Score = 0;
	public bool BounusModeFlag = false;
	public bool BounusRoundFlagCache = false;
	public bool ShowBounusMode = false;//for bonus mode
	public int BonusRound = 0;
	public int ResetScore = 0;
	public int ResetTarget = 0;
	public bool ShowEntryAnimation = false;
	public int DestroyCount = 0;
	private int DestroyCountCahce = 0;
	private int ShipLife = 0;
	private int ShipLifeCache =0;
	public bool DestroyFlag = false;

	public int BonusRoundCount = 0;
	public int BonusScore = 0;
	public int BonusCombo = 0;
	private int BonusComboCache = 0;


	public PairatesGBPlayer ()
	{
		Init ();
	}

	public List<string[]> mRoundKeyList {
		get{ return mKeyInRound; }
	}

	private void Init ()
	{
		// The combo is reset to 2 and then cached, so an undo before any hit restores 2.
		BonusRound = BonusRoundCount = BonusScore = DestroyCount = Score = 0;
		ResetBonusCombo ();
		CacheBonusCombo ();
		CacheDestoyCount ();


		mRoundKeyList.Clear ();
		BounusModeFlag = false;
		ShowEntryAnimation = false;
		ShowBounusMode = false;
		BounusRoundFlagCache = false;

		// Each round starts as an array of nulls, which readers treat as throws not yet made.
		for (int i = 0; i < TeldaDor.GM.GJ.MaxRound; ++i) {
			string[] keys = new string[TeldaDor.GM.GJ.MaxThrow];
			mRoundKeyList.Add (keys);
		}

		SetShipLife ();
		CacheShipLife ();

	}
		
	public void SetShipLife()
	{
		// Life is topped up by 200 only once it has run out, and any overkill is kept: -30 becomes
		// 170. At construction, 0 becomes 200.
		if(GetShiplife()<=0)
		{
			ShipLife = ShipLife+200;
		}
		Log.e("Setshiplife:" + ShipLife);
	}
	public void DamageShip(int damage)
	{
		ShipLife -= damage;
		Log.e ("Damageshiplife:" + ShipLife);
	}
	public int GetShiplife()
	{
		return ShipLife;
	}

	public void CacheShipLife()
	{
		ShipLifeCache = ShipLife;
	}
	public void ReverseShipLife()
	{
		ShipLife = ShipLifeCache;
	}

	public void AddKeyList (int round, int throwCount, string key)
	{
		// Round and throw are 1-based. Values outside the grid throw index errors.
		mRoundKeyList [round - 1] [throwCount - 1] = key;
	}

	public List<string> GetKeys (int round)
	{
		List<string> list = new List<string> ();
		for (int count = 1; count <= TeldaDor.GM.GJ.MaxThrow; count++) {
			list.Add (GetKey (round, count));
		}
		return list;
	}

	public string GetKey (int round, int gThrow)
	{
		// A round past the grid returns null instead of failing, but the throw index is still
		// checked by the array.
		if (round <= mRoundKeyList.Count) {
			return mRoundKeyList [round - 1] [gThrow - 1];
		} else {
			return null;
		}
	}

	public void ResetRound (int round)
	{
		mRoundKeyList [round - 1] = new string[TeldaDor.GM.GJ.MaxThrow];
	}

	public void CacheScore ()
	{
		ResetScore = Score;

	}
	public void ReverseScore ()
	{
		Score = ResetScore;
	}

	public void SetBonusRound()
	{
		if (!BounusModeFlag) {
			return;
		}

		// Applies only while bonus mode is flagged. For example, BonusRound 5 leaves 7 bonus
		// rounds.
		BonusRoundCount = 12 - BonusRound;
		Log.w (BonusRoundCount + ":round=12 - " + BonusRound);
	}

	public void CacheBonusCombo()
	{
		BonusComboCache = BonusCombo;
	}
		
	public void ResetBonusCombo()
	{
		BonusCombo = 2;
	}

	public void AdditionCombo(){
		BonusCombo++;
		// The combo never goes above 25.
		if (BonusCombo >= 25) {
			BonusCombo = 25;
		}
	}
	public void ReverseCombo()
	{
		BonusCombo = BonusComboCache;
	}

	public void ResetMode()
	{
		// The bonus mode flag goes back to its cached value and the bonus round counter restarts
		// at 0.
		BounusModeFlag = BounusRoundFlagCache;
		BonusRound = 0;
	}

	public void AdditionDestroyCount()
	{
		DestroyCount++;
		DestroyFlag = true;
	}
	public void CacheDestoyCount()
	{
		DestroyCountCahce = DestroyCount;
	}
	public void ReverseDestroyCount()
	{
		DestroyCount = DestroyCountCahce;
	}

}
