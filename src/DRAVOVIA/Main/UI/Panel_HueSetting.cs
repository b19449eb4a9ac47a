/*
 * Settings panel for connecting to a Hue bridge and choosing which light group GM.HUE drives. Open
 * fills the address field and the group label from stored prefs, and hides the group list. The two
 * connect buttons hand off to GM.HUE.Locate and close the panel. OpenGroup clears and rebuilds the
 * list, with a fixed "All Lights" entry keyed "0" ahead of each group in GM.HUE.LightGroupParent.
 * Clicking an entry sets the group, updates the label, then empties and hides the list again.
 */
using System.Collections.Generic;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Main.UI
{
    public class Panel_HueSetting : AirPanel
    {
        public UIInput _Ipt_Ip;
        public UIPopupList _Pop_Group;
        public UIGrid _PopupListGrid;
        public GameObject _Pre_GroupItem;
        private GameObject[] mGroups;

        public GameObject _Group;
        public override void Open()
        {
            base.Open();
            // An unauthenticated session shows PrefsUtil.GetHueIp, and an authenticated one shows
            // PrefsUtil.HueIp.
            if (!GM.HUE.IsAuthenticated)
                _Ipt_Ip.value = PrefsUtil.GetHueIp;
            else
                _Ipt_Ip.value = PrefsUtil.HueIp;
            Log.i("this._Ipt_Ip.value;" + _Ipt_Ip.value);

            // Key "0" is the "All Lights" entry built in CreateGroupScrollView; if the stored key
            // matches no bridge group, the label keeps that fallback name.
            string tLightGroup = PlayerPrefs.GetString("HueGroup", "0");
            string tSelectName = "All Lights";
            foreach (KeyValuePair<string, HueGroup> group in GM.HUE.LightGroupParent)
            {
                if (tLightGroup.Equals(group.Key))
                    tSelectName = group.Value.name;
            }
            _Pop_Group.GetComponentInChildren<UILabel>().text = tSelectName;
            _Group.SetActive(false);
        }

        public void OnAutoSearchClick()
        {
            // The stored address is cleared before the argumentless Locate call, so a previous
            // manual address is not kept.
            PrefsUtil.HueIp = string.Empty;
            GM.HUE.Locate();
            Close();
        }

        public void OnManuConnectClick()
        {
            // Whitespace-only input counts as empty; the panel then shows the "HueEmptyAdress"
            // toast and stays open.
            if (_Ipt_Ip.value.Trim().Equals(string.Empty))
            {
                GM.PM.Toast("HueEmptyAdress");
                return;
            }
            GM.HUE.Locate(_Ipt_Ip.value.Trim());
            Close();
        }

        public void OnTestClick()
        {
            GM.HUE.LightUp(new string[] { "FF0000FF" }, string.Empty, 1, 1, 1, 3, 0, 0, true);
        }

        void OnGroupSet()
        {
            // The popup's data must be a string group key here, or the cast throws.
            string tatgroup = (string)_Pop_Group.data;
            Log.i("choose group: " + tatgroup + "with lights :");
            GM.HUE.SetGroup(tatgroup);
        }

        public void CreateGroupScrollView()
        {
            // The scroll view is reset to the top before new items are added.
            this.GetComponentInChildren<UIScrollView>().MoveToTop();

            string tSelectItem = PlayerPrefs.GetString("HueGroup", "0");
            string tSelectName = "All Lights";

            // The "All Lights" item with id "0" is added first so it heads the list.
            CountryItem tFormItem = NGUITools.AddChild(_PopupListGrid.gameObject, _Pre_GroupItem).GetComponent<CountryItem>();
            tFormItem.Init(tSelectName, "0");
            UIEventListener.Get(tFormItem.gameObject).onClick = this.SetSelectGroupItem;

            foreach (KeyValuePair<string, HueGroup> group in GM.HUE.LightGroupParent)
            {
                CountryItem tItem = NGUITools.AddChild(_PopupListGrid.gameObject, _Pre_GroupItem).GetComponent<CountryItem>();
                tItem.Init(group.Value.name, group.Key);
                UIEventListener.Get(tItem.gameObject).onClick = this.SetSelectGroupItem;
            }

            // Flags the grid to lay out the newly added children.
            _PopupListGrid.repositionNow = true;
        }

        public void OpenGroup()
        {
            _Group.SetActive(true);
            // Old entries are destroyed before rebuilding so that repeated opens do not stack
            // duplicate items.
            foreach (Transform item in _PopupListGrid.GetChildList())
            {
                GameObject.Destroy(item.gameObject);
            }
            CreateGroupScrollView();
        }

        void SetSelectGroupItem(GameObject item)
        {
            // Both the group id and the display name come from the clicked item's CountryItem, as
            // set by Init in CreateGroupScrollView.
            string tatgroup = item.GetComponent<CountryItem>().Groupid;
            string tname = item.GetComponent<CountryItem>()._Name.text;
            Log.i("choose group: " + tatgroup + "with lights :" + tname);

            GM.HUE.SetGroup(tatgroup);
            _Pop_Group.GetComponentInChildren<UILabel>().text = tname;

            // The list is emptied and hidden after a choice; OpenGroup rebuilds it the next time
            // it opens.
            foreach (Transform item1 in _PopupListGrid.GetChildList())
            {
                GameObject.Destroy(item1.gameObject);
            }
            _Group.SetActive(false);
        }
    }
}
