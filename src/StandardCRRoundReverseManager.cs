/*
 * Singleton that tracks per-turn flags (award played, turn finished, round changed) and a GotScore
 * value, driven by DartsManager and dialog events while enabled. A player change clears all of
 * them. A round-reverse request raises resetRoundEvent, hides the player-change button for three
 * cricket variants, and then clears the flags.
 */
using System;
using TeldaDor;
using UnityEngine;

public class StandardCRRoundReverseManager : MonoSingleton<StandardCRRoundReverseManager>
{
	public static event Action resetRoundEvent;

	public bool IsPlayedAward
	{
		get;
		private set;
	}

	public bool IsPlayerTurnFinished
	{
		get;
		private set;
	}

	public bool IsChangedRound
	{
		get;
		private set;
	}

	public int GotScore
	{
		get;
		private set;
	}

	private void OnEnable()
	{
		// Subscriptions are paired with removals in OnDisable so that re-enabling does not
		// register handlers twice.
		RoundReverseDialog.roundReverseEvent += RoundReverseEvent;
		DartsManager.changePlayerEvent += ChangePlayerEvent;
		DartsManager.finishPlayerTurnEvent += FinishedPlayerTurnEvent;
		DartsManager.changeRoundEvent += ChangeRoundEvent;
	}

	private void OnDisable()
	{
		RoundReverseDialog.roundReverseEvent -= RoundReverseEvent;
		DartsManager.changePlayerEvent -= ChangePlayerEvent;
		DartsManager.finishPlayerTurnEvent -= FinishedPlayerTurnEvent;
		DartsManager.changeRoundEvent -= ChangeRoundEvent;
	}

	private void RoundReverseEvent()
	{
		Log.i("ラウンドリセット開始");
		NotifyResetRoundEvent();
	}

	private void FinishedPlayerTurnEvent()
	{
		IsPlayerTurnFinished = true;
	}

	private void ChangePlayerEvent()
	{
		ClearParams();
	}

	private void ChangeRoundEvent()
	{
		IsChangedRound = true;
	}

	/// <summary>
	/// アワードを取っていた時
	/// </summary>
	public void PlayedAward()
	{
		IsPlayedAward = true;
	}

	public void ClearGotScore()
	{
		GotScore = 0;
	}

	private void NotifyResetRoundEvent()
	{
		// Listeners run before ClearParams, so they still see this turn's flags and score.
		if (resetRoundEvent != null)
		{
			resetRoundEvent();
		}

		// Games other than the three listed get no button change.
		switch (GM.DBM.gameInfo.game)
		{
			case GameInfo.Game.CUT_THORAT:
				CutThroatUIManager.GetInstance.HidePlayerChangeButton();
				break;
			case GameInfo.Game.HIDDEN_CRICKET:
                HiddenCRUIManager.GetInstance.HidePlayerChangeButton();
			    break;
			case GameInfo.Game.HIDDEN_CUT_THORAT:
                HiddenCutThroatUIManager.GetInstance.HidePlayerChangeButton();
			    break;
		}


		ClearParams();
	}

	private void ClearParams()
	{
		GotScore = 0;
		IsPlayedAward = false;
		IsPlayerTurnFinished = false;
		IsChangedRound = false;
	}
}
