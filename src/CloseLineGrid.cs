/*
 * Shows and hides one close-line sprite per cricket target, each a child of an NGUI grid. The
 * child is picked by casting the StandardCricket.Target value to an int. OnInitialize places the
 * grid and deactivates every child, so no line shows until ShowCloseLine is called. ShowCloseLine
 * activates the child and sets its width from match mode or the player count. HideCloseLine only
 * deactivates the child and does not undo any width or position change.
 */
using TeldaDor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Cricketのクローズラインを制御するクラス。
/// </summary>
public class CloseLineGrid : MonoSingleton<CloseLineGrid>
{
    private UIGrid mGrid;
    /// <summary>
    /// Set after the one-player Translate so the grid moves only once per initialization;
    /// OnInitialize clears it again.
    /// </summary>
    private bool mSinglePlayerShifted;

    public override void OnInitialize()
    {
        string n = SceneManager.GetActiveScene().name;
        // Every scene starts at y 265, and the StandardCricket scene overrides this with y 310;
        // the scene name is compared with the enum member's ToString.
        transform.localPosition = new Vector3 (0, 265, 0);
        if (n == CommonConstants.SceneName.StandardCricket.ToString())
        {
            transform.localPosition = new Vector3(0, 310, 0);
        }
        mSinglePlayerShifted = false;
        mGrid = GetComponent<UIGrid>();
        List<Transform> list = mGrid.GetChildList();
        foreach (Transform n2 in list)
        {
            n2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// クローズラインを表示する。
    /// </summary>
    /// <param name="target">表示するクローズラインのエリア</param>
    public void ShowCloseLine(StandardCricket.Target target)
    {
        // The target's integer value is the child index, so the grid's children must be in the
        // same order as the Target enum.
        int childIndex = (int)target;
        GameObject targetMarker = mGrid.GetChild(childIndex).gameObject;
        targetMarker.SetActive(true);

        UISprite sprite = targetMarker.GetComponent<UISprite>();
        // In match mode every line is 340 wide whatever the player count; player counts outside 1
        // to 4 leave the width unchanged.
        if (TeldaDor.GM.DBM.gameInfo.isMatchMode)
        {
            sprite.width = 340;
        }
        else
        {
            switch (GBB.player_num)
            {
                case 1:
                    sprite.width = 200;
                    // Translate moves the grid only the first time a line is shown, so the shift
                    // is applied once.
                    if (!mSinglePlayerShifted)
                    {
                        transform.Translate(-0.2f, 0, 0);
                        mSinglePlayerShifted = true;
                    }
                    break;
                case 2:
                    sprite.width = 340;
                    break;
                case 3:
                    sprite.width = 450;
                    // Three players also get an absolute position on every call, which replaces
                    // the position set in OnInitialize, including the 310 used in the
                    // StandardCricket scene.
                    transform.localPosition = new Vector3(-40, 265, 0);
                    break;
                case 4:
                    sprite.width = 500;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// クローズラインを隠す。
    /// </summary>
    /// <param name="target">隠すクローズラインのエリア</param>
    public void HideCloseLine(StandardCricket.Target target)
    {
        int childIndex = (int)target;
        GameObject targetMarker = mGrid.GetChild(childIndex).gameObject;
        targetMarker.SetActive(false);
    }
}
