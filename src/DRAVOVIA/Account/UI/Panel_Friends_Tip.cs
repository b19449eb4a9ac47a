/*
 * Empty AirPanel subclass for the friends tip that Panel_Account_Friends opens once.
 */
using UnityEngine;
using TeldaDor;


namespace DRAVOVIA.Account.UI
{
    public class Panel_Friends_Tip : AirPanel
    {
    }
}
