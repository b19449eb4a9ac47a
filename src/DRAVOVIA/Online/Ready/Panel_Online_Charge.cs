/*
 * Adds no behavior to AirPanel; ChargeCoin takes a coin amount and does nothing with it.
 */
using TeldaDor;

namespace DRAVOVIA.Online.Ready {
    public class Panel_Online_Charge : AirPanel
    {
        void Start ()
        {
        }
	
        public void ChargeCoin (int coin)
        {
        }
    }
}
