using DRAVOVIA.PlayerRecord;
using DRAVOVIA.Record;
using TeldaDor;
using UnityEngine;
using TeldaDor.UI;

namespace DRAVOVIA.Main.UI
{
    /// <summary>
    /// Legal help page; all of its behavior comes from AirPanel.
    /// </summary>
    public class Panel_Help_Legal : AirPanel
    {

    }


}
