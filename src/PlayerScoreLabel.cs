/*
 * Wraps the UILabel on the same object. Score writes the label text directly. PlayScoreAnimation
 * counts the shown number up or down to a target, one step every 0.01 seconds.
 */
using System;
using UnityEngine;
using System.Collections;

public class PlayerScoreLabel : MonoBehaviour {

	private UILabel mLabel;

	void Awake ()
	{
		mLabel = this.GetComponent<UILabel> ();
	}

    public string Score {
		set { 
			
			mLabel.text = value;}
	}
	
	IEnumerator PlayScoreAnimation(string afterScoreString)
	{
		// Both strings must parse as integers, or Convert.ToInt32 throws. Going from 120 to 125
		// takes five steps.
		int beforeScore = Convert.ToInt32(mLabel.text);
		int afterScore = Convert.ToInt32(afterScoreString);
		
		if(beforeScore < afterScore){
			while(beforeScore < afterScore)
			{
				beforeScore ++;
				mLabel.text = beforeScore.ToString();
				yield return new WaitForSeconds(0.01f);
			}
		}else{
			while(beforeScore > afterScore)
			{
				beforeScore --;
				mLabel.text = beforeScore.ToString();
				yield return new WaitForSeconds(0.01f);
			}
		}
	}

}
