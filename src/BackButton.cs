/*
 * Pins the back button to a fixed local position and forwards clicks to
 * UIManager.OnBackButtonClicked.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		transform.localPosition = new Vector3 (-509, 279, 0.0f);
	}

	void OnClick() {
    MonoSingleton<UIManager>.instance.OnBackButtonClicked();
  }
}
