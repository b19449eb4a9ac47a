/*
 * Records through the MicphoneUtil on the same object, uploads each finished recording, and plays
 * voice files from a queue of paths on its AudioSource. Paths that arrive while a clip plays wait
 * in mPathList. A repeating DelayPlay, run every 2 seconds, takes one path each time the source is
 * idle and cancels itself once the queue is empty. mVoiceLengh is shared state: the stop callback
 * stores the latest recording's sample count, and Play uses it to size every clip.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using TeldaDor;
using System.IO;

public class MicphoneTestor : MonoBehaviour
{
    private MicphoneUtil mMic;
    private AudioSource mAundio;
    /// <summary>
    /// Sample count of the latest local recording, and the clip length Play uses for every file it
    /// plays. It is 0 until the first recording stops.
    /// </summary>
    private int mVoiceLengh = 0;
    private Queue mPathList;
    void Start()
    {
        mPathList = new Queue();
        mAundio = GetComponent<AudioSource>();
        mMic = GetComponent<MicphoneUtil>();
        mMic.Reg_VoiceStart(OnRecordStart);
        mMic.Reg_VoiceStop(OnRecordStop);
    }

    /// <summary>
    /// Raises the record stop event.
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="count">Count.</param>
    /// <param name="time">Time.</param>
    private void OnRecordStop(float[] data, int count, int time)
    {
        Log.i("time: " +  time);
        mVoiceLengh = count;
        byte[] mVoiceData = MoMoUtils.ToByteArray(data);
        Log.i("size: " + (mVoiceData.Length / 1024) + " k");
        GM.NM.OnlineNet.UploadVoice(mVoiceData, 
                                    mVoiceLengh,
                                    delegate (JsonData info)
        {
            if (mAundio.isPlaying)
            {
                Log.i("is playing now!!");
            }
        });
    }

    private void OnDownloadVoiceCallback(JsonData data)
    {
        string path = data["path"].ToString();

        mPathList.Enqueue(path);
        if (mAundio.isPlaying)
        {
            if (!IsInvoking("DelayPlay"))
            {
                Log.i("Start Delay Play");
                // The first call comes after 2 s and then every 2 s, until DelayPlay cancels it
                // when the queue is empty.
                InvokeRepeating("DelayPlay", 2, 2);
            }
            else
            {
                Log.i("Delay Play is running");
            }
        }
        else
        {
            Play(mPathList.Dequeue().ToString());
        }
    }

    private void DelayPlay()
    {
        if (mAundio.isPlaying == false)
        {
            Play(mPathList.Dequeue().ToString());
            if (mPathList.Count == 0 && IsInvoking("DelayPlay"))
            {
                Log.i("Stop Delay Play");
                CancelInvoke("DelayPlay");
            }
        }
    }

    private void Play(string path)
    {
        byte[] voicesData = File.ReadAllBytes(path);

        Log.i("download size: " + (voicesData.Length / 1024) + " k");
        // Mono at 8000 Hz, matching MicphoneUtil's default Frequency.
        AudioClip clip = AudioClip.Create(string.Empty, mVoiceLengh, 1, 8000, false);
        clip.SetData(MoMoUtils.ToFloatArray(voicesData), 0);
        mAundio.clip = clip;
        mAundio.Play();
    }

    private void OnRecordStart()
    {
    }

}
