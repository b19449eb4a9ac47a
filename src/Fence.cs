/*
 * Shows or hides the object by toggling its UISprite's enabled flag, leaving the GameObject
 * active.
 */
using UnityEngine;

using TeldaDor;

public class Fence : MonoBehaviour {

	public void Show() {
		GetComponent<UISprite>().enabled = true;
	}
	public void Hide() {
		GetComponent<UISprite>().enabled = false;
	}
}
