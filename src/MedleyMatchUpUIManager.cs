/*
 * Runs the match-up screen shown before a medley's first leg. Start reads the handicap flag, plays
 * the main music, shows a leg-count sprite matching the medley name, resets the shared leg counter
 * to 0, renames the game for the first leg and picks a background. A coroutine then waits three
 * seconds and starts the fade-out, whose callback stops the music and loads the scene named in
 * GM.DBM.gameInfo.
 */
using UnityEngine;
using System.Collections;
using TeldaDor;

/// <summary>
/// MedleyMatchUp管理クラス
/// </summary>
public class MedleyMatchUpUIManager : MonoBehaviour
{
    public UISprite LegSprite = null;
	public Texture[] _BGImage;
	public UITexture _BG;

	private bool Autohandicap;
    private string mLoadLevelName;
	private void Start () {

		Autohandicap = GM.GJ.GetConfigur<bool>("AutoHandicap");
       
        GM.Sound.PlayBGM(BGM.Channel.Main);

        // Only the three medley names set a sprite; any other name leaves LegSprite as it is.
        switch (GM.DBM.gameInfo.gameName)
        {
            case "3LEG MEDLEY":
                this.LegSprite.spriteName = "3leg";
                break;
            case "5LEG MEDLEY":
                this.LegSprite.spriteName = "5leg";
                break;
            case "7LEG MEDLEY":
                this.LegSprite.spriteName = "7leg";
                break;
        }


        //ﾚｸﾞ数ﾘｾｯﾄ
        MedleyManager.instance.LegCount = 0;
        // ゲームのSceneNameをセットする
        this.SetSceneName();
		SwitchBG (Autohandicap);

        // ShowMatchUp アニメーション
        StartCoroutine(ShowMatchUpAnimation());

	}

    /// <summary>
    /// GMにゲームのシーン名を登録するメソッド
    /// </summary>
    private void SetSceneName()
    {
        // The key built is "medley_index1", which holds the first leg's type.
        string nextLeg = GM.GJ.GetConfigur<string>("medley_index" + 1.ToString());

        switch (nextLeg)
        {
            // Each 01 variant sets the target score and a PPR value: 501 gives 100, 701 gives 140,
            // 901 gives 180 and 1101 gives 220, each being the score divided by five and rounded
            // down.
            case "medley_type_01_501":                
                GM.DBM.gameInfo.gameName = GM.DBM.CheckLanguageData("ZeroOneGame") + " 501";
                GM.GJ.AddConfigur("ZeroOneScore" ,501, false);
                GM.GJ.AddConfigur("ZeroOnePPR", 100, false);

                break;
            case "medley_type_01_701":
                GM.DBM.gameInfo.gameName = GM.DBM.CheckLanguageData("ZeroOneGame") + " 701";
                GM.GJ.AddConfigur("ZeroOneScore", 701, false);
                GM.GJ.AddConfigur("ZeroOnePPR", 140, false);
                break;
            case "medley_type_01_901":
                GM.DBM.gameInfo.gameName = GM.DBM.CheckLanguageData("ZeroOneGame") + " 901";
                GM.GJ.AddConfigur("ZeroOneScore", 901, false);
                GM.GJ.AddConfigur("ZeroOnePPR", 180, false);
                break;
            case "medley_type_01_1101":
                GM.DBM.gameInfo.gameName = GM.DBM.CheckLanguageData("ZeroOneGame") + " 1101";
                GM.GJ.AddConfigur("ZeroOneScore", 1101, false);
                GM.GJ.AddConfigur("ZeroOnePPR", 220, false);
                break;
            // Any other type, cricket included, gets the localized STANDARDCR name and leaves the
            // ZeroOne settings unchanged.
            default:
                GM.DBM.gameInfo.gameName = GM.DBM.CheckLanguageData("STANDARDCR");
                break;
        }



    }

    /// <summary>
    /// フェードアウトが終了したあとに呼ばれるメソッド
    /// </summary>
    private void FadeOutAnimationFinished()
    {
        GM.Sound.StopBGM();
        // Loads the scene already stored in gameInfo.sceneName; SetSceneName changes only
        // gameName, not the scene.
        this.mLoadLevelName = GM.DBM.gameInfo.sceneName.ToString();
        GM.PM.LoadScene(this.mLoadLevelName);
    }

    /// <summary>
    /// ShowMatchUpアニメーションをスタートする
    /// </summary>
    /// <returns>IEnumeratorのコルーチン</returns>
    private IEnumerator ShowMatchUpAnimation()
    {
        // The match-up panels stay on screen for three seconds before the fade starts.
        yield return new WaitForSeconds(3.0f);
        this.PlayExitAnimation();
    }
		
	/// <summary>
	/// 画面を遷移する際に使用するフェードアウトを流すメソッド
	/// </summary>
	private void PlayExitAnimation()
	{
		FadeOutContainer.instance.StartFadeOut(this.FadeOutAnimationFinished);
	}

	/// <summary>
	/// Index 1 is used with handicap and 0 without, so _BGImage needs at least two entries.
	/// </summary>
	private void SwitchBG(bool handicap)
	{
		if (handicap) {
			this._BG.mainTexture = _BGImage [1];
		} else {
			this._BG.mainTexture = _BGImage [0];
		}
	}
}
