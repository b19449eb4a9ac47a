/*
 * Drives a find-the-animal mission panel whose windows are paired by index with area labels. Reset
 * restores every window and label and records the safe index, and Clear and Miss then mark a
 * single window with a new sprite and a sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class FindAnAnimal : FunMissionGame
{
    public UISprite[] _Window;

    public UILabel[] _arealabel;

    private int safeBombindex;

    #region AnalyseArea

    public List<string> _Arealist = new List<string>();

    #endregion

    private UIWidget mwidget;
    public int _HitIndex;

    private void Start()
    {
    }

    public override void Reset(int safe)
    {
        mwidget = GetComponent<UIWidget>();
        // Alpha stays at zero while sprites and texts change, and returns to 1 at the end of
        // Reset.
        mwidget.alpha = 0;

        foreach (var go in _Window)
        {
            go.spriteName = "Nomal";
            go.MakePixelPerfect();
        }

        var i = 0;
        foreach (var rs in _arealabel)
        {
            rs.gameObject.SetActive(true);
            // Labels take area names by position, so _Arealist needs at least as many entries as
            // _arealabel.
            rs.text = _Arealist[i];
            i++;
        }


        safeBombindex = safe;

        mwidget.alpha = 1f;
    }

    public override void Clear()
    {
        base.Clear();
        _Window[safeBombindex].spriteName = "Clear";
        _arealabel[safeBombindex].gameObject.SetActive(false);

        _Window[safeBombindex].MakePixelPerfect();

        TeldaDor.GM.Sound.PlaySE(SE.Channel.FunMission_HitRabbit, true);
    }

    public override void Miss()
    {
        // Only indices 0 to 2 are marked; for example, 3 returns with no change or sound. Base
        // Miss is not called, so its fade never runs here.
        if (_HitIndex > 2)
        {
            return;
        }

        _Window[_HitIndex].spriteName = "Miss";
        _arealabel[_HitIndex].gameObject.SetActive(false);
        _Window[_HitIndex].MakePixelPerfect();
        TeldaDor.GM.Sound.PlaySE(SE.Channel.FunMission_NoRabbit, true);
    }
}
