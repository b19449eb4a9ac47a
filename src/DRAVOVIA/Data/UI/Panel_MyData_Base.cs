/*
 * Base page for the data screens. GoBack reloads the UI scene. OpenIconTip opens the icon and name
 * settings page when the player still has the default image or the NO NAME nickname, and reports
 * whether it did.
 */
using TeldaDor;
using DRAVOVIA.Main.UI;

namespace DRAVOVIA.Data.UI
{
    public class Panel_MyData_Base : AirPanel
    {
        public override void GoBack()
        {
            base.GoBack();

			GM.PM.LoadScene (Conster.SceneName.UI, false);
        }

		public bool OpenIconTip()
		{
			bool needOpen = false;
			if(GM.DBM.CurrentPlayer.imagePass.Contains("default.png") || GM.DBM.CurrentPlayer.nickname.Equals("NO NAME"))
			{
				GM.PM.GetPage<Panel_PlayerIcon_NameSetting>().OpenWith(MoMoUtils.Hash("page",1));
				needOpen = true;
			}
			return needOpen;
		}
    }
}
