// The device scenes: BleSetup (the board tutorial of a first start, and of the "not found" page's Bluetooth
// navigation), BleSetting (the same tutorial, from Home's Bluetooth button), Beacon (a shop's machines) and
// Factory (the factory LED test; nothing in the app loads it: a factory build starts there).
using DRAVOVIA.BleTutorial.UI;
using DRAVOVIA.Factory;
using TeldaDor;
using UnityEngine;

public static partial class Scenes
{
    static partial void DefineDevices()
    {
        Scene("BleSetup", BleTutorial());
        Scene("BleSetting", BleTutorial());
        Scene("Beacon", StartPage(typeof(Panel_Beacon_ProkitList)), Part.Of(typeof(Panel_Beacon_ProkitLogin), Part.Off));
        Scene("Factory", Part.Of(typeof(GBBleCoreForFactory)), Part.Of(typeof(LEDLightControllorForFactory)));
    }

    // The tutorial and its pages: the first page, the choice of pairing instructions by system, the
    // instructions, the connected page, the failed page (another channel), the contact page and the counting
    // page, which jumps to those three (so they come before it).
    static Part BleTutorial()
    {
        return Part.Of(typeof(Panel_BluetoothConnectTutorial),
            PlainPage("Start", true), Part.Of("CheckPairing", typeof(Panel_CheckPairing), Part.Off),
            PlainPage("PairingAndroid"), PlainPage("PairingiOS"),
            PlainPage("ConnectSuccess"), PlainPage("ConnectFail"), PlainPage("Contact"),
            Part.Of(typeof(Panel_ConnetToGb), Part.Off));
    }

    // A page with no logic of its own (the AirPanel base opens and closes it); the screen names it as it opens.
    public static Part PlainPage(string name, bool shown = false)
    {
        return Part.Of(name, typeof(AirPanel), typeof(HostShows), shown);
    }
}

// What the screen prints when this object appears: a plain page by its name, or a dialog's animation.
public class HostShows : MonoBehaviour
{
    public string _Kind = "page";

    void OnEnable()
    {
        HostScreen.Print("[host] " + _Kind + ": " + name.Replace("(Clone)", ""));
    }
}
