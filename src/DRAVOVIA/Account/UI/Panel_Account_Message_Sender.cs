/*
 * Compose panel used for both text and voice messages. OpenWith reads the player and the type (1
 * text, 2 voice) from a Hashtable and shows the matching container and title. Update keeps a
 * length counter in which each newline counts as 50 characters plus itself, red above 112.
 * SendTextMessage sends content with the current type, so a voice URL string from the recorder
 * goes out as type 2. On the reply it clears the input, shows a toast and closes.
 */
using UnityEngine;
using System.Collections;
using TeldaDor;
using TeldaDor.NGUI;

using static Micphoner;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Account_Message_Sender : AirPanel
    {
        public GameObject _TxtContainer;
        public GameObject _VoiceContainer;

        public UILabel _Type;

        public UILabel _InputLength;
        public GameObject _TxtSendButton;

        public UIInput _Ipt_Text;

        PlayerEntity mPlayer;

        public UILabel _Title;

        //短消息上限
        int MAX = 112;

        int mType = 1;//1 文本类型 2 语音类型

        public override void OpenWith(object info)
        {
            base.OpenWith(info);

            // A null info keeps the previous player and type. A non-Hashtable info makes ht null
            // and the next line throws.
            if (info != null)
            {
                Hashtable ht = info as Hashtable;
                mPlayer = (PlayerEntity)ht["player"];
                mType = (int)ht["type"];

                _InputLength.color = Color.white;

                // Any type other than 2 is treated as text.
                switch (mType)
                {
                    case 1:
                    default:
                        {
                            OnTxtClick();
                            _Title.text = GM.DBM.CheckLanguageData("TextMessage");
                            break;
                        }

                    case 2:
                        {
                            OnVoiceClick();
                            _Title.text = GM.DBM.CheckLanguageData("VoiceMessage");
                            break;
                        }
                }

            }
        }

        public void ChangePosition()
        {
            // Fixed offset of 130 on x, applied by the message panel right after each OpenWith.
            this.gameObject.transform.localPosition = new Vector3(130, 0, 0);
        }

        public void OnTxtClick()
        {
            _TxtContainer.SetActive(true);
            _VoiceContainer.SetActive(false);
           
        }

        public void OnVoiceClick()
        {
            _TxtContainer.SetActive(false);
            _VoiceContainer.SetActive(true);
            
        }

        protected override void Update()
        {
            base.Update();

            // Each newline adds 50 on top of its own character. For example, "ab\ncd" has length
            // 5, plus 50, which gives 55/112.
            int lineCount = 50 * CountStr(_Ipt_Text.value, "\n");

            int count = _Ipt_Text.value.Length + lineCount;

            _InputLength.text = count + "/" + MAX;
            if (count > MAX)
            {
                _InputLength.color = Color.red;
            }
            else
            {
                _InputLength.color = Color.white;
            }
        }


        /// <summary>
        /// Counts removed characters, so for a single-character c this is the number of
        /// occurrences. A longer c would give occurrences times its length.
        /// </summary>
        public int CountStr(string s, string c)
        {
            return (s.Length - s.Replace(c, string.Empty).Length);
        }

        public void SendTextMessage(string content)
        {
            
            //暂时屏蔽空文字消息
            if (content.Equals(string.Empty) || content.Length > MAX)
            {
                _TxtSendButton.Shake();
                return;
            }

            GM.NM.MsgNet.Reg_SendMessage((delegate(LitJson.JsonData data)
            {
                GM.PM.Toast("Message_Sended");
                _Ipt_Text.value = string.Empty;
                this.Close();
            }),false);

            // The first argument is 0, and the current mType decides whether MessageItem renders
            // the message as text (1) or voice.
            GM.NM.MsgNet.SendMessage(0, mType, GM.DBM.DranetecId, mPlayer.dranetecId, content);
        }
    }
}
