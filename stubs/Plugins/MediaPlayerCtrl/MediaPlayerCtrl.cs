// Stand-in for Easy Movie Texture's MediaPlayerCtrl: keeps the file name, state, seek position and speed, and
// decodes no video. Load makes it READY on the next frame (OnReady, then plays if m_bAutoPlay; an empty name gives
// ERROR and OnVideoError instead); a clip that is PLAYING reaches its end on the following frame (seek bar 1,
// state END, OnEnd).
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR
    }

    public enum MEDIAPLAYER_ERROR
    {
        MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK = 200,
        MEDIA_ERROR_IO = -1004,
        MEDIA_ERROR_MALFORMED = -1007,
        MEDIA_ERROR_TIMED_OUT = -110,
        MEDIA_ERROR_UNSUPPORTED = -1010,
        MEDIA_ERROR_SERVER_DIED = 100,
        MEDIA_ERROR_UNKNOWN = 1
    }

    public delegate void VideoReady();
    public delegate void VideoEnd();
    public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);

    public string m_strFileName;
    public bool m_bAutoPlay = true;
    public VideoReady OnReady;
    public VideoEnd OnEnd;
    public VideoError OnVideoError;

    protected MEDIAPLAYER_STATE m_CurrentState = MEDIAPLAYER_STATE.NOT_READY;
    private bool mLoading;
    private bool mPlayedFrame;
    private float mSeek;
    private float mSpeed = 1f;

    protected virtual void Start()
    {
        if (!string.IsNullOrEmpty(m_strFileName) && !mLoading && m_CurrentState == MEDIAPLAYER_STATE.NOT_READY)
        {
            Load(m_strFileName);
        }
    }

    protected virtual void Update()
    {
        if (mLoading)
        {
            mLoading = false;
            if (string.IsNullOrEmpty(m_strFileName))
            {
                m_CurrentState = MEDIAPLAYER_STATE.ERROR;
                if (OnVideoError != null)
                {
                    OnVideoError(MEDIAPLAYER_ERROR.MEDIA_ERROR_IO, MEDIAPLAYER_ERROR.MEDIA_ERROR_UNKNOWN);
                }
                return;
            }
            m_CurrentState = MEDIAPLAYER_STATE.READY;
            if (OnReady != null)
            {
                OnReady();
            }
            if (m_bAutoPlay && m_CurrentState == MEDIAPLAYER_STATE.READY)
            {
                Play();
            }
            return;
        }
        if (m_CurrentState != MEDIAPLAYER_STATE.PLAYING)
        {
            return;
        }
        if (!mPlayedFrame)
        {
            mPlayedFrame = true;
            return;
        }
        mSeek = 1f;
        m_CurrentState = MEDIAPLAYER_STATE.END;
        if (OnEnd != null)
        {
            OnEnd();
        }
    }

    public void Load(string strFileName)
    {
        m_strFileName = strFileName;
        mSeek = 0f;
        mPlayedFrame = false;
        m_CurrentState = MEDIAPLAYER_STATE.NOT_READY;
        mLoading = true;
    }

    public void Play()
    {
        if (m_CurrentState == MEDIAPLAYER_STATE.NOT_READY || m_CurrentState == MEDIAPLAYER_STATE.ERROR)
        {
            return;
        }
        if (m_CurrentState == MEDIAPLAYER_STATE.END || m_CurrentState == MEDIAPLAYER_STATE.STOPPED)
        {
            mSeek = 0f;
        }
        mPlayedFrame = false;
        m_CurrentState = MEDIAPLAYER_STATE.PLAYING;
    }

    public void Pause()
    {
        if (m_CurrentState == MEDIAPLAYER_STATE.PLAYING)
        {
            m_CurrentState = MEDIAPLAYER_STATE.PAUSED;
        }
    }

    public void Stop()
    {
        if (m_CurrentState == MEDIAPLAYER_STATE.PLAYING || m_CurrentState == MEDIAPLAYER_STATE.PAUSED)
        {
            m_CurrentState = MEDIAPLAYER_STATE.STOPPED;
        }
    }

    public void UnLoad()
    {
        mLoading = false;
        mSeek = 0f;
        m_CurrentState = MEDIAPLAYER_STATE.NOT_READY;
    }

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        return m_CurrentState;
    }

    public void SetSeekBarValue(float value)
    {
        mSeek = Mathf.Clamp01(value);
    }

    public float GetSeekBarValue()
    {
        return mSeek;
    }

    public void SetSpeed(float speed)
    {
        mSpeed = speed;
    }
}
