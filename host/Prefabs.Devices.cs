// What the device pages' prefabs hold: the board prompts (the OK dialog's localized texts, the connect and
// disconnect animations), the tutorial's page links, the settings page's switches, the firmware update's and its
// tutorial's pages, the hit colours' slots, table and preview buttons, the Hue page's group rows and the beacon
// list's machine rows.
using System.Linq;
using DRAVOVIA.Main.UI;
using TeldaDor;
using TeldaDor.NGUI;
using UnityEngine;

public static partial class Prefabs
{
    static partial void DefineDevices()
    {
        Add("Panel_OKDialog._Message", Holding(typeof(UILabel), typeof(UILocalize)));
        Add("Panel_OKDialog._OkMessage", Holding(typeof(UILabel), typeof(UILocalize)));
        Whole("BluetoothAction2", () => Part.Of("BluetoothAction2", typeof(HostShows), ("_Kind", "animation")));
        Whole("BluetoothActionOff", () => Part.Of("BluetoothActionOff", typeof(HostShows), ("_Kind", "animation")));

        Add("Panel_BluetoothConnectTutorial._StartPage", Beside("Start"));
        Add("Panel_BluetoothConnectTutorial._Panel_ConnectSuccess", Beside("ConnectSuccess"));
        Add("Panel_ConnetToGb._Panel_ConnectSuccess", Beside("ConnectSuccess"));
        Add("Panel_ConnetToGb._Panel_ConnectFail", Beside("ConnectFail"));
        Add("Panel_ConnetToGb._Panel_Contact", Beside("Contact"));

        // Each switch of the settings page is its own, and shows its state in words ("Sound on" / "Sound off").
        foreach (string name in new[] { "Sound", "AwardMovie", "RealTimeStats", "AutoChange", "SeparateBull", "LED", "Mattless", "Hue" })
        {
            Add("Panel_Setting._Btn_" + name, Holding());
        }
        Add("SwitchButton._Spr_On", SwitchState("on"));
        Add("SwitchButton._Spr_Off", SwitchState("off"));

        string[] dfuPages = { "Tutorial", "TutorialiOS", "PleaseWait", "iOSSuccess", "AppEnd", "Reboot" };
        Whole("Panel_DFUUpdate", () => Part.Of(typeof(Panel_DFUUpdate), dfuPages.Select(n => Scenes.PlainPage(n)).ToArray()));
        Add("Panel_DFUUpdate.TutrialPage", Named(dfuPages));
        Whole("Panel_Gb3Check", () => Part.Of(typeof(Panel_Gb3Check), Scenes.PlainPage("Platform"), Scenes.PlainPage("LanguageiOS"), Scenes.PlainPage("LanguageAndroid")));

        // Six colour slots named by their index, each with its selection mark; a table of colours named by
        // their RGB; a preview button per pair of slots (a name with "1": slots 2/3, with "2": 4/5, else 0/1).
        string[] table = { "FF0000", "FF7F00", "FFFF00", "00FF00", "00FFFF", "0000FF", "FF00FF", "FFFFFF" };
        Whole("Panel_Custom_HitLEDColor", () => Part.Of(typeof(Panel_Custom_HitLEDColor),
            Part.Of("Slots", Part.Many(6, typeof(UITexture), Part.Of(typeof(UISprite)))),
            Part.Of("Table", table.Select(c => Part.Of(c, typeof(UITexture), ("mColor", Rgb(c)))).ToArray()),
            Part.Of("Hit0"), Part.Of("Hit1"), Part.Of("Hit2")));
        Add("Panel_Custom_HitLEDColor._CurrentImage", Under("Slots"));

        Whole("Panel_HueSetting", () => Part.Of(typeof(Panel_HueSetting), Part.Of(typeof(UIScrollView)),
            Part.Of("_Pop_Group", typeof(UIPopupList), typeof(UILabel))));
        Add("Panel_HueSetting._Pre_GroupItem", Template(Part.Of("GroupItem", typeof(CountryItem))));

        Add("Panel_Beacon_ProkitList._Pre_ProkitItem", Template(Part.Of("ProkitItem", typeof(BeaconProkitItem), typeof(UISprite))));
    }

    // The object of that name beside the owner (a page the owner jumps to), or under it.
    static Fill Beside(string name)
    {
        return (owner, field) => Get(owner.transform.root.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject, field.FieldType);
    }

    static Fill SwitchState(string state)
    {
        return (owner, field) => Get(Part.Of(field.Name, typeof(UISprite), Part.Of(typeof(UILabel), ("mText", owner.name.Replace("_Btn_", "") + " " + state))).MakePrefab(owner.gameObject), field.FieldType);
    }

    static Color Rgb(string hex)
    {
        ColorUtility.TryParseHtmlString("#" + hex, out Color c);
        return c;
    }
}
