/*
 * Shows one throw in a result slot. The active flag of fullSprite alone marks the slot as used, so
 * SetText fills the slot and SetBlank frees it again.
 */
using UnityEngine;

public class ArrangePracticeScoreCircle : MonoBehaviour
{
	public UISprite fullSprite;
	
	public UILabel scoreLabel;
	
	void Start ()
	{
		SetBlank ();
	}
	
	public void SetBlank ()
	{
		fullSprite.gameObject.SetActive (false);
		scoreLabel.gameObject.SetActive (false);
	}
	
	public void SetText (string text)
	{
		fullSprite.gameObject.SetActive (true);
		scoreLabel.gameObject.SetActive (true);
		
		scoreLabel.text = text;
	}
	
	public bool IsBlank ()
	{
		if (fullSprite.gameObject.activeSelf) {
			return false;
		} else {
			return true;
		}
	}
}
