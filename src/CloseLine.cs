/*
 * Places a grid of close-line sprites and switches single lines on or off by child index. Init
 * must run first: it positions the grid, caches its UIGrid and hides every child, and
 * ShowCloseLine and HideCloseLine then index into that cached grid. ShowCloseLine sizes the shown
 * sprite by match mode, online play and player count.
 */
using UnityEngine;

public class CloseLine : MonoSingleton<CloseLine>
{
    /// <summary>
    /// ターゲットマーク用のグリッドインスタンス
    /// </summary>
    UIGrid mGrid;

    public void Init()
    {
        transform.localPosition = new Vector3(0, 307, 0);
        // Online games sit 5 units lower than the default position set just above.
        if (TeldaDor.GM.GJ.OnlineGame)
        {
            transform.localPosition = new Vector3(0, 302, 0);
        }
        //グリッドコンポーネント取得
        mGrid = GetComponent<UIGrid>();

        var childList = mGrid.GetChildList();
        //すべて非表示にする
        foreach (var child in childList)
        {
            child.gameObject.SetActive(false);
        }
    }

    public void ShowCloseLine(int target)
    {
        var targetIndex = target;
        var line = mGrid.GetChild(targetIndex).gameObject;
        line.SetActive(true);
        var lineS = line.GetComponent<UISprite>();

        lineS.width = 397;
        // Width starts at 397. In match mode only online play narrows it to 370. Outside match
        // mode, VS mode returns early with 397, and player counts other than 2, 3 or 4 also keep
        // 397.
        if (TeldaDor.GM.DBM.gameInfo.isMatchMode)
        {
            if (TeldaDor.GM.GJ.OnlineGame)
            {
                lineS.width = 370;
            }
        }
        else
        {
            if (TeldaDor.GM.GJ.IsVSMod)
            {
                return;
            }
            switch (TeldaDor.GM.GJ.PlayerCount)
            {
                case 2:
                    lineS.width = 397;
                    break;
                case 3:
                    lineS.width = 500;
                    // Three players widen the line to 500 and also move the whole grid 40 units
                    // left.
                    this.gameObject.transform.localPosition = new Vector3(-40, 307, 0);
                    break;
                case 4:
                    lineS.width = 585;
                    break;
            }
        }
    }

    public void HideCloseLine(int target)
    {
        var targetIndex = target;
        var line = mGrid.GetChild(targetIndex).gameObject;
        line.SetActive(false);
    }
}
