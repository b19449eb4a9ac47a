/*
 * Shows a player's four social links and opens the chosen one in the browser. OpenWith splits the
 * ';'-separated text into mSnsInfo and enables or disables each button. Each click handler appends
 * the entry at a fixed index to its service's base address, so the handlers rely on OpenWith
 * having filled mSnsInfo.
 */
using UnityEngine;using System.Collections;using TeldaDor;
namespace DRAVOVIA.Account.UI{

	public class Panel_Player_SNS : AirPanel {

		public UIButton[] _Sns;
		private string[] mSnsInfo ;

		#region Panel Methyd
		public override void OpenWith(object info)
        {
            base.OpenWith(info);
            if (info != null)
            {
                string tSnsData = (string)info;
                Log.i("sns message  " + tSnsData);
                // Text without ';' counts as no links, so all four buttons end up disabled.
                if (tSnsData.Contains(";"))
                {
                    mSnsInfo = tSnsData.Split(';');
                }
                else
                {
                    mSnsInfo = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
                }

                for (int i = 0; i < 4; i++)
                {
                    // An empty entry disables both the button and its collider so it cannot be
                    // clicked; a filled entry turns both back on.
                    if (mSnsInfo[i].Equals(string.Empty))
                    {
                        _Sns[i].SetState(UIButtonColor.State.Disabled, true);
                        _Sns[i].GetComponent<BoxCollider2D>().enabled = false;
                    }
                    else
                    {
                        _Sns[i].SetState(UIButtonColor.State.Normal, true);
                        _Sns[i].GetComponent<BoxCollider2D>().enabled = true;
                    }
                }
            }
        }
        #endregion

        #region 外部リンク

        /// <summary>
        /// Uses index 0 of the split text; the other handlers use 1, 2 and 3 in the same way.
        /// </summary>
        public void OnFacebookClick()
		{
			Application.OpenURL("https://facebook.com/" + mSnsInfo[0]);
		}
		
		public void OnTwitterClick()
		{
			Application.OpenURL("https://twitter.com/" + mSnsInfo[1]);
		}
		
		public void OninsClick()
		{
			Application.OpenURL("https://www.instagram.com/" + mSnsInfo[2]);
		}
		
		public void OnWeiboClick()
		{
			Application.OpenURL("https://weibo.com/" + mSnsInfo[3]);
		}

       	#endregion
		

    }
}
