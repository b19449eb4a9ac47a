/*
 * Collects the current turn's target hits and shows an award movie once they match a pattern. Only
 * hits that OnirenTargetManager accepts enter the list, and from the third stored hit on, every
 * hit reruns AwardMovieChecker over the whole list. A found award is shown, recorded for the
 * current player and reported to OnirenRoundReverseManager. The list resets on a player change or
 * a round reset, and finishing a turn stops collection.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;

/// <summary>
/// おにれん用の演出を管理するクラス
/// </summary>
public class OnirenAwardManager : MonoBehaviour
{

	private List<string> mHitAreaKeyList;

	private bool mIsPlaying = true;

	void OnEnable ()
	{
		GM.GJ.hitDartsEvent += HitDartsEvent;
		DartsManager.changePlayerEvent += ChangePlayerEvent;	
		DartsManager.finishPlayerTurnEvent += FinishPlayerTurnEvent;
		OnirenRoundReverseManager.resetRoundEvent += ResetRoundEvent;
	}

	void OnDisable ()
	{
		GM.GJ.hitDartsEvent -= HitDartsEvent;
		DartsManager.changePlayerEvent -= ChangePlayerEvent;
		DartsManager.finishPlayerTurnEvent -= FinishPlayerTurnEvent;
		OnirenRoundReverseManager.resetRoundEvent -= ResetRoundEvent;
	}

	void Awake ()
	{
		mHitAreaKeyList = new List<string> ();
	}

	private void ResetRoundEvent ()
	{
		mIsPlaying = true;
		mHitAreaKeyList = new List<string> ();
	}

	private void HitDartsEvent (string areaKey)
	{
		if (!mIsPlaying) {
			return;
		}

		// Hits that are not on target are not stored, but once three are stored they still trigger
		// the check below.
		if (OnirenTargetManager.instance.IsHitTarget (areaKey)) {
			mHitAreaKeyList.Add (areaKey);
		}

		if (mHitAreaKeyList.Count < 3) {
			return;
		}
		
		var awardName = AwardMovieChecker.CheckAward (mHitAreaKeyList);

		if (!string.IsNullOrEmpty (awardName)) {
			MoviePlayerUtil.instance.ShowMovie (awardName);
			Log.i ("movename" + awardName);
			OnirenScoreManager.instance.AddAward (OnirenSceneManager.instance.CurrentPlayerNumber, awardName);
			OnirenRoundReverseManager.instance.PlayedAward ();
		}
	}

	private void ChangePlayerEvent ()
	{
		mIsPlaying = true;
		mHitAreaKeyList = new List<string> ();
	}

	private void FinishPlayerTurnEvent ()
	{
		mIsPlaying = false;
	}
}
