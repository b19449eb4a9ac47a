/*
 * Keeps one OnirenResult per player, indexed from 0, holding score, awards, failed targets and
 * kept-round count. Dart hits add to the current player's score. Round reset and reverse events,
 * subscribed in OnEnable and removed in OnDisable, undo what the round recorded. SetResult hands
 * the array to ResultManager.
 */
using UnityEngine;

public class OnirenScoreManager : MonoSingleton<OnirenScoreManager>
{
	private OnirenResult[] mOnirenResultArray;

	private void OnEnable()
	{
		TeldaDor.GM.GJ.hitDartsEvent += HitDartsEvent;
		OnirenRoundReverseManager.resetRoundEvent += ResetRoundEvent;
		OnirenSceneManager.reverseRoundEvent += ReverseRoundEvent;
	}

	private void OnDisable()
	{
		TeldaDor.GM.GJ.hitDartsEvent -= HitDartsEvent;
		OnirenRoundReverseManager.resetRoundEvent -= ResetRoundEvent;
		OnirenSceneManager.reverseRoundEvent -= ReverseRoundEvent;
	}

	public override void OnInitialize()
	{
		// Sized from GBB.player_num, so every 0-based player index must be below that count.
		mOnirenResultArray = new OnirenResult[GBB.player_num];
		for (int i = 0; i < mOnirenResultArray.Length; ++i)
			mOnirenResultArray[i] = new OnirenResult();
	}

	public void SetResult()
	{
		ResultManager.instance.OnirenResultArray = mOnirenResultArray;
	}

	public void AddAward(int playerIndex, string awardName)
	{
		var onirenResult = mOnirenResultArray[playerIndex];
		onirenResult.AddAward(awardName);
	}

	public void AddFailedTarget(int playerIndex, string failedTargetName)
	{
		var onirenResult = mOnirenResultArray[playerIndex];

		onirenResult.FailedTargetList.Add(failedTargetName);
	}

	public void IncrementKeepRoundCount(int playerIndex)
	{
		var onirenResult = mOnirenResultArray[playerIndex];

		onirenResult.KeepRoundCount++;
	}

	private void HitDartsEvent(string areaKey)
	{
		// Darts after the third, and hits outside the current target area, add no score.
		if (OnirenSceneManager.instance.ThrewDartsCount > 3)
			return;

		if (!OnirenTargetManager.instance.IsHitTarget(areaKey))
			return;

		DartsManager.instance.PlayHitDartsEffect(areaKey);

		int score = GBB.ble_pnt_dic[areaKey];
		
		Log.i("score " + score);
		
		var onirenResult = mOnirenResultArray[OnirenSceneManager.instance.CurrentPlayerNumber];

		onirenResult.Score += score;

		int playerIndex = OnirenSceneManager.instance.CurrentPlayerNumber;

		// The score window uses 1-based player numbers.
		int playerNumber = playerIndex + 1;

		PlayerScoreWindowGrid.instance.SetPlayerScoreText(playerNumber, "" + onirenResult.Score);
	}

	private void ResetRoundEvent()
	{
		int playerIndex = OnirenSceneManager.instance.CurrentPlayerNumber;

		OnirenResult onirenResult = mOnirenResultArray[playerIndex];

		// Undoes the round using values recorded by OnirenRoundReverseManager: the score gained,
		// plus the last award and the last failed target if one was taken.
		onirenResult.Score -= OnirenRoundReverseManager.instance.GotScore;

		if (OnirenRoundReverseManager.instance.IsPlayedAward)
		{
			onirenResult.AwardList.RemoveAt(onirenResult.AwardList.Count - 1);
		}

		if (OnirenRoundReverseManager.instance.IsMissTaken)
		{
			onirenResult.FailedTargetList.RemoveAt(onirenResult.FailedTargetList.Count - 1);
		}

		int playerNumber = playerIndex + 1;

		PlayerScoreWindowGrid.instance.SetPlayerScoreText(playerNumber, "" + onirenResult.Score);
	}
	
	private void ReverseRoundEvent()
	{
		// A reverse first does the same reset for the current player, then also takes one kept
		// round from the player index that NextActivePlayerNumber returns for the current player.
		ResetRoundEvent();

		int playerIndex = OnirenSceneManager.instance.CurrentPlayerNumber;

		int previousPlayerIndex = OnirenLifeManager.instance.NextActivePlayerNumber(playerIndex);

		var onirenResult = mOnirenResultArray[previousPlayerIndex];

		onirenResult.KeepRoundCount--;
	}
}
