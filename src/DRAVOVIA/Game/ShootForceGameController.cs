/*
 * Caps the game at eight rounds, runs the base start, then starts ShootForce scoring in the GUI.
 */
using TeldaDor;

namespace DRAVOVIA.Game
{
    public class ShootForceGameController : BaseGameControllor
    {
        protected override void Start()
        {
            GM.GJ.MaxRound = 8;
            base.Start();
            GUI.GetComponent<UI.Nomal.ShootForceGUIController>().StartGame();
        }
    }
}
