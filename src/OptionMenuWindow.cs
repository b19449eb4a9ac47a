/*
 * Slides the menu along local x. Awake parks it at 820, Show eases it to 330, and Hide eases it
 * back, then sends HideWindowEventFinished to the parent object.
 */
using UnityEngine;

public class OptionMenuWindow : MonoBehaviour {
	void Awake() {
		transform.localPosition = new Vector3(820, -20, 0);
	}

	public void Show() {
		iTween.MoveTo(gameObject, iTween.Hash( "x", 330, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true ) );
	}

	public void Hide() {
		iTween.MoveTo(gameObject, iTween.Hash( "x", 820, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true, "oncompletetarget", transform.parent.gameObject, "oncomplete", "HideWindowEventFinished" ) );
	}
}
