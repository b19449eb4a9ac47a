/*
 * Help menu panel that opens the sub-pages for instructions, legal text, fees, rules and rating,
 * opens the privacy page in the browser, and builds support e-mails. Contact and BluetoothContact
 * assemble the same device report as text joined by <br>: model, OS, app version with a beta
 * marker, memory, console generation, account ids and firmware. On Android the report goes to the
 * mail composer, and the Bluetooth variant appends the connection log. Open and Close pair up the
 * analytics page tracking, and both hide the contact sub-page.
 */
using System;
using TeldaDor;
using UnityEngine;
using DRAVOVIA.Main.UI.Rule;

namespace DRAVOVIA.Main.UI
{
    public class Panel_Help : AirPanel
    {
		public AirPanel _ContactPage;

		public void OnHowToPlay()
		{
			GM.PM.GetPage<Panel_Help_HowToUse>().Open ();
		}

		public void OnLegal()
		{
			GM.PM.GetPage<Panel_Help_Legal>().Open ();
		}

		public void OnFee()
		{
			GM.PM.GetPage<Panel_Help_Fee>().Open ();
		}

		public void OnRule()
		{
			GM.PM.GetPage<Panel_New_Help_Rule>().Open ();
		}

		public void OnRating()
		{
			GM.PM.GetPage<Panel_Help_Rating>().Open ();
		}

		public void OnShowPrivacyUrl()
		{
			Application.OpenURL("http://vendor.example/console/privacy");
		}

		public void OpenContactpage()
		{
			_ContactPage.Open();
		}

		public void Contact()
		{
			string bleinfo = string.Empty;

			// The contact chooser is hidden before the mail composer appears.
			_ContactPage.Close();

			// Starts from the reported firmware string. When connected, any value without "GB3" is
			// reported as "GB2". When not connected, the raw string is kept and no console line is
			// added.
			string tFirmwareVersion = "<br>" + GBBleCore.Me.FirmwareVersion;
			if ( GBBleCore.Me.IsConnected )
			{

				if(!tFirmwareVersion.Contains("GB3"))
					tFirmwareVersion = "<br>GB2";

				// The stored flag defaults to 0, which reports CONSOLE2. Any other value reports
				// CONSOLE3.
				int tIsGB3 =  PlayerPrefs.GetInt("GB3_CONNECTING", 0);
				if(tIsGB3 == 0)
					bleinfo = "<br>CONSOLE2";
				else
					bleinfo = "<br>CONSOLE3";
			}

			#region GM

			string tUserNo = GM.DBM.UserNo.ToString();

			string tDranetecId = GM.DBM.DranetecId;
			// A "-1" in either value counts as not logged in, so both ids are dropped from the
			// report. Otherwise id "abc" with user number 12 gives "<br> abc / 12".
			if(tUserNo.Equals("-1") || tDranetecId.Equals("-1"))
			{
				tUserNo = string.Empty;
				tDranetecId = string.Empty;
			}
			else
			{
				tDranetecId = "<br> " + tDranetecId +" / "+ tUserNo;
			}

			string tVersion = Application.version.ToString();
			if (GM.Me._BetaVersion)
			{
				// Beta builds get a suffix, so "1.2.0" becomes "1.2.0.β".
				tVersion += ".β";
			}
			#endregion

			if (MoMoUtils.AndroidPlatform) {
				
				string message = "User Device Information <br>" + 
					SystemInfo.deviceModel + "<br>" +
						SystemInfo.operatingSystem + "<br>" +
						"Ver" + tVersion + "/" + SystemInfo.systemMemorySize +
						bleinfo + tDranetecId + tFirmwareVersion +
						"<br>   --------------------------------------------<br><br>";
				
				AndroidSocialGate.SendMail( string.Empty, message, "「Message from Darts Console App」", "support@vendor.example",null);
			}
			else if (MoMoUtils.iOSPlatform) {
				
			}
		}

		public void BluetoothContact()
		{
			// Builds the same device report as Contact, then adds the Bluetooth log.
			string bleinfo = string.Empty;
			
			_ContactPage.Close();
			
			string tFirmwareVersion = "<br>" + GBBleCore.Me.FirmwareVersion;
			if ( GBBleCore.Me.IsConnected )
			{

				if(!tFirmwareVersion.Contains("GB3"))
					tFirmwareVersion = "<br>GB2";

				int tIsGB3 =  PlayerPrefs.GetInt("GB3_CONNECTING", 0);
				if(tIsGB3 == 0)
					bleinfo = "<br>CONSOLE2";
				else
					bleinfo = "<br>CONSOLE3";
			}
			
			#region GM
			
			string tUserNo = GM.DBM.UserNo.ToString();
			
			string tDranetecId = GM.DBM.DranetecId;
			if(tUserNo.Equals("-1") || tDranetecId.Equals("-1"))
			{
				tUserNo = string.Empty;
				tDranetecId = string.Empty;
			}
			else
			{
				tDranetecId = "<br> " + tDranetecId +" / "+ tUserNo;
			}
			
			string tVersion = Application.version.ToString();
			if (GM.Me._BetaVersion)
			{
				tVersion += ".β";
			}
			#endregion


			if (MoMoUtils.AndroidPlatform) {
				
				string message = "User Device Information <br>" + 
					SystemInfo.deviceModel + "<br>" +
						SystemInfo.operatingSystem + "<br>" +
						"Ver" + tVersion + "/" + SystemInfo.systemMemorySize +
						bleinfo + tDranetecId + tFirmwareVersion +
						"<br>   --------------------------------------------<br><br>";
				
				string log = "Bleutooth Connect Log <br><br>" +
						GBBleCore.Me.ConnectLogtxt +
					"<br>   --------------------------------------------<br><br>";
				
				// The connection log goes after the device block, in the same message body.
				message += log;
				
				AndroidSocialGate.SendMail( string.Empty, message, "「Message from Darts Console App - Bluetooth Connection Error」", "support@vendor.example",null);
				
			}
			else if (MoMoUtils.iOSPlatform) {
				
			}
			
		}

		public void OnBluetoothNavigation()
		{
			GM.PM.LoadScene( Conster.SceneName.BleSetup,true );
		}

		public override void Open ()
		{
			base.Open ();
			// Starts the analytics page timing that Close ends with the same page name.
			Umeng.Analytics.PageBegin("Help");

			_ContactPage.Close();
		}
		
		public override void Close ()
		{
			base.Close ();
			Umeng.Analytics.PageEnd("Help");

			_ContactPage.Close();
		}

		public override void GoBack ()
		{
			base.GoBack ();
			// GoBack runs the base handling and then closes this panel too.
			Close();
		}


    }





}
