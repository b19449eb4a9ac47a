/*
 * Dialog where OK and close both dismiss it the same way, through DismissInBack.
 */
using UnityEngine;

public class SingleModeDescriptionDialog : Dialog<SingleModeDescriptionDialog>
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
