/*
 * Mission UI that shows the target score from Reset with an UNDER or OVER label; Miss changes
 * nothing here.
 */
using UnityEngine;
using static TeldaDor.GM;

public class GetScore : FunMissionGame {

    public UILabel _targetlabel, _NormLabel;
    UIWidget mwidget;
    int safeScore;

    // Use this for initialization
    void Start() {

    }

    public override void Reset(int safe) {

        mwidget = GetComponent<UIWidget>();
        mwidget.alpha = 0f;

        safeScore = safe;

        _targetlabel.text = safe.ToString();
        _NormLabel.text = "UNDER";
        // Only values above 50 show OVER, so 50 shows UNDER and 51 shows OVER.
        if (safeScore > 50)
        {
            _NormLabel.text = "OVER";
        }
        mwidget.alpha = 1f;
    }

    public override void Clear() {
        base.Clear();
    }

    public override void Miss() {

    }
}
