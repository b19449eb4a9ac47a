/*
 * Anchors two full-height black bars to the screen's side edges at start, each reaching
 * UI_RelativeOffset inward and 15 outward.
 */
using TeldaDor;
using UnityEngine;

public class Panel_BlackSlider : AirPanel
{
    public UIRect _BlackLeft;

    public UIRect _BlackRight;

    void Start() {
        _BlackLeft.SetAnchor(0, -15, 0, 0, 0, Conster.AppSettings.UI_RelativeOffset, 1, 0);
        _BlackRight.SetAnchor(1, -Conster.AppSettings.UI_RelativeOffset, 0, 0, 1, 15, 1, 0);
    }
}
