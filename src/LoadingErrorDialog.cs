/*
 * A dialog whose OK button ends the application through Application.Quit.
 */
using UnityEngine;

using TeldaDor;
using DRAVOVIA.Game.UI.Nomal;

public class LoadingErrorDialog : Dialog<LoadingErrorDialog> {

	public void OnOKButtonClicked() {
		Application.Quit();
	}
}
