/*
 * Places and fills the game-name label on Awake. The position depends on the active scene. The
 * text comes from the current game info, or from the medley manager's leg set name in the two
 * medley scenes. The animation methods fade the label out or slide it along local x.
 */
using UnityEngine;

using TeldaDor;

public class GameNameLabel : MonoBehaviour {

	void Awake() {
		#region Position
		string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		// The plain player-select scene keeps the position set on the object in the editor.
		if (sceneName == CommonConstants.SceneName.PlayerSelect.ToString()) {
			//nop;
		} else if (sceneName == CommonConstants.SceneName.MedleyPlayerSelect.ToString()) {
			transform.localPosition = new Vector3(0, 327, 0);
		} else if (sceneName == CommonConstants.SceneName.Result.ToString() || sceneName == CommonConstants.SceneName.MedleyResult.ToString()) {
			transform.localPosition = new Vector3(0, 270, 0);
		} else {
			transform.localPosition = new Vector3(-420, 270, 0);
		}
		#endregion

		var label = GetComponent<UILabel>();
		string gameName = GM.DBM.gameInfo.gameName;
		if (sceneName == CommonConstants.SceneName.MedleyResult.ToString() || sceneName == CommonConstants.SceneName.MedleyPlayerSelect.ToString()) {
			gameName = MonoSingleton<MedleyManager>.instance.legSetName;
		} 
		label.text = gameName;
	}

	#region Animation methods
	public void PlayFadeOutAnimation() {
		// Reaches alpha 0 in 0.1 s with no delay.
		TweenAlpha.Begin(gameObject, 0.1f, 0.0f, 0.0f );
	}
	public void PlayFrameInAnimation() {
		// MoveFrom starts at local x -700 and returns to the current position in 0.2 s;
		// PlayFrameOutAnimation runs the opposite move.
		iTween.MoveFrom(gameObject, iTween.Hash( "x", -700, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear) );
	}

	public void PlayFrameOutAnimation() {
		iTween.MoveTo(gameObject, iTween.Hash( "x", -700, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear) );
	}
	#endregion
}
