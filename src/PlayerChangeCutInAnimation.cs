/*
 * Plays a cut-in that names the next player. Play scales in the remove-darts object with a first
 * sound and hides it after one second. After two seconds it shows the throw-darts object with the
 * player name and a second sound. startAnimationEvent fires when Play runs and
 * finishAnimationEvent fires when the throw-darts object appears. While enabled, the component
 * hides the throw-darts object when a dart hit is reported.
 */
using UnityEngine;

public class PlayerChangeCutInAnimation : MonoSingleton<PlayerChangeCutInAnimation> {

    //通知用デリゲート
    public static event System.Action startAnimationEvent;

    public static event System.Action finishAnimationEvent;

	public bool IsAnimal { get; set; }
    public GameObject removeDartsObject;
    public GameObject throwDartsObject;
    public UILabel playerNameLabel;
    public UILocalize nameLabel;
    string mPlayerName;

    /// <summary>
    /// Duration of ShowObject's scale-in: Play sets 0.8 seconds for the first object, and
    /// ShowThrowDartsObject sets 0.1 seconds before its own show.
    /// </summary>
    float showtime = 0f;

    void OnEnable ()
    {
        // Subscribing here and unsubscribing in OnDisable means only an enabled instance reacts to
        // hits.
        TeldaDor.GM.GJ.hitDartsEvent += HitDartsEvent;
    }

    void OnDisable ()
    {
        TeldaDor.GM.GJ.hitDartsEvent -= HitDartsEvent;
    }

	/// <summary>
    /// OnInitialize ()メソッド
    /// 初期化
    /// </summary>
	public override void OnInitialize()
	{
        removeDartsObject.SetActive (false);
        throwDartsObject.SetActive (false);
		IsAnimal = false;
    }

    public void Play (string playerName, bool finalRound)
    {
        mPlayerName = playerName;
        showtime = 0.8f;
        // For these six game modes the first sound is played with false as its second argument,
        // and for every other mode with true.
        if (TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.SPIDER_GAME || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.PIRATES || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.HIDE_AND_SEEK || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.SHOOT_FORCE || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.MULTIPLE_CRICKET || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.FUN_MISSION) {
            TeldaDor.GM.Sound.PlaySE (SE.Channel.PLAYER_CHANGE_BUTTON_1, false);
        } else {
            TeldaDor.GM.Sound.PlaySE (SE.Channel.PLAYER_CHANGE_BUTTON_1, true);
        }

        ShowObject (removeDartsObject);

        // Invoke finds these methods by name, so renaming either of them gives no compile error.
        Invoke ("HideRemoveDartsObject", 1.0f);
        Invoke ("ShowThrowDartsObject", 2.0f);

        if (startAnimationEvent != null)
           startAnimationEvent ();
    }

    void HitDartsEvent (string areaKey)
    {
        // Hits that arrive before the throw-darts object is shown change nothing.
        if (throwDartsObject.activeSelf) {
            HideThrowDartsAnimation ();
        }
    }

    void HideRemoveDartsObject ()
    {
        removeDartsObject.SetActive (false);
    }

    void ShowObject (GameObject targetObject)
    {
        targetObject.SetActive (true);
        iTween.ScaleFrom (targetObject, iTween.Hash ("scale", new Vector3 (0.8f, 0.8f, 0.8f), "time", showtime, "easetype", iTween.EaseType.linear));
    }

    void ShowThrowDartsObject ()
    {
        // This is set before ShowObject so that the throw-darts object scales in over 0.1 seconds.
        showtime = 0.1f;
        TeldaDor.GM.Sound.PlaySE (SE.Channel.PLAYER_CHANGE_BUTTON_2, true);
        removeDartsObject.SetActive (false);
        playerNameLabel.text = mPlayerName;
        ShowObject (throwDartsObject);

        if (finishAnimationEvent != null)
            finishAnimationEvent ();
    }

    public void HideThrowDartsAnimation ()
    {
        throwDartsObject.SetActive (false);
    }
}
