/*
 * Shows or hides the medley option panel; only closing plays the top-page button sound.
 */
using UnityEngine;
using TeldaDor;

public class Panel_Medley : AirPanel
{

    public UIPanel MedleyOption;

    public void CloseOption()
    {
        GM.Sound.PlaySE(SE.Channel.TOP_PAGE_BUTTON, true);
        MedleyOption.gameObject.SetActive(false);
    }

    public void OpenOption()
    {
        MedleyOption.gameObject.SetActive(true);
    }
}
