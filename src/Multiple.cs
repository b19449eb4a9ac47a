/*
 * Shows a Multiple fun-mission board. Reset takes a count and a list of area numbers, lays out the
 * grid from the GridSetting entry for that count, and adds one AreaItem per number in steps
 * delayed by Invoke. The widget stays hidden until the grid is repositioned. Hits mark the
 * matching items, and Clear and Miss show the result sprite with a sound.
 */
using System.Collections.Generic;
using UnityEngine;
using DRAVOVIA;

public class Multiple : FunMissionGame
{
    public AreaItem _AreaItem;
    public UIGrid _Grid;
    public GridPosition[] GridSetting;
    private List<AreaItem> mItemList;
    private int mMultipleNumber { get; set; }
    private int mMultipleNumberindex { get; set; }
    private List<int> mMultipleAreaList;
    public UISprite _GameResult;
    private UIWidget mwidget;
    private int fontsize;
    private int itembgsize;
    private void Start()
    {

    }

    public override void Reset(int number, List<int> List)
    {
        mwidget = this.GetComponent<UIWidget>();
        // Kept invisible until Reposition sets alpha back to 1.
        mwidget.alpha = 0;

        mMultipleAreaList = List;
        mMultipleNumber = number;
        // GridSetting is indexed by count - 3, so a count of 3 uses entry 0 and 5 uses entry 2;
        // the count must be at least 3 and within the array.
        mMultipleNumberindex = mMultipleNumber - 3;

        // Unity's Destroy takes effect at the end of the frame, so the new items are added 0.1 s
        // later and are not mixed with these in the child list.
        foreach (Transform t in _Grid.GetChildList())
        {
            UnityEngine.Object.Destroy(t.gameObject);
        }

        _Grid.cellWidth = _Grid.cellHeight = GridSetting[mMultipleNumberindex].Cell;

        _Grid.maxPerLine = GridSetting[mMultipleNumberindex].Limit;

        _Grid.gameObject.transform.localPosition = new Vector3(0, GridSetting[mMultipleNumberindex].Position, 0);
        fontsize = GridSetting[mMultipleNumberindex].fontsize;
        itembgsize = GridSetting[mMultipleNumberindex].itembgsize;
        mItemList = new List<AreaItem>();
        _GameResult.alpha = 0;

        this.Invoke("AddAreaItem", 0.1f);
    }

    private void AddAreaItem()
    {
        // mItemList is rebuilt on every Reset, so item i always carries list number i.
        for (int i = 0; i < mMultipleAreaList.Count; i++)
        {
            GameObject item = NGUITools.AddChild(_Grid.gameObject, _AreaItem.gameObject);
            mItemList.Add(item.GetComponent<AreaItem>());
            mItemList[i].SetItem(mMultipleAreaList[i], fontsize, itembgsize);
        }

        this.Invoke("Reposition", 0.1f);
    }

    private void Reposition()
    {
        _Grid.Reposition();

        mwidget.alpha = 1;
    }

    /// <summary>
    /// Compares the area text with each item's number, so "17" marks item 17, and every matching
    /// item is hit.
    /// </summary>
    public override void Hit(string area, int gThrow)
    {
        foreach (AreaItem t in mItemList)
        {
            if (area == t._Number.ToString())
            {
                t.HitArea();
            }
        }
    }

    public override void Clear()
    {
        base.Clear();
        _GameResult.alpha = 1;
        TeldaDor.GM.Sound.PlaySE(SE.Channel.Funmission_Success, true);
        _GameResult.spriteName = "CorrectAnswer";
    }

    public override void Miss()
    {
        _GameResult.alpha = 1;
        TeldaDor.GM.Sound.PlaySE(SE.Channel.Funmission_Miss, true);
        _GameResult.spriteName = "IncorrectAnswer";
    }

    /// <summary>
    /// Holds the layout for one count: cell size, items per line, grid y position, and item font
    /// and background sizes with their defaults.
    /// </summary>
    [System.Serializable]
    public class GridPosition
    {
        public int Cell;
        public int Limit;
        public int itembgsize = 140;
        public int fontsize = 75;
        public int Position = 195;
    }
}
