/*
 * Extends the normal award controller with SetLowTonAward, which adds a LowTon award for the given
 * player when flag is true and otherwise does nothing.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Game.ZeroOne {
    public class ZeroOneAwardController : NomalAwardControllor {

        public bool ChangeLowton;

        protected override void Start() {
            base.Start();
        }

        public void SetLowTonAward(int playerIndex, int roundCount, bool flag)
        {
            if (!flag) return;
            AddAward(playerIndex, AwardType.LowTon);
            Log.i("add Lowton");
        }
    }
}
