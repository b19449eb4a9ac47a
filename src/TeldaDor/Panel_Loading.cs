/*
 * Loading panel that closes itself 40 seconds after opening. Reopening restarts the timer and
 * closing early cancels it, so a stale timer never closes a later open.
 */
namespace TeldaDor
{
    public class Panel_Loading : AirPanel {
        public override void Open() {
            base.Open();
            try {
                if (IsInvoking("LoadCount")) {
                    CancelInvoke("LoadCount");
                }
                Invoke("LoadCount", 40);
            } catch (System.Exception ee) {
                Log.e(ee.ToString());
            }

        }

        void LoadCount() {
            Close();
        }

        public override void Close() {
            if (IsInvoking("LoadCount")) {
                CancelInvoke("LoadCount");
            }
            base.Close();
        }
    }
}
