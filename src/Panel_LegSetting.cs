/*
 * Turns a tapped object's name, minus its first four characters, into an LED player-select index
 * (Cricket 1, Choice 2, anything else 0) and shows the matching leg sprite.
 */
using UnityEngine;
using TeldaDor;

public class Panel_LegSetting : AirPanel
{
    public ShowLegSetting _ShowLeg;

    public void SetLeg(GameObject gameName)
    {
        // Remove throws if the name has fewer than four characters, before any LED or sprite call
        // is made.
        string tName = gameName.name.Remove(0, 4);
        switch (tName)
        {
            case "Cricket":
                GM.LEDController.TapPlayerSelect(1);
                break;
            case "Choice":
                GM.LEDController.TapPlayerSelect(2);
                break;
            default:
                GM.LEDController.TapPlayerSelect(0);
                break;
        }
        _ShowLeg.SetLegSprite(tName);
    }


}
