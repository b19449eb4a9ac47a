/*
 * Mission UI for hit-target missions. Reset picks a title by mission number and builds one
 * TargetItem per list entry. Hit marks the item for the current throw, and Clear and Miss show the
 * result sprite with its sound.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;

public class HitTarget : FunMissionGame {
    public UILabel _Titlelabel;
    public UISprite _GameResult;
    public UIGrid _Grid;
    public GameObject _Bull;
    public TargetItem _TargetItem;

    List<TargetItem> mTargetItemList;
    List<string> mHitTargetList;

    bool mBullMode;
    UIWidget mwidget;

    // Use this for initialization
    void Start() {

    }

    /// <summary>
    /// Numbers 1 to 5 choose the title, and 3 and 5 set bull mode, in which Hit ignores throws.
    /// Number 5 shows the bull object instead of the title and is visible at once. The others stay
    /// transparent until AddItem and Reposition have run, 0.1 s apart.
    /// </summary>
    public override void Reset(int number, List<string> List) {

        mwidget = GetComponent<UIWidget>();
        mwidget.alpha = 0f;

        mTargetItemList = new List<TargetItem>();
        mHitTargetList = List;

        // Unity applies Destroy at the end of the frame, so the delayed AddItem and Reposition run
        // after the old items are gone.
        foreach (Transform child in _Grid.GetChildList()) {
            Destroy(child.gameObject);
        }
        mBullMode = false;
        _Bull.SetActive(false);
        _Titlelabel.gameObject.SetActive(true);
        switch (number) {
            case 1:
                _Titlelabel.text = "3 HIT SINGLE";
                break;
            case 2:
                _Titlelabel.text = "2 HIT DOUBLE";
                break;
            case 3:
                mBullMode = true;
                _Titlelabel.text = "1 HIT TRIPLE";
                break;
            case 4:
                _Titlelabel.text = "1 SINGLE \n1 DOUBLE 1 TRIPLE";
                break;
            case 5:
                _Titlelabel.text = "1 HIT BULL";
                break;
        }
        if (number != 5) {
            Invoke("AddItem", 0.1f);
        }
        else {
            mBullMode = true;
            _Titlelabel.gameObject.SetActive(false);
            _Bull.SetActive(true);
            mwidget.alpha = 1f;
        }
        _GameResult.alpha = 0;
    }
    void AddItem() {
        for (int i = 0; i < mHitTargetList.Count; i++) {
            GameObject obj = NGUITools.AddChild(_Grid.gameObject, _TargetItem.gameObject);
            mTargetItemList.Add(obj.GetComponent<TargetItem>());
            mTargetItemList[i].SetItem(mHitTargetList[i]);
        }
        Invoke("Reposition", 0.1f);
    }

    void Reposition() {
        _Grid.Reposition();
        mwidget.alpha = 1f;
    }

    public override void Hit(string area, int gThrow) {
        if (mBullMode)
            return;
        // gThrow is 1-based: the second dart marks mTargetItemList[1] with ok.
        mTargetItemList[gThrow - 1].Hit("ok");
    }

    public override void Clear() {
        base.Clear();

        // In bull mode the result shows at once; otherwise it appears 0.3 s later.
        if (mBullMode) {
            ShowClearLing();
        }
        else {
            Invoke("ShowClearLing", 0.3f);
        }
    }

    void ShowClearLing() {
        _GameResult.alpha = 1f;
        GM.Sound.PlaySE(SE.Channel.Funmission_Success, true);
        _GameResult.spriteName = "CorrectAnswer";
    }

    public override void Miss() {
        _GameResult.alpha = 1f;
        GM.Sound.PlaySE(SE.Channel.Funmission_Miss, true);
        _GameResult.spriteName = "IncorrectAnswer";
    }
}
