/*
 * Shows the two-line how-to-play page, tidies the screen when a round is reversed, and handles the
 * option menu's player-change button.
 */
using UnityEngine;

public class TwoLineUIManager : UIManager {

    /// <summary>
    /// Paired with OnDisable so the static event never keeps this handler on a disabled manager or
    /// adds it twice.
    /// </summary>
    void OnEnable()
    {
        RoundReverseDialog.roundReverseEvent += RoundReverseEvent;
    }

    void OnDisable()
    {
        RoundReverseDialog.roundReverseEvent -= RoundReverseEvent;
    }

    public override void ShowHowToPlayDialog() {
        HowToPlayDialog.instance.ShowTwoLine();
    }

    void RoundReverseEvent() {
        HidePlayerChangeButton();

        PlayerChangeCutInAnimation.instance.HideThrowDartsAnimation();

        //remove text on flash screen
        RoundResultContainer.instance.ClearAllTest();

    }

    /// <summary>
    /// Changes player first, then closes the menu.
    /// </summary>
    public void OnOptionPlayerChangeButtonClicked()
    {
        DartsManager.instance.ChangePlayer();
        OptionMenuContainer.instance.Hide();
    }

}
