/*
 * Jumps to the second argument on iOS and to the first argument on every other platform.
 */
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Main.UI;
using static Conster;

namespace DRAVOVIA.BleTutorial.UI
{
    public class Panel_CheckPairing : AirPanel
    {
        public void OnCheckOS(System.Object b, System.Object c)
        {
            if (MoMoUtils.iOSPlatform)
            {
                Jump(c);
            }
            else
            {
                Jump(b);
            }
        }
    }
}
