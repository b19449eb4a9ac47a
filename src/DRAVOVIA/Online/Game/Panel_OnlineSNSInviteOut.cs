/*
 * Outgoing SNS invite panel that shows each SNS icon only where GM.DBM.CheckMySNSMessageShowIcon
 * allows it; Agree simply closes it.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Online.Game
{
    public class Panel_OnlineSNSInviteOut : TeldaDor.AirPanel
    {
        public UILabel _Lab_Tip;

        /// <summary>
        /// SNS图标
        /// </summary>
        public UISprite[] _SNSIcon;

        #region Override AirPanel
        public override void Open()
        {
            base.Open();
            // Icons map to 1-based SNS ids by array position, so icon 0 checks id 1.
            for (int i = 0; i < _SNSIcon.Length; i++)
            {
                _SNSIcon[i].gameObject.SetActive(GM.DBM.CheckMySNSMessageShowIcon(i + 1));
            }
        }
        #endregion

        /// <summary>
        /// 同意进入房间
        /// </summary>
        public void Agree()
        {
            Close();
        }
    }
}
