/*
 * Replays a non-looping 15 fps sprite animation from its first frame every two seconds, and
 * PlayFrameOutAnimation slides the object down to local y -400 over 0.3 seconds, easing in with a
 * back motion.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UISpriteAnimation))]
public class CorkButton : MonoBehaviour 
{
	private UISpriteAnimation mSpriteAnimation;
	
	void Awake()
	{
		mSpriteAnimation = GetComponent<UISpriteAnimation>();
		mSpriteAnimation.loop = false;
		mSpriteAnimation.snap= false;
		mSpriteAnimation.framesPerSecond= 15;
	}
	
	private IEnumerator Start()
	{
		while (true)
		{
			mSpriteAnimation.ResetToBeginning();
			yield return new WaitForSeconds(2);	
		}
		
	}
	
	public void PlayFrameOutAnimation()
	{
		iTween.MoveTo(
			gameObject,
			iTween.Hash(
				"y",-400,
				"islocal",true,
				"time",0.3f,
				"easetype",iTween.EaseType.easeInBack));
	}

}
