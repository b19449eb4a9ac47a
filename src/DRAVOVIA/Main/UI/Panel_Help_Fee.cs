using DRAVOVIA.PlayerRecord;
using DRAVOVIA.Record;
using TeldaDor;
using UnityEngine;
using TeldaDor.UI;

namespace DRAVOVIA.Main.UI
{
    /// <summary>
    /// Fee help page; all of its behavior comes from AirPanel.
    /// </summary>
    public class Panel_Help_Fee : AirPanel
    {

    }


}
