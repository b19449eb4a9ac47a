/*
 * Renders one chat message as a bubble. Init clears every bubble and name label. It then picks the
 * self side when the sender equals the local dranetecId and the rival side otherwise, and shows
 * either text or a voice length. Voice content is three '&'-separated fields. PlayAudio passes the
 * first two to DownloadVoice and Init shows the third as seconds. The downloaded clip is cached on
 * the AudioSource, so later plays skip the download. _AdSource is only set in Start, so PlayAudio
 * depends on Start having run.
 */
using UnityEngine;
using System.IO;

using TeldaDor;
using TeldaDor.NGUI;

using static Micphoner;


using LitJson;

using static GBEntities;

namespace DRAVOVIA.Account.UI.Message
{
    [RequireComponent(typeof(AudioSource))]
	public class MessageItem : MonoBehaviour
    {
        //接收者节点
        public GameObject _VoiceContent_Rival;
        public GameObject _VoiceContent_Self;
        public GameObject _TxtContent_Rival;
        public GameObject _TxtContent_Self;

        public UILabel _LabName_Rival;
        public UILabel _LabName_Self;


        public GameObject _ReadTagForText;
        public GameObject _ReadTagForVoice;

        UILabel mLabTxt;

        [HideInInspector]
        public ChatEntity ChatEntity;

        AudioSource _AdSource;

        void Start()
        {
            _AdSource = this.GetComponent<AudioSource>();
        }

        public void PlayAudio()
        {
            if (_AdSource.clip != null)
            {
                _AdSource.Play();
            }
            else
            {
                // For content "x&123&7", DownloadVoice receives "x" and the integer 123. A missing
                // second field or a non-numeric one throws before any request is made.
                GM.NM.OnlineNet.DownloadVoice(ChatEntity.content.Split('&')[0], int.Parse(ChatEntity.content.Split('&')[1]), (
                    delegate(JsonData data)
                    {
                        string path = data["path"].ToString();
                        int count = int.Parse(data["count"].ToString());

                        MicEntity mic = new MicEntity(path, count);

                        // The reply's path is read from local storage, so the callback expects the
                        // download to have written that file before it runs.
                        byte[] voice_byte = File.ReadAllBytes(mic.Path);

                        // The clip is mono at 8000 Hz and not streamed. Its length in samples is
                        // taken from the reply's count, not from the file size.
                        AudioClip clip = AudioClip.Create(string.Empty, mic.Count, 1, 8000, false);
                        clip.SetData(voice_byte.ToFloatArray(), 0);


                        // Storing the clip here makes the next PlayAudio take the direct Play
                        // branch.
                        _AdSource.clip = clip;
                        _AdSource.Play();
                    }
                    ));
            }

        }

        /// <summary>
        /// Every bubble, name label and side starts hidden, so an item reused for a different
        /// message shows only the branch chosen below.
        /// </summary>
        public void Init(ChatEntity chat, PlayerEntity player)
        {
            ChatEntity = chat;
            _VoiceContent_Rival.SetActive(false);
            _VoiceContent_Self.SetActive(false);
            _TxtContent_Rival.SetActive(false);
            _TxtContent_Self.SetActive(false);

            _LabName_Rival.gameObject.SetActive(false);
            _LabName_Self.gameObject.SetActive(false);

            // Convert.ToDateTime parses with the current culture and throws on text it cannot
            // read. ToLocalTime treats an unspecified kind as UTC before converting.
            System.DateTime addTime = System.Convert.ToDateTime(ChatEntity.addTime);

            // Messages whose sender matches the local dranetecId go on the self side, together with
            // the local nickname.
            if (chat.sendId.Equals(GM.DBM.DranetecId))
            {
                _LabName_Self.gameObject.SetActive(true);
                // The self label puts the time before the local nickname, while the rival label at
                // the other branch puts the partner's nickname first.
                _LabName_Self.text = addTime.ToLocalTime().ToString("MM/dd HH:mm") + " " + GM.DBM.CurrentPlayer.nickname;
                if (chat.type == 1/*文字消息*/)
                {
                    _TxtContent_Self.SetActive(true);
                    mLabTxt = _TxtContent_Self.GetComponentInChildren<UILabel>();
                    mLabTxt.text = chat.content;

                    if (ChatEntity.status == 1)
                    {
                        _ReadTagForText.SetActive(true);
                    }
                }
                else/*语音消息*/
                {
                    _VoiceContent_Self.SetActive(true);
                    mLabTxt = _VoiceContent_Self.GetComponentInChildren<UILabel>();
                    // The third '&' field is the length in seconds and is zero-padded below ten.
                    // For example, "7" becomes "0:07", "42" stays "0:42" and "60" is replaced by
                    // "1:00". Fewer than three fields, or a non-numeric third field, throws.
                    string time =  chat.content.Split('&')[2];
                    if (int.Parse(time) < 10)
                    {
                        time = "0" + time;
                    }
                    mLabTxt.text = "0:" + time;
                    if (time == "60")
                    {
                        mLabTxt.text = "1:00";
                    }

                    if (ChatEntity.status == 1)
                    {
                        _ReadTagForVoice.SetActive(true);
                    }
                }
            }//发送者节点
            else
            {
                _LabName_Rival.gameObject.SetActive(true);

                // Read tags only ever appear on the sender's own messages, so the rival side
                // always hides both of them.
                _ReadTagForText.SetActive(false);
                _ReadTagForVoice.SetActive(false);

                _LabName_Rival.text = player.nickname + " " + addTime.ToLocalTime().ToString("MM/dd HH:mm");

                if (chat.type == 1/*文字消息*/)
                {
                    _TxtContent_Rival.SetActive(true);
                    mLabTxt = _TxtContent_Rival.GetComponentInChildren<UILabel>();
                    mLabTxt.text = chat.content;
                }
                else/*语音消息*/
                {
                    _VoiceContent_Rival.SetActive(true);
                    mLabTxt = _VoiceContent_Rival.GetComponentInChildren<UILabel>();
                    // Same length formatting as the self branch: "5" shows as "0:05" and "60" as
                    // "1:00".
                    string time = chat.content.Split('&')[2];
                    if (int.Parse(time) < 10)
                    {
                        time = "0" + time;
                    }
                    mLabTxt.text = "0:" + time;
                    if (time == "60")
                    {
                        mLabTxt.text = "1:00";
                    }
                }

            }
        }
    }
}
