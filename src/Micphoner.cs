/*
 * Voice-chat button panel. A click starts a MicphoneUtil recording, and Update shows the elapsed
 * time and progress while it runs. The stop callback keeps the samples for Send, which uploads
 * them and tells the rival the uploaded URL and sample count. The rival is also told when
 * recording starts and stops, through a "Voice_Tip" message of 1 or 0. Incoming voice messages are
 * downloaded into MicEntity items and queued in mMicList; every 30 frames Update plays the next
 * one if the AudioSource is idle.
 */
using System;
using System.IO;
using System.Collections;
using TeldaDor;
using UnityEngine;
using LitJson;

public class Micphoner : MonoBehaviour
{
    /// <summary>
    /// Path of a downloaded voice file plus its sample count, which Play needs to size the
    /// AudioClip.
    /// </summary>
    public class MicEntity
    {
        public string Path;
        public int Count;

        public MicEntity(string path, int count)
        {
            Path = path;
            Count = count;
        }
    }

    public UILabel _LabTimeTip;
    public UISprite _Progress;
    public UISprite _timeCount;

    public GameObject _Sendbtn;
    public GameObject _Cancelbtn;

    private MicphoneUtil mMic;
    private AudioSource mAudio;
    private int mVoiceLenghForSend = 0;
    private byte[] mVoiceData = null;

    private Queue mMicList;

    private UISprite mSelf;
    /// <summary>
    /// Set by Send; StartListen refuses to record again within 3 seconds of it. Cancel does not set
    /// it.
    /// </summary>
    private float mLastRecordTime = 0f;
    private bool mIsPlaying = false;
    private float mStartRecordTime;

    private bool mStop = false;

    void Start()
    {
        mMicList = new Queue();
        mAudio = GetComponent<AudioSource>();
        mMic = GetComponent<MicphoneUtil>();
        mMic.Reg_VoiceStart(OnRecordStart);
        mMic.Reg_VoiceStop(OnRecordStop);
        GM.NM.OnlineNet.Reg_VoiceMessage(OnVoiceMessageBack, false);
    }

    void OnEnable()
    {
        _timeCount.alpha = 0;

        _Sendbtn.SetActive(false);
        _Cancelbtn.SetActive(false);
    }

    void OnDestroy()
    {
        GM.NM.OnlineNet.UnReg_VoiceMessage(null);
    }

    private void OnVoiceMessageBack(JsonData data)
    {
        GM.NM.OnlineNet.DownloadVoice(data["url"].ToString(),
                                    int.Parse(data["count"].ToString()),
                                        delegate(JsonData voiceData)
        {
            string path = voiceData["path"].ToString();
            int count = int.Parse(voiceData["count"].ToString());
            MicEntity mic = new MicEntity(path, count);
            mMicList.Enqueue(mic);
            if (!mIsPlaying)
            {
                // Plays at once only when nothing is known to be playing; otherwise Update picks
                // the item up later.
                this.Play((MicEntity)mMicList.Dequeue());
            }
        });
    }

    /// <summary>
    /// Raises the record start event.
    /// </summary>
    private void OnRecordStart()
    {
        mStop = false;

        _timeCount.alpha = 1;

        _Sendbtn.SetActive(true);
        _Cancelbtn.SetActive(true);

        mStartRecordTime = Time.realtimeSinceStartup;

        GM.NM.OnlineNet.SendMessageToRival("Voice_Tip", "1");
    }

    /// <summary>
    /// Raises the record stop event.
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="count">Count.</param>
    /// <param name="time">Time.</param>
    private void OnRecordStop(float[] data, int count, int time)
    {
        GM.NM.OnlineNet.SendMessageToRival("Voice_Tip", "0");

        mStop = true;

        _timeCount.alpha = 0;

        _Sendbtn.SetActive(false);
        _Cancelbtn.SetActive(false);
        _Progress.fillAmount = 0;

        // Recordings shorter than 1 second are discarded, so a later Send finds mVoiceData null
        // and uploads nothing.
        if (time < 1)
        {
            mVoiceData = null;
            mVoiceLenghForSend = 0;
            return;
        }

        mVoiceLenghForSend = count;
        mVoiceData = MoMoUtils.ToByteArray(data);

        // At 60 seconds or more the recording is sent automatically. The StopListen inside Send
        // then returns early, because recording has already stopped.
        if (time >= 60)
        {
            Send();
        }

        Log.i("time: " + time);
        Log.i("size: " + (mVoiceData.Length / 1024) + " k");
    }

    /// <summary>
    /// Send this instance.
    /// </summary>
    public void Send()
    {
        // Stopping first makes MicphoneUtil call OnRecordStop at once, which fills mVoiceData
        // before the null check below.
        StopListen();
        mLastRecordTime = Time.realtimeSinceStartup;

        if (mVoiceData == null)
        {
            return;
        }

        GM.NM.OnlineNet.UploadVoice(mVoiceData, mVoiceLenghForSend, delegate (JsonData data)
        {
            // The rival receives the URL and sample count joined by '&', e.g. "<url>&16000" for 2
            // s at 8000 Hz.
            GM.NM.OnlineNet.SendMessageToRival("Voice", data["audioUrl"].ToString() + "&" + mVoiceLenghForSend);
        });
    }

    /// <summary>
    /// Cancel this instance.
    /// </summary>
    public void Cancel()
    {
        StopListen();
    }

    private void onVoiceUploaded(JsonData data)
    {

    }

    private void Play(MicEntity mic)
    {
        byte[] data = File.ReadAllBytes(mic.Path);
        AudioClip clip = AudioClip.Create(string.Empty, mic.Count, 1, mMic.Frequency, false);
        clip.SetData(MoMoUtils.ToFloatArray(data), 0);
        mAudio.PlayOneShot(clip);
        mIsPlaying = true;
    }

    void Update()
    {
        if (Time.frameCount % 30 == 0)
        {
            // mIsPlaying is refreshed from the AudioSource here, so the true value set by Play
            // lasts until the next poll.
            mIsPlaying = mAudio.isPlaying;
            if (!mIsPlaying && mMicList.Count > 0)
            {
                this.Play((MicEntity)mMicList.Dequeue());
            }
        }

        //updata time label tip
        if (mMic.Recording)
        {
            int count = (int)(Time.realtimeSinceStartup - mMic.VoiceTime);
            int tipCount = count;

            // Label examples: 7 s gives "0:07", 42 s gives "0:42", and 60 s or more gives "1:00".
            if (tipCount < 10 && tipCount >= 0)
            {
                _LabTimeTip.text = "0:0" + tipCount;
            }
            else if (tipCount >= 60)
            {
                _LabTimeTip.text = "1:00";
            }
            else
            {
                _LabTimeTip.text = "0:" + tipCount;
            }

            // With MaxTimeRecord at 61 the divisor is 60, so 30 s gives a fill of 0.5 and 60 s a
            // full bar.
            float d = (float)count / (mMic.MaxTimeRecord - 1);
            _Progress.fillAmount = d;
        }
    }

    void OnClick()
    {
        if (!mMic.Recording)
        {
            StartListen();
            // Runs whenever recording was not already on, even if the 3-second cooldown makes
            // StartListen return without recording.
            GM.LEDController.SendVoiceMessage();
        }
    }

    private void StartListen()
    {
        if (Time.realtimeSinceStartup - mLastRecordTime < 3)
            return;

        mMic.StartListen();
    }

    private void StopListen()
    {
        mMic.StopListen();
    }
}
