/*
 * Popup panel that lists the HueGroup list passed to OpenWith. Choosing an entry logs the group's
 * name and its light ids, and the confirm handler is empty.
 */
using System.Collections.Generic;
using TeldaDor;
using UnityEngine;

public class Panel_HueGroupChooser : AirPanel
{
    public UIPopupList _Pop_Group;
    public UIButton _Btn_Confirm;

    public override void OpenWith(object info)
    {
        base.OpenWith(info);

        // info must be a List<HueGroup>; any other type throws on the cast.
        List<HueGroup> tInfo = (List<HueGroup>)info;
        _Pop_Group.Clear();
        foreach (HueGroup tGroup in tInfo)
        {
            _Pop_Group.AddItem(tGroup.name, tGroup);
            EventDelegate.Add(_Pop_Group.onChange, OnGroupSet);
        }

        EventDelegate.Add(_Btn_Confirm.onClick, OnConfirmClick);
    }

    public void OnConfirmClick()
    {
    }

    void OnGroupSet()
    {
        // Each item's data is the HueGroup itself, as added in OpenWith.
        HueGroup tGroup = (HueGroup)_Pop_Group.data;
        Log.i("choose group: " + tGroup.name + "with lights :");
        foreach (string tLight in tGroup.lights)
        {
            Log.i(tLight);
        }
    }
}
