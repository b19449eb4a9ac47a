/*
 * Sends a search for the trimmed id typed in; blank or whitespace-only input sends nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroupSearchLayer : MonoBehaviour {
	public Button BtnSearch;
	public InputField InputDranetecId;
	void Start () {
		BtnSearch.onClick.AddListener (onBtnClick);
	}
	void onBtnClick()
	{
		string dranetecId = InputDranetecId.text.Trim ();
		if (dranetecId == string.Empty) {
			return;
		}

		PlayDataNetManager.Instance.requestSearchDranetecId (dranetecId);
	}

	/// <summary>
	/// Hides the panel instead of destroying it, so it can be shown again.
	/// </summary>
	public void onBtnCloseClick(){
		Log.i ("Close");
		gameObject.SetActive (false);
	}
}
