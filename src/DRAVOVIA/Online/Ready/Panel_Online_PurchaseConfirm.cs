/*
 * Confirmation popup that passes whatever object it is opened with to the base panel unchanged.
 */
using UnityEngine;
using TeldaDor;


namespace DRAVOVIA.Online.Ready  
{
    public class Panel_Online_PurchaseConfirm :AirPanel 
    {
        public UILabel _Lab_Day;

        public override void OpenWith(object info)
        {
            base.OpenWith(info);                  	
        }
           
    }
}
