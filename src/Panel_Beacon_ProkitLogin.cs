/*
 * Shows one machine handed in through OpenWith and toggles the user's beacon login on it: a user
 * who is not logged in is sent to the login scene, otherwise the server login or logout call runs
 * and its reply closes both the machine list and this panel.
 */
using UnityEngine;
using TeldaDor;
public class Panel_Beacon_ProkitLogin : AirPanel {

	public UILabel _LabName;
	public UILabel _LabId;
	public UILabel _LabTip;

	private ProkitForBeaconEntity mProkitForBeaconEntity;


	public override void OpenWith(object info)
	{
		base.OpenWith(info);

		mProkitForBeaconEntity = (ProkitForBeaconEntity)info;
	
		_LabName.text =mProkitForBeaconEntity.name;

		_LabId.text =  mProkitForBeaconEntity.id.ToString();

		// The tip text changes only when logined is 1; otherwise the label keeps whatever text it
		// already had.
		if(mProkitForBeaconEntity.logined == 1)
		{
			_LabTip.text = "logout";
		}
	}


	public void OnLoginClick()
	{
        if (!GM.DBM.Logined)
        {
             GM.PM.Toast("Please Login First!");
            GM.PM.LoadScene(Conster.SceneName.Login,false);
            return;
        }

		if(mProkitForBeaconEntity.logined == 1)
		{
			// Logout and login differ only in the server call; both replies close the list panel
			// before this one.
			GM.NM.UserNet.LogoutByBeacon(GM.DBM.DranetecId, mProkitForBeaconEntity.id, delegate(LitJson.JsonData data) { 

			GM.PM.GetPage<Panel_Beacon_ProkitList>().Close();
			this.Close();

			});
		}
		else
		{ 

			GM.NM.UserNet.LoginByBeacon(GM.DBM.DranetecId,mProkitForBeaconEntity.id,delegate(LitJson.JsonData data) { 
				GM.PM.GetPage<Panel_Beacon_ProkitList>().Close();
				this.Close();
			
			});
		}
	}
}
