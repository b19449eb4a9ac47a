/*
 * Lets the player pick soft or hard darts and toggle the split bull, writing each choice into
 * ArrangePracticeTempDataHolder. Buttons 0 and 1 set the option and raise OnOptionSelected, which
 * the menu controller uses to close the dialog and start the game. Any other button only flips
 * IsSeparateBull and its sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArrangePracticeOptionDialog : MonoBehaviour
{
	public event Action OnOptionSelected;
	
	public UIGrid buttonGrid;
	
	void Start ()
	{
		// get buttons
		List<Transform> buttons = buttonGrid.GetChildList ();
		
		// obtain button name arrary
		string[] optionStrings = ArrangePracticeConstants.GAME_OPTION_NAMES;
		// Both arrays are read by button position, so each needs at least as many entries as the
		// grid has children.
		string[] optionLString = ArrangePracticeConstants.GAME_OPTION_LOCALIZATION_KEY;
		
		// loop button list
		for (int i = 0; i < buttons.Count; i++) {
			string title = optionStrings [i];
			// get uibutton component
			UIButton button = buttons [i].GetComponent<UIButton> ();
			
			// title
			UILabel titlelabel = button.transform.Find (ArrangePracticeConstants.MENU_BUTTON_LABEL_OBJECT_NAME)
					.GetComponent<UILabel> ();

			UILocalize descl = button.transform.Find (ArrangePracticeConstants.MENU_BUTTON_DESCRIPTION_OBJECT_NAME)
					.GetComponent<UILocalize> ();
			descl.Localize(optionLString[i]);
			
			
			// add callback method to onclick delegate 
			EventDelegate.Add (button.onClick, OnButtonClick);
		}
	}
	
	void OnButtonClick ()
	{
		UIButton button = UIButton.current;
		
		switch (buttonGrid.GetIndex (button.transform)) {
		case 0:
			ArrangePracticeTempDataHolder.GameOption = ArrangePractice.GameOption.GameOptionSoftMode;
			OnOptionSelected ();
			break;
			
		case 1:
			ArrangePracticeTempDataHolder.GameOption = ArrangePractice.GameOption.GameOptionHardMode;
			OnOptionSelected ();
			break;
			
		default:
			// The clicked sprite marks the flag as on, and the normal sprite marks it as off.
			if(ArrangePracticeTempDataHolder.IsSeparateBull)
			{
				ArrangePracticeTempDataHolder.IsSeparateBull = false;
				button.normalSprite = ArrangePracticeConstants.MENU_BUTTON_NORMAL_SPRITE_NAME;
			}
			else
			{
				ArrangePracticeTempDataHolder.IsSeparateBull = true;
				button.normalSprite = ArrangePracticeConstants.MENU_BUTTON_CLICKED_SPRITE_NAME;
			}
			break;
		}
		// Every button, the toggle included, plays the decision sound.
		ArrangePracticeDataManager.instance.PlaySE (SE.CoinGameChannel.SoftHardDecision);
	}
	
	public void Show ()
	{
		gameObject.SetActive (true);
	}
	
	public void Hide ()
	{
		gameObject.SetActive (false);
	}
}
