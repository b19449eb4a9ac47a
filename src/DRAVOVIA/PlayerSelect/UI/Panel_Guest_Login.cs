/*
 * Login form for adding a guest by id and password. Open clears the fields and registers the login
 * reply handler, Close unregisters it, and any reply closes the form. GuestLogin trims the input
 * and rejects the user's own id, empty fields and ids already among the play guests before it
 * sends the request.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.PlayerSelect.UI
{
	public class Panel_Guest_Login : AirPanel 
	{
		public UIInput _Ipt_Id;
		
		public UIInput _Ipt_Pwd;
		
		public override void Open ()
		{
			// Fields are cleared before the panel opens so earlier input isn't shown.
			_Ipt_Id.value = string.Empty;
			_Ipt_Pwd.value = string.Empty;
			
			base.Open ();
			
			GM.NM.GuestNet.Reg_GuestLogin( GuestLogin_CallBack,true);
		}
		
		public override void Close ()
		{
			GM.NM.GuestNet.UnReg_GuestLogin( GuestLogin_CallBack );
			base.Close ();
		}
		
		public void GuestLogin()
		{
			string id = _Ipt_Id.value.Trim();
			string pwd = _Ipt_Pwd.value.Trim();
			
			//与自己的id不能相同
			if(id.Equals(GM.DBM.DranetecId))
			{
				GM.PM.Toast("MSameId");
				
				return;
			}
			
			//验证输入是否为空
			if(id.Equals(string.Empty))
			{
				GM.PM.Toast("MFill");

				return;
			}
			
			if(pwd.Equals(string.Empty))
			{
				GM.PM.Toast("MFill");

				return;
			}

			//验证玩家是否已存在
			foreach (PlayerEntity.Guest g in GM.DBM.CurrentPlayer.PlayGuests)
			{
				if(g.dranetecId.Equals(id))
				{
					GM.PM.Toast("MGuestExistInList");
					return;
				}
			}
			
			GM.NM.GuestNet.GuestLogin( GM.DBM.UserNo.ToString() , GM.DBM.DranetecId, id, pwd );
		}
		
		private void GuestLogin_CallBack(LitJson.JsonData data)
		{
			Close ();
		}

		public void OnQRClick()
		{
			GM.PM.OpenPage<Panel_Account_QRCode>();
		}

	}

	
}
