/*
 * An OK-only dialog: Show localizes the title using the enum member's name as the key, then
 * animates in; OK animates it out.
 */
using UnityEngine;

public class OKDialog : Dialog<OKDialog> {

	/// <summary>
	/// Member names are used as localization keys, so renaming a member changes the key that is
	/// looked up.
	/// </summary>
	public enum LocalizeKies {
		WrongParams,
		CommunicationError,
		TimeOut,
		RegisterSucceed,
		Blocked,
		ConnectToJaldaNixDialog,
	}

	public UILabel titleLabel;

	public void Show( LocalizeKies localizeKey ) {
		var localize = titleLabel.GetComponent<UILocalize>();
		localize.Localize( localizeKey.ToString() );
		ShowOutBack();
	}
	public void OnOKButtonClicked() {
		DismissInBack();
	}
}
