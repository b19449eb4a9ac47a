using UnityEngine;
using System.Collections.Generic;
using TeldaDor;

/// <summary>
/// Captures one recording from the default microphone and passes the captured samples to the single
/// registered stop callback.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MicphoneUtil : MonoBehaviour
{
    [HideInInspector]
    public int Frequency = 8000;
    /// <summary>
    /// The capture buffer length and the auto-stop limit, both in seconds.
    /// </summary>
    public int MaxTimeRecord = 61;

    private AudioClip clip;
	private float[] mVoiceSamples;
	private List<float> mVoiceData = new List<float>();

    private int posLastSample = 0;

    public bool Recording { get; set; }

    public int VoiceTime { get; set; }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // Start resets this to 61 and overrides any Inspector value.
        MaxTimeRecord = 61;
    }

    #region Events

    public delegate void Del_VoiceStartEvent();
    /// <summary>
    /// The start listen event.
    /// </summary>
    private Del_VoiceStartEvent startListenEvent;

    /// <summary>
    /// Reg_s the voice start.
    /// </summary>
    /// <param name="e">E.</param>
    public void Reg_VoiceStart(Del_VoiceStartEvent e)
    {
        // Only one listener is kept, so registering replaces the previous one.
        this.startListenEvent = e;
    }

    /// <summary>
    /// Uns the reg_ voice start.
    /// </summary>
    public void UnReg_VoiceStart()
    {
        this.startListenEvent = null;
    }

    public delegate void Del_VoiceStopEvent(float[] data, int count, int time);
    /// <summary>
    /// The stop listen event.
    /// </summary>
    private Del_VoiceStopEvent stopListenEvent;

    /// <summary>
    /// Reg_s the voice stop.
    /// </summary>
    /// <param name="e">E.</param>
    public void Reg_VoiceStop(Del_VoiceStopEvent e)
    {
        this.stopListenEvent = e;
    }

    /// <summary>
    /// Uns the reg_ voice stop.
    /// </summary>
    public void UnReg_VoiceStop()
    {
        this.stopListenEvent = null;
    }

    #endregion

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()			
    {
        if (Recording)
        {
            // Each frame stores the write position and a copy of the whole buffer, so StopListen
            // can copy samples 0 up to that position.
            posLastSample = Microphone.GetPosition(null);
            clip.GetData(mVoiceSamples, 0);
            // VoiceTime is truncated to whole seconds, so the limit can be reached up to a second
            // early.
            if (Time.realtimeSinceStartup - VoiceTime >= MaxTimeRecord)
            {
                StopListen();
            }
        }
    }

    /// <summary>
    /// Starts the listen.
    /// </summary>
    public void StartListen()
    {
        // Passing null selects the default device. With loop off, the clip stops filling at
        // MaxTimeRecord seconds; for example, 61 s at 8000 Hz is 488000 samples per channel.
        clip = Microphone.Start(null, false, MaxTimeRecord, Frequency);
        VoiceTime = (int)Time.realtimeSinceStartup;
        Recording = true;

        mVoiceSamples = new float[clip.samples * clip.channels];
		mVoiceData = new List<float>();

        if (startListenEvent != null)
        {
            startListenEvent();
        }
    }

    /// <summary>
    /// Stops the listen.
    /// </summary>
    public void StopListen()
    {
        // A second stop does nothing.
        if (!Recording)
            return;

        Recording = false;
        RecordSound();

        // From here on, VoiceTime holds elapsed whole seconds instead of the start time.
        VoiceTime = (int)(Time.realtimeSinceStartup - VoiceTime);

        Microphone.End(null);

        if (stopListenEvent != null)
        {
            stopListenEvent(mVoiceData.ToArray(), 
					mVoiceData.Count, 
					VoiceTime);
        }
    }

    /// <summary>
    /// Records the sound.
    /// </summary>
    private void RecordSound()
    {
        // Copies from the buffer taken in the last Update, not from a fresh read.
        CopySamples(0, posLastSample);
    }

    /// <summary>
    /// Copies the samples.
    /// </summary>
    /// <param name="ini">Ini.</param>
    /// <param name="max">Max.</param>
    private void CopySamples(int ini, int max)
    {
        for (int i = ini; i < max; i++)
        {
			mVoiceData.Add(mVoiceSamples[i]);
		}  
    }
}
