/*
 * Replays a one-shot sprite animation at random intervals. Awake sets it to play at 13 frames per
 * second without looping, and Start then loops forever.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UISpriteAnimation))]

public class CameraFrameAnimation : MonoBehaviour {
	UISpriteAnimation mSpriteAnimation; 

	// Use this for initialization
	void Awake () {
		// 初期化 
		mSpriteAnimation = GetComponent<UISpriteAnimation>(); 
		mSpriteAnimation.loop = false; 
		mSpriteAnimation.snap = false; 
		mSpriteAnimation.framesPerSecond = 13;
	}

	// Use this for initialization
	IEnumerator Start () {
		while (true) {
			//2から4秒に一度再生する
			float rand = Random.Range(2f,4f);
			// Each pass waits a random 2 to 4 seconds. The reset then plays the animation once
			// more, because loop is off.
			yield return new WaitForSeconds(rand);
			mSpriteAnimation.ResetToBeginning();
		}
	}	
}
