/*
 * Runs the mode menu. A click on a grid button records the game type in
 * ArrangePracticeTempDataHolder and, for every type but the study, opens the option dialog. The
 * dialog's OnOptionSelected hides the dialog and raises OnGameSelected. StartSelectedGame then
 * calls StartGame on the matching mode controller found in the scene. Each mode's static exit
 * event leads to BackToMenu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TeldaDor;
using UnityEngine;

public class ArrangePracticeMenuController : MonoBehaviour
{
	public event Action OnGameSelected;
	
	public UIGrid buttonGrid;
	
	public ArrangePracticeOptionDialog optionDialog;
	
	/// <summary>
	/// The static exit events are joined here and left in OnDestroy, since a static event would
	/// otherwise keep calling this controller after it is destroyed.
	/// </summary>
	void Awake ()
	{
		OnGameSelected += StartSelectedGame;
		EndlessAdvancedResult.exitEvent += BackToMenu;
		NumberCalculationController.exitEvent += BackToMenu;
		TimeAttackResult.exitEvent += BackToMenu;
		ArrangeStudyController.exitEvent += BackToMenu;
	}

	void OnDestroy ()
	{
		EndlessAdvancedResult.exitEvent -= BackToMenu;
		NumberCalculationController.exitEvent -= BackToMenu;
		TimeAttackResult.exitEvent -= BackToMenu;
		ArrangeStudyController.exitEvent -= BackToMenu;
	}

	void OnEnable ()
	{
		optionDialog.OnOptionSelected += OnOpitonSelected;
	}
	
	void OnDisable ()
	{
		optionDialog.OnOptionSelected -= OnOpitonSelected;
	}
	
	void Start ()
	{
		optionDialog.Hide ();
		
		List<Transform> buttons = buttonGrid.GetChildList ();
		
		for(int i = 0; i < buttons.Count; ++i)
		{
			UIButton button = buttons [i].GetComponent<UIButton> ();
			EventDelegate.Add (button.onClick, OnButtonClick);
		}
	}
	
	/// <summary>
	/// Maps positions 0 to 3 to a name, with 1 and 3 both giving TimeAttack; any other position
	/// gives an empty string.
	/// </summary>
	private string getGameDescription (int position)
	{
		string desc = string.Empty;
		
		switch (position) {
		case 0:
			desc = "ArrangeCalculation";
			break;
		case 1:
			desc = "TimeAttack";
			break;
		case 2:
			desc = "NumberCalculation";
			break;
		case 3:
			desc = "TimeAttack";
			break;
		}
		
		return desc;
	}
	
	/// <summary>
	/// The grid index, taken from child order, decides the mode, so reordering the grid's buttons
	/// changes which mode each one starts. Index 4 skips the dialog and starts at once. Other
	/// indexes set nothing, but the tap sound still plays.
	/// </summary>
	public void OnButtonClick ()
	{
		UIButton button = UIButton.current;
		
		switch (buttonGrid.GetIndex (button.transform)) {
		case 0:
			ArrangePracticeTempDataHolder.GameType = ArrangePractice.GameType.GameTypeEndressMode;
			optionDialog.Show ();
			break;
			
		case 5:
			ArrangePracticeTempDataHolder.GameType = ArrangePractice.GameType.GameTypeAdvancedMode;
			optionDialog.Show ();
			break;
			
		case 1:
			ArrangePracticeTempDataHolder.GameType = ArrangePractice.GameType.GameTypeTimeAtack;
			optionDialog.Show ();
			break;
			
		case 4:
			ArrangePracticeTempDataHolder.GameType = ArrangePractice.GameType.GameTypeArrangeStudy;
			// Raised without a null check; Awake has added StartSelectedGame to it.
			OnGameSelected ();
			break;
			
		case 2:
			ArrangePracticeTempDataHolder.GameType = ArrangePractice.GameType.GameTypeNumberCalculation;
			optionDialog.Show ();
			break;
			
		case 3:
			ArrangePracticeTempDataHolder.GameType = ArrangePractice.GameType.GameTypeTimeAtackNumberCalculation;
			optionDialog.Show ();
			break;
		}
		
		ArrangePracticeDataManager.instance.PlaySE (SE.CoinGameChannel.TopBtnTap);
	}
	
	private void OnOpitonSelected ()
	{
		optionDialog.Hide ();
		OnGameSelected ();
	}
	
	/// <summary>
	/// Starts the mode picked on the menu, once its option is chosen (the study has none).
	/// </summary>
	private void StartSelectedGame ()
	{
		switch (ArrangePracticeTempDataHolder.GameType) {
		case ArrangePractice.GameType.GameTypeEndressMode:
			Mode<EndlessAdvancedController> ().StartGame ();
			break;
		case ArrangePractice.GameType.GameTypeAdvancedMode:
			// Advanced mode uses the same controller as endless mode and adds only the ModeStart
			// call before StartGame.
			Mode<EndlessAdvancedController> ().ModeStart ();
			Mode<EndlessAdvancedController> ().StartGame ();
			break;
		case ArrangePractice.GameType.GameTypeTimeAtack:
			Mode<TimeAttackController> ().StartGame ();
			break;
		case ArrangePractice.GameType.GameTypeNumberCalculation:
			Mode<NumberCalculationController> ().StartGame ();
			break;
		case ArrangePractice.GameType.GameTypeTimeAtackNumberCalculation:
			Mode<TimeAttackNumberCalculationController> ().StartGame ();
			break;
		case ArrangePractice.GameType.GameTypeArrangeStudy:
			Mode<ArrangeStudyController> ().StartGame ();
			break;
		}
	}

	/// <summary>
	/// A mode's back: the mode hides again, as each waits hidden under the menu until its StartGame shows it.
	/// </summary>
	private void BackToMenu ()
	{
		Mode<EndlessAdvancedController> ().gameObject.SetActive (false);
		Mode<TimeAttackController> ().gameObject.SetActive (false);
		Mode<NumberCalculationController> ().gameObject.SetActive (false);
		Mode<TimeAttackNumberCalculationController> ().gameObject.SetActive (false);
		Mode<ArrangeStudyController> ().gameObject.SetActive (false);
	}

	// The scene's mode, shown or hidden (FindObjectsOfTypeAll also returns loaded assets, which have no scene).
	private T Mode<T> () where T : MonoBehaviour
	{
		// First throws InvalidOperationException when no T lives in a loaded scene.
		return Resources.FindObjectsOfTypeAll<T> ().First (m => m.gameObject.scene.name != null);
	}

	/// <summary>
	/// Leaves the menu by loading the UI scene through GM.PM.
	/// </summary>
	public void Back2Home ()
	{
		GM.PM.LoadScene (Conster.SceneName.UI);
	}
}
