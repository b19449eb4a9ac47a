/*
 * Runs the timed banner shown when the turn passes to another player. ShowUp writes the player's
 * nickname and schedules two steps by name: the remove-darts prompt at 0.1 s, which pauses the
 * game judge, hides itself at 1.1 s and resumes the game at 2.1 s, and the throw-darts prompt at 2
 * s, which stays up until CloseDown or Init hides both objects.
 */
using DRAVOVIA.Game.UI;
using TeldaDor;
using UnityEngine;
using static TeldaDor.GameJudge;
using DRAVOVIA.Game;

/// <summary>
/// Class For Handle Socket RotationPlayerChange UI.
/// </summary>
public class Panel_RotationPlayerChange : BaseGamePlayerChangeboard
{
    public GameObject _RemoveDartsObject;
    public GameObject _ThrowDartsObject;
    public UILabel _Lab_PlayerName;

    private void Start()
    {
    }

    public override void Init()
    {
        HideRemoveDartsObject();
        HideThrowDartsObject();
    }

    public override void ShowUp(GBPlayer player)
    {
        // Invoke finds the method by its string name, so renaming any scheduled method means
        // changing these strings too.
        Invoke("ShowRemoveDartsObject", 0.1f);
        HideThrowDartsObject();
        _Lab_PlayerName.text = player.PlayerEntiy.nickname;
        Invoke("ShowThrowDartsObject", 2f);
    }

    public override void CloseDown()
    {
        HideRemoveDartsObject();
        HideThrowDartsObject();
    }

    private void ShowRemoveDartsObject()
    {
        // Once the game is over nothing is paused, so no resume is scheduled either.
        if (GM.GJ.IsOver)
            return;
        GM.GJ.PauseGame();
        GM.Sound.PlaySE(SE.Channel.PLAYER_CHANGE_BUTTON_1, false);
        NGUITools.SetActive(_RemoveDartsObject, true);
        iTween.ScaleFrom(_RemoveDartsObject,
                        iTween.Hash("scale", new Vector3(0.8f, 0.8f, 0.8f),
                        "time", 0.8f,
                        "easetype", iTween.EaseType.linear));
        // Dropping a pending hide lets a repeated show keep the object up for a full second.
        if (IsInvoking("HideRemoveDartsObject"))
            CancelInvoke("HideRemoveDartsObject");
        Invoke("HideRemoveDartsObject", 1f);
        Invoke("ResumeGame", 2f);
    }

    public void HideRemoveDartsObject()
    {
        NGUITools.SetActive(_RemoveDartsObject, false);
    }

    public void ResumeGame()
    {
        GM.GJ.ResumeGame();
    }

    private void ShowThrowDartsObject()
    {
        NGUITools.SetActive(_ThrowDartsObject, true);
        GM.Sound.PlaySE(SE.Channel.PLAYER_CHANGE_BUTTON_2, true);
        iTween.ScaleFrom(_ThrowDartsObject,
                                iTween.Hash("scale", new Vector3(0.8f, 0.8f, 0.8f),
                                "time", 0.1f,
                                "easetype", iTween.EaseType.linear));
    }

    public void HideThrowDartsObject()
    {
        NGUITools.SetActive(_ThrowDartsObject, false);
    }
}
