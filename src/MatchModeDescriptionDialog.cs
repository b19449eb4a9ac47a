/*
 * A dialog whose OK and close buttons do the same thing: each one calls DismissInBack.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DRAVOVIA.PlayerSelect.UI;

public class MatchModeDescriptionDialog : Dialog<MatchModeDescriptionDialog>
{
	public CheckBox checkBox;
	
	public void OnOKButtonClicked()
	{
		DismissInBack();
	}
	
	public void OnCloseButtonClicked()
	{
		DismissInBack();
	}
}
