/*
 * Drives the voice record button in the message screen. A click starts MicphoneUtil listening
 * unless a send happened less than 3 seconds ago. The start and stop callbacks toggle the send and
 * cancel buttons and keep the recorded samples. Send stops listening, uploads the samples and,
 * when the upload replies, hands "audioUrl&count&VoiceTime" to the sender panel as a message.
 * Update counts down the remaining seconds and fills the progress bar while recording, auto-sends
 * at 60 seconds, and greys the button during the cooldown.
 */
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;

using static Conster;

using static Micphoner;
namespace DRAVOVIA.Account.UI.Message
{
    public class MicphoneAtAccountMessage : MonoBehaviour
    {
        public UILabel _LabTimeTip;
        public UISprite _Progress;
        public GameObject _BtnSend;
        public GameObject _BtnCancel;

        /// <summary>
        /// Taken from the same GameObject in Start, so the object must also carry a MicphoneUtil.
        /// </summary>
        MicphoneUtil mMic;

        int mVoiceLenghForSend;

        /// <summary>
        /// Null until a recording of at least one second stops, and cleared again by any shorter
        /// one. Send does nothing while it is null.
        /// </summary>
        byte[] mVoiceData;

        UISprite mSelf;

        float mLastRecordTime;

        float mStartRecordTime;

        bool mStop;//是否停止,避免录制中断再有UPDATE的情况发生

        void Start()
        {
            mSelf = this.GetComponent<UISprite>();

            mMic = this.GetComponent<MicphoneUtil>();

            // The limit is 61 while the countdown and auto-send use 60. Progress is time/61, so at
            // 60 seconds the bar is about 0.98 full.
            mMic.MaxTimeRecord = 61;//最大录音时长

            mMic.Reg_VoiceStart(OnRecordStart);
            mMic.Reg_VoiceStop(OnRecordStop);

            _LabTimeTip.gameObject.SetActive(false);

            _BtnSend.SetActive(false);
            _BtnCancel.SetActive(false);
            _Progress.fillAmount = 0;
        }

        void OnRecordStart()
        {
            mStop = false;
            mStartRecordTime = Time.realtimeSinceStartup;
            _LabTimeTip.gameObject.SetActive(true);
            _BtnSend.SetActive(true);
            _BtnCancel.SetActive(true);
        }

        /// <summary>
        /// The count received here is stored and later sent as the second '&amp;' field, which
        /// MessageItem passes to DownloadVoice.
        /// </summary>
        void OnRecordStop(float[] data, int count, int time)
        {
            mStop = true;
            _LabTimeTip.gameObject.SetActive(false);
            _Progress.fillAmount = 0;
            _BtnSend.SetActive(false);
            _BtnCancel.SetActive(false);

            // Recordings shorter than one second are dropped. mVoiceData is then cleared so
            // nothing is sent.
            if (Time.realtimeSinceStartup - mStartRecordTime < 1)
            {
                mVoiceData = null;
                return;
            }

            mVoiceLenghForSend = count;
            mVoiceData = data.ToByteArray();
        }

        public void Send()
        {
            Log.w("Send");
            StopListen();

            if (mVoiceData == null)
            {
                return;
            }

            // The cooldown timestamp is set only when there is data to send. A cancel or a
            // too-short recording therefore never blocks the next recording.
            mLastRecordTime = Time.realtimeSinceStartup;

            GM.NM.MsgNet.Reg_UploadVoiceV2((delegate(LitJson.JsonData data)
            {
                // These three fields match the '&' layout that MessageItem splits, and the sender
                // panel sends this string with its current message type.
                GM.PM.GetPage<Panel_Account_Message_Sender>().SendTextMessage(data["audioUrl"].ToString() + "&" + mVoiceLenghForSend + "&" + mMic.VoiceTime);
            }),false);

            GM.NM.MsgNet.UploadVoiceV2(mVoiceData, mVoiceLenghForSend, 72);
        }

        public void Cancel()
        {
            StopListen();
        }

        void Update()
        {
            
            if (mMic.Recording)
            {
                
                // Whole seconds since mMic.VoiceTime; the cast truncates, so 14.9 seconds counts
                // as 14.
                int time = (int)(Time.realtimeSinceStartup - mMic.VoiceTime);

                // Shows the seconds left. For example, time 15 gives "0:45", time 55 gives "0:05"
                // and time 60 gives "0:00".
                if (60 - time < 10)
                {
                    _LabTimeTip.text = "0:0" +(60-time);
                }
                else if (time >= 60)
                {
                    _LabTimeTip.text = "1:00";
                }
                else
                {
                    _LabTimeTip.text ="0:"+ (60-time);
                }
                
                float P = ((float)time) / (float)mMic.MaxTimeRecord;

                _Progress.fillAmount = P;

                // mStop keeps the frames in which time is still 60 from calling Send again.
                // OnRecordStart resets it for the next recording.
                if (time == 60 && !mStop)
                {
                    mStop = true;
                    Send();
                }
            }
            else
            {
                // Greys the button for the same 3-second window in which StartListen refuses to
                // start.
                if (Time.realtimeSinceStartup - mLastRecordTime < 3)
                {
                    mSelf.color = Color.gray;
                }
                else
                {
                    mSelf.color = Color.white;
                }
            }

        }

        void OnClick()
        {
            // Clicks while a recording is running are ignored. Stopping goes through Send or
            // Cancel instead.
            if (!mMic.Recording)
            {
                StartListen();
            }
        }

        void StartListen()
        {
            if(Time.realtimeSinceStartup-mLastRecordTime<3)
            {
                return;
            }

            mMic.StartListen();
        }
        void StopListen()
        {
            mMic.StopListen();
        }

    }


}
