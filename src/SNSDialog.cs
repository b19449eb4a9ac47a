/*
 * Shares a screenshot. PopUp captures the screen at the end of the frame into a preview texture
 * and a square copy, then shows the dialog with auto rotation allowed. Dismiss locks
 * landscape-left and hides the dialog. Each share button shows a loading panel and hands the
 * localized message and textures to GM.DBM.
 */
using UnityEngine;
using System.Collections;
using TeldaDor;

public class SNSDialog : MonoSingleton<SNSDialog> {

	public UITexture _Tex_Share;
	public string _ShareMessageKey;


	private Texture2D	mMainTexture = null;
	private Texture2D 	mMainTextureForInstagram = null;

	public UIPanel _Loading;

	#region MonoBehaviour
	void Start() {
		Dismiss();
	}
	#endregion

	IEnumerator CutScreenshot() {
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		// The Instagram texture is a square with the screen width as its side. On a 1920x1080
		// screen the frame is drawn at y = (1920 - 1080) / 2 = 420, leaving 420-pixel bands above
		// and below.
		int height = Screen.width;

		int orHeight = Screen.height;

		// Older captures are destroyed first, so repeated pop-ups don't keep previous textures
		// alive.
		if (mMainTextureForInstagram != null) Object.Destroy(mMainTextureForInstagram);
		if (mMainTexture != null) Object.Destroy(mMainTexture);
		mMainTextureForInstagram = new Texture2D(width, height, TextureFormat.ARGB32, false);
		mMainTextureForInstagram.ReadPixels(new Rect(0.0f, 0.0f, width, orHeight), 0, (height - orHeight) / 2);
		mMainTextureForInstagram.Apply();

		mMainTexture = new Texture2D(width, orHeight, TextureFormat.ARGB32, false);
		mMainTexture.ReadPixels(new Rect(0.0f, 0.0f, width, orHeight), 0, 0);
		mMainTexture.Apply();

		_Tex_Share.mainTexture = mMainTexture;
		NGUITools.SetActive( gameObject, true );
	}

	public void PopUp() {
		// Started on GM.Me because Start leaves this object inactive, and Unity cannot start a
		// coroutine on an inactive object.
		GM.Me.StartCoroutine (CutScreenshot());

		Screen.orientation = ScreenOrientation.AutoRotation;
	}

	public void Dismiss() {
		Screen.orientation = ScreenOrientation.LandscapeLeft;

		NGUITools.SetActive( gameObject, false );
	}

	void ShowLoading() {
		NGUITools.SetActive (_Loading.gameObject, true);
		if (Application.platform == RuntimePlatform.Android) {
			// Hides after 3 s on Android and 2 s on iOS; no hide is scheduled here on other
			// platforms.
			Invoke ("DismissLoading", 3);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Invoke ("DismissLoading", 2);
		}
	}
	void DismissLoading() {
		NGUITools.SetActive (_Loading.gameObject, false);

	}

	public void OnFacebookClick()
	{
		ShowLoading ();
		GM.DBM.FacebookShare(GM.DBM.CheckLanguageData(_ShareMessageKey), mMainTexture);
	}

	public void OnTwitterClick()
	{
		ShowLoading ();
		GM.DBM.TwitterShare(GM.DBM.CheckLanguageData(_ShareMessageKey), mMainTexture);
	}

	public void OnInstagramClick()
	{
		ShowLoading ();
		GM.DBM.InstagramShare(GM.DBM.CheckLanguageData(_ShareMessageKey), mMainTexture, mMainTextureForInstagram);
	}
}
