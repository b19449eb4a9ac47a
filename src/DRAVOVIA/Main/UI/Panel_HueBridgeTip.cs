/*
 * Dismisses the Hue bridge prompt by turning auto-connect off, clearing the stored bridge address
 * and refreshing the settings page's Hue section.
 */
using TeldaDor;

namespace DRAVOVIA.Main.UI
{
    public class Panel_HueBridgeTip : AirPanel
    {
        public void Cansel()
        {
            PrefsUtil.HueAutoConnect = false;
            PrefsUtil.HueIp = string.Empty;

            GM.PM.GetPage<Panel_Setting>().RefreshHueSetting();
            Close();
        }
    }
}
