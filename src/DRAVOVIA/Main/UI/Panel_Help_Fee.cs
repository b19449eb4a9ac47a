/*
 * Page opened by the help menu's fee button. All behaviour comes from AirPanel.
 */
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Main.UI
{
    public class Panel_Help_Fee : AirPanel
    {

    }


}
