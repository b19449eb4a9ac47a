/*
 * Sets the attached sprite animation to loop continuously at 15 frames per second, with snap
 * turned off.
 */
using UnityEngine;

[RequireComponent(typeof(UISpriteAnimation))]

public class CrownAnimation : MonoBehaviour {
	UISpriteAnimation mSpriteAnimation; 

	// Use this for initialization
	void Awake () {
		// 初期化 
		mSpriteAnimation = GetComponent<UISpriteAnimation>(); 
		mSpriteAnimation.loop = true; 
		mSpriteAnimation.snap = false; 
		mSpriteAnimation.framesPerSecond = 15;
	}
}
