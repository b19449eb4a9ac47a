/*
 * Singleton that stores a snapshot of the previous round so a round can be undone. The snapshot
 * holds a players-by-7 grid of cloned marks, the round count and the current player number.
 * OnInitialize sizes the grid by GBB.player_num, and DoublesModeCache replaces it with two rows.
 * NotifyPreCacheEvent raises a static event so that listeners can push their state in through the
 * PreCache methods.
 */
using System;
using TeldaDor;
using UnityEngine;

/// <summary>
/// ラウンドを戻すための前回の状態を一時的にキャッシュしておくクラス、Disableで破棄
/// </summary>
public class StandardCRRonudReverseCache : MonoSingleton<StandardCRRonudReverseCache>
{
	public static event Action preCacheEvent;

	public CRTargetMark[,] TargetMarkArray
	{
        get;
		private set;
	}

	public int RoundCount
	{
		get;
		private set;
	}

	public int PlayerNumber
	{
		get;
		private set;
	}

	public override void OnInitialize()
	{
		// Seven mark slots per player row.
		TargetMarkArray = new CRTargetMark[GBB.player_num,7];

		for (int i = 0; i < GBB.player_num; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				TargetMarkArray[i,j] = new CRTargetMark();
			}
		}

		// Starts at round 1 until PreCacheRoundCount overwrites it.
		RoundCount = 1;
	}

    public void DoublesModeCache()
    {
        TargetMarkArray = new CRTargetMark[2, 7];

        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                TargetMarkArray[i, j] = new CRTargetMark();
            }
        }
    }

	public void NotifyPreCacheEvent()
	{
		if (preCacheEvent != null)
		{
			preCacheEvent();
		}
	}

	/// <summary>
	/// Expects both this grid and markArray to have GBB.player_num rows of 7.
	/// </summary>
	public void PreCacheMark(CRTargetMark[,] markArray)
	{
		for (int i = 0; i < GBB.player_num; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				// Each mark is cloned so later changes to the live marks do not alter the
				// snapshot.
				TargetMarkArray[i,j] = markArray[i,j].Clone();
				Log.i(i + "番目の" + j + "のマーク数は" + TargetMarkArray[i,j].MarkCount.ToString());
				Log.i(i+ "番目の"+ j+ "スコアタイプは" + TargetMarkArray[i,j].ScoreStyle.ToString());
			}
		}
	}

	/// <summary>
	/// Always copies two rows; this pairs with the two-row grid made by DoublesModeCache.
	/// </summary>
	public void DoublesPreCacheMark(CRTargetMark[,] markArray)
	{
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				TargetMarkArray[i, j] = markArray[i, j].Clone();
				Log.i(i + "番目の" + j + "のマーク数は" + TargetMarkArray[i, j].MarkCount.ToString());
				Log.i(i + "番目の" + j + "スコアタイプは" + TargetMarkArray[i, j].ScoreStyle.ToString());
			}
		}
	}

	public void PreCacheRoundCount(int roundCount)
	{
		RoundCount = roundCount;
	}

	public void PreCachePlayerNumber(int currentPlayerNumber)
	{
		PlayerNumber = currentPlayerNumber;
	}
}
