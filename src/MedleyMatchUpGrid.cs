/*
 * Builds the two match-up panels shown before a medley leg. Awake adds either two doubles windows,
 * for three or more players, or two single windows for players 1 and 2 as grid children. Start
 * slides both in from opposite sides and PlayFrameOutAnimation slides them back out. Both
 * animations touch only the first two children, which is what Awake creates.
 */
using UnityEngine;
using TeldaDor;

/// <summary>
/// MatchUpのウィンドウを表示するクラス
/// </summary>
public class MedleyMatchUpGrid : MonoBehaviour {
    public GameObject singleMatchModeWindowPrefab = null;
    public GameObject doublesMatchModeWindowPrefab = null;
    private UIGrid mGrid = null;

    private void Awake()
    {
        this.mGrid = this.GetComponent<UIGrid>();
        if (GM.GJ.PlayerCount >= 3)
        {
            this.CreateDoublesMatchWindow();
        }
        else
        {
            this.CreateSingleMatchWindow();
        }
    }

    private void Start()
    {
        // Child 0 starts 1000 units left and child 1 1000 units right in local x, easing in with
        // an overshoot over 0.5 seconds.
        for (int childIndex = 0; childIndex < 2; childIndex++)
        {
            float move = 0.0f;
            if (childIndex == 0)
            {
                move = -1000.0f;
            }
            else
            {
                move = 1000.0f;
            }
            GameObject childTransform = this.mGrid.GetChild(childIndex).gameObject;
            iTween.MoveFrom(childTransform, iTween.Hash("x", move, "time", 0.5f,
               "easetype", iTween.EaseType.easeOutBack, "islocal", true));
        }
    }

    /// <summary>
    /// Reverses Start's motion: each child moves to x of -1000 or 1000 in 0.3 seconds with an
    /// easeInBack wind-up.
    /// </summary>
    public void PlayFrameOutAnimation()
    {
        for (int childIndex = 0; childIndex < 2; childIndex++)
        {
            float move = 0.0f;
            if (childIndex == 0)
            {
                move = -1000.0f;
            }
            else
            {
                move = 1000.0f;
            }
            GameObject childTransform = this.mGrid.GetChild(childIndex).gameObject;
            iTween.MoveTo(childTransform, iTween.Hash("x", move, "time", 0.3f,
               "easetype", iTween.EaseType.easeInBack, "islocal", true));
        }
    }

    private void CreateSingleMatchWindow()
    {
        // Player IDs here are one-based, matching GetPlayer.
        for (int i = 1; i <= 2; i++)
        {
            GameObject tempPlayer = NGUITools.AddChild(this.gameObject, this.singleMatchModeWindowPrefab);
            MedleySingleMatchUpWindow tempWindow = tempPlayer.GetComponent<MedleySingleMatchUpWindow>();
            tempWindow.CreateWindow(i);
        }
    }

    private void CreateDoublesMatchWindow()
    {
        for (int i = 1; i <= 2; i++)
        {
            // Doubles windows get no data here; each MedleyDoublesMatchUpWindow fills itself in
            // its own Start from its grid index.
            NGUITools.AddChild(this.gameObject, this.doublesMatchModeWindowPrefab);
        }
    }
}
