/*
 * Plays a sound, and for bulls and triple twenty also an animation, for each dart hit while a turn
 * is live. mIsPlaying is cleared when a turn finishes and set again on a player change or a round
 * reverse, so hits between the end of a turn and the next player are ignored. Detaching in
 * OnDisable keeps the static events from calling a disabled instance.
 */
using UnityEngine;
using System;
using TeldaDor;

/// <summary>
/// ダーツが当ったときの音を管理するクラス
/// </summary>
public class BoardManager : MonoSingleton<BoardManager> {

	bool mIsPlaying = true;

	void OnEnable ()
	{
		GM.GJ.hitDartsEvent += HitDartsEvent;
		DartsManager.finishPlayerTurnEvent += FinishPlayerTurnEvent;
		DartsManager.changePlayerEvent += ChangePlayerEvent;
		RoundReverseDialog.roundReverseEvent += RoundReverseEvent;
	}

	void OnDisable ()
	{
		GM.GJ.hitDartsEvent -= HitDartsEvent;
		DartsManager.finishPlayerTurnEvent -= FinishPlayerTurnEvent;
		DartsManager.changePlayerEvent -= ChangePlayerEvent;
		RoundReverseDialog.roundReverseEvent -= RoundReverseEvent;
	}

	private void HitDartsEvent (string areaKey)
	{
		if (!mIsPlaying) {
			return;
		}
		PlaySound (areaKey);
	}

	private void FinishPlayerTurnEvent ()
	{
		mIsPlaying = false;
	}

	private void ChangePlayerEvent ()
	{
		// A player change also hides any award movie still on screen.
		MoviePlayerUtil.instance.HideMovie ();
		mIsPlaying = true;
	}

	private void RoundReverseEvent ()
	{
		mIsPlaying = true;
	}

	/// <summary>
	/// ボードに刺さったときの音を演奏する
	/// </summary>
	private void PlaySound (string areaKey)
	{
		// Two-line battle mode plays no hit sound here.
		if (GM.DBM.gameInfo.game == GameInfo.Game.TWO_LINE_BATTLE) {
			return;
		}
		var boardStateName = GBB.ble_nm_dic [areaKey];
		Log.i (boardStateName);
		// The exact bull and T20 names are tested before the letter tests, since S-BULL contains S
		// and D-BULL contains D.
		if (boardStateName == "S-BULL") {
			UIManager.instance.PlayBullAnimation ();
			GM.Sound.PlaySE (SE.Channel.OUTER_BULL, true);
		} else if (boardStateName == "D-BULL") {
			UIManager.instance.PlayDBullAnimation ();
			GM.Sound.PlaySE (SE.Channel.INNER_BULL, true);
		} else if (boardStateName == "T20") {
			GM.Sound.PlaySE (SE.Channel.TRIPLE, true);
			UIManager.instance.PlayTwentyTripleAnimation ();
		} else if (boardStateName.Contains ("S")) {
			GM.Sound.PlaySE (SE.Channel.SINGLE, true);
		} else if (boardStateName.Contains ("D")) {
			GM.Sound.PlaySE (SE.Channel.DOUBLE, true);
		} else if (boardStateName.Contains ("T")) {
			GM.Sound.PlaySE (SE.Channel.TRIPLE, true);
		}
	}
}
