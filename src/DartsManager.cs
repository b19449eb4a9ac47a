/*
 * Central point for turn and round notifications and for the sound and animation played on a hit.
 * Each public method raises the matching static event. Each one checks for subscribers first, so
 * raising an event with none attached does nothing. Static events keep their subscribers beyond
 * any one instance, so listeners must detach themselves, as the ones shown do in OnDisable.
 * PlayCricketSound does nothing at all while OverKillSoundFlag is set.
 */
using UnityEngine;
using System;
using TeldaDor;

public class DartsManager : MonoSingleton<DartsManager>
{
	public static event Action changePlayerEvent;

	public static event Action changeRoundEvent;

	public static event Action finishPlayerTurnEvent;

	public static event Action roundReverseEvent;

    /// <summary>
    /// ダーツ音をスキップするかどうか
    /// 別な音がかかって欲しい時 trueにしておく
    /// </summary>
    public bool OverKillSoundFlag {
        get;
        set;
    }

    public override void OnInitialize()
    {

    }

	/// <summary>
	/// プレイヤーが変わったときに実行
	/// </summary>
	public void ChangePlayer ()
	{
		// The movie is hidden before subscribers run, so they start with no movie on screen.
		MoviePlayerUtil.instance.HideMovie ();
		if (changePlayerEvent != null) {
			changePlayerEvent ();
		}
	}

	/// <summary>
	/// ラウンドが変わったときに実行
	/// </summary>
	public void ChangeRound ()
	{
		if (changeRoundEvent != null) {
			changeRoundEvent.Invoke ();
		}
	}

	/// <summary>
	/// ラウンド反転時に実行
	/// </summary>
	public void RoundReverse ()
	{
		if (roundReverseEvent != null) {
			roundReverseEvent.Invoke ();
		}
	}

	/// <summary>
	/// プレイヤーのターンが終了した時に実行
	/// </summary>
	public void FinishPlayerTurn ()
	{
		if (finishPlayerTurnEvent != null) {
			finishPlayerTurnEvent.Invoke ();
		}
	}

	public void PlayHitDartsEffect (string areaKey)
	{
		var boardStateName = GBB.ble_nm_dic [areaKey];
		Log.i (boardStateName);
		if (boardStateName == "S-BULL") {
			UIManager.instance.PlayBullAnimation ();
			GM.Sound.PlaySE (SE.Channel.OUTER_BULL, true);
		} else if (boardStateName == "D-BULL") {
			UIManager.instance.PlayDBullAnimation ();
			GM.Sound.PlaySE (SE.Channel.INNER_BULL, true);
		} else if (boardStateName == "T20") {
			GM.Sound.PlaySE (SE.Channel.TRIPLE, true);
			UIManager.instance.PlayTwentyTripleAnimation ();
		} else if (boardStateName == "OUT" || boardStateName == "-") {
			GM.Sound.PlaySE (SE.Channel.CRICKET_OUT, true);
		} else if (boardStateName.Contains ("S")) {
			GM.Sound.PlaySE (SE.Channel.SINGLE, true);
		} else if (boardStateName.Contains ("D")) {
			GM.Sound.PlaySE (SE.Channel.DOUBLE, true);
		} else if (boardStateName.Contains ("T")) {
			GM.Sound.PlaySE (SE.Channel.TRIPLE, true);
		}
	}

	public void PlayCricketSound (string area, StandardCricket.ScoreStyle ScoreStyle)
	{
        if (OverKillSoundFlag) {
            return;
        }

		// A Close score plays the close sound whatever area was hit, bulls included.
		if (ScoreStyle == StandardCricket.ScoreStyle.Close) {
			GM.Sound.PlaySE (SE.Channel.CRICKET_CLOSE, true);
		} else {
			if (area == "S-BULL") {
				UIManager.instance.PlayBullAnimation ();
				GM.Sound.PlaySE (SE.Channel.OUTER_BULL, true);
			} else if (area == "D-BULL") {
				UIManager.instance.PlayDBullAnimation ();
				GM.Sound.PlaySE (SE.Channel.INNER_BULL, true);
			} else if (area == "T20") {
				// T20 uses the cricket triple channel here, but the plain triple channel in
				// PlayHitDartsEffect.
				GM.Sound.PlaySE (SE.Channel.CRICKET_TRIPLE, true);
				UIManager.instance.PlayTwentyTripleAnimation ();
			} else if (area == "OUT" || area == "-") {
				GM.Sound.PlaySE (SE.Channel.CRICKET_OUT, true);
			} else if (area.Contains ("S")) {
				GM.Sound.PlaySE (SE.Channel.CRICKET_SINGLE, true);
			} else if (area.Contains ("D")) {
				GM.Sound.PlaySE (SE.Channel.CRICKET_DOUBLE, true);
			} else if (area.Contains ("T")) {
				GM.Sound.PlaySE (SE.Channel.CRICKET_TRIPLE, true);
			}
		}
	}
}
