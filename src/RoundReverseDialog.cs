/*
 * Confirms the round reverse. Yes raises roundReverseEvent if it has a subscriber, or otherwise
 * calls GBB.roundrevBtn. It then closes and stops the automatic player-change countdown.
 */
using UnityEngine;
using TeldaDor;

public class RoundReverseDialog : Dialog<RoundReverseDialog> {

	public static event System.Action roundReverseEvent;

	#region Public Method
	public void OnYesButtonClicked() {
		if (roundReverseEvent == null) {
			GBB.roundrevBtn();
		} else {
			roundReverseEvent.Invoke ();
		}
		DismissInBack();
		UIManager.instance.StopCountToAutoChangePlayer();
	}

	public void OnNoButtonClicked() {
		DismissInBack();
	}
	#endregion
}
