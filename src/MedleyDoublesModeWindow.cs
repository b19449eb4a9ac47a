/*
 * Fills one side of the doubles first-throw selection with its player slots and lets that side be
 * chosen to throw first. Start reads the window's position in the parent UIGrid, so the left
 * window (index 0) takes odd player numbers and the right one (index 1) takes even ones.
 */
using UnityEngine;
using TeldaDor;
public class MedleyDoublesModeWindow : MonoBehaviour
{
	public GameObject batFirstLabelObject;
    public GameObject[] singleMatchModeWindowPrefab;
	public GameObject activeFrameObject;
	public UISprite Frame;


    bool Autohandicap;



    void Start()
    {
		UIGrid myGrid = GetComponentInParent<UIGrid>();
		int index = myGrid.GetIndex(transform);

		Autohandicap = TeldaDor.GM.GJ.GetConfigur<bool>("AutoHandicap");
		if (Autohandicap)
		{
			activeFrameObject.GetComponentInChildren<UISprite>().spriteName = "CorkPurpleFrameDoubles2";
			Frame.spriteName = "PlayerFrameDoubles2";
		}


        batFirstLabelObject.SetActive(false);
		activeFrameObject.SetActive(false);
        int loopmCount = 0;
        // With i at 1, 3 and so on up to PlayerCount, four players give index 0 slots 1 and 3 and
        // index 1 slots 2 and 4, each filling the next entry of singleMatchModeWindowPrefab.
        for (int i = 1; i <= TeldaDor.GM.GJ.PlayerCount; i += 2)
        {
            GameObject obj = singleMatchModeWindowPrefab[loopmCount];
            SingleMatchModeWindow window = obj.GetComponent<SingleMatchModeWindow>();
            switch (index)
            {
                case 0:
                    window.CreateWindow(i);
                    break;
                case 1:
                    // With three players the right side has no fourth player, so its second slot
                    // is left unfilled.
                    if (i == 3 && TeldaDor.GM.GJ.PlayerCount == 3)
                    {
                        continue;
                    }
                    window.CreateWindow(i + 1);
                    break;
            }
            loopmCount++;
        }
    }

    /// <summary>
    /// Clicks are ignored until MedleyReferee reports the roulette finished; after that, this
    /// window's grid index becomes both FirstPlayerId and the stored first team number.
    /// </summary>
    private void OnClick()
    {
        if (MonoSingleton<MedleyReferee>.instance.IsFinishedRoulette)
        {
			TeldaDor.GM.LEDController.TapPlayerSelect (5);
            TeldaDor.GM.Sound.PlaySE(SE.Channel.CORK_SENKOU_SENTAKU);
            BatFirst = true;
            UIGrid myGrid = GetComponentInParent<UIGrid>();
            int index = myGrid.GetIndex(transform);
            MonoSingleton<MedleyReferee>.instance.FirstPlayerId = index;
            TeldaDor.GM.DBM.gameInfo.FirstTeamNumber = MonoSingleton<MedleyReferee>.instance.FirstPlayerId;
        }
    }
    public bool First
    {
        set{ activeFrameObject.SetActive(value);}
    }
    public bool BatFirst
    {
        set{ batFirstLabelObject.SetActive(value);}
    }
}
