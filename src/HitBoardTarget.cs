/*
 * Mission UI that highlights target areas on an OnlineBoard; Reset clears all highlights.
 */
using System.Collections.Generic;
using DRAVOVIA.Game.Condition;
using static TeldaDor.GameJudge;
using static TeldaDor.GM;
using UnityEngine;

public class HitBoardTarget : FunMissionGame {

    public OnlineBoard _Board;
    UIWidget mwidget;
    // Use this for initialization
    void Start() {

    }

    public override void Reset(int safe) {
        mwidget = GetComponent<UIWidget>();
        mwidget.alpha = 0f;
        _Board.HideAllChild();
        mwidget.alpha = 1f;
    }

    public void BoardAnimation(List<DartsAreaNames> boardAreaNameList) {
        // Hides everything first so only the areas in the new list stay visible.
        _Board.HideAllChild();
        foreach (DartsAreaNames areaName in boardAreaNameList) {
            _Board.ShowTragetArea(areaName);
        }
    }

    public override void Clear() {
        base.Clear();

    }

    public override void Miss() {
        base.Miss();
    }

}
