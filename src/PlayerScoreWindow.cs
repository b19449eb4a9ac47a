using UnityEngine;

public class PlayerScoreWindow : PlayerScoreWindowBase {

	// Use this for initialization
	void Start () {
		// Sets the background on Start.
		SetBackGround ();
	}
}
