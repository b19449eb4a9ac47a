// Stand-in for Easy Movie Texture's MediaPlayerCtrl: decodes no video, but finds the file it was given as the player
// would (a URL is fetched; another name is a file under MovieFolder, the app's StreamingAssets unless the host names
// another folder) and reads the movie's length from its MP4 header. Once read it is READY (OnReady; then it plays if
// m_bAutoPlay); a PLAYING movie advances with the engine's clock at its speed and reaches END after its length
// (OnEnd). A file it cannot find gives ERROR with MEDIA_ERROR_IO, one with no MP4 length MEDIA_ERROR_MALFORMED.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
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

    // Where a movie named without a folder is found.
    public static string MovieFolder;

    protected MEDIAPLAYER_STATE m_CurrentState = MEDIAPLAYER_STATE.NOT_READY;
    private Task<double> mLoading;
    private double mLength;
    private double mPosition;
    private float mSpeed = 1f;

    protected virtual void Start()
    {
        if (!string.IsNullOrEmpty(m_strFileName) && mLoading == null && m_CurrentState == MEDIAPLAYER_STATE.NOT_READY)
        {
            Load(m_strFileName);
        }
    }

    protected virtual void Update()
    {
        if (mLoading != null)
        {
            if (!mLoading.IsCompleted)
            {
                return;
            }
            double length = mLoading.IsFaulted ? -1 : mLoading.Result;
            mLoading = null;
            if (length <= 0)
            {
                Debug.Log("MediaPlayerCtrl: " + (length < 0 ? "no movie at " : "no MP4 length in ") + m_strFileName);
                m_CurrentState = MEDIAPLAYER_STATE.ERROR;
                if (OnVideoError != null)
                {
                    OnVideoError(length < 0 ? MEDIAPLAYER_ERROR.MEDIA_ERROR_IO : MEDIAPLAYER_ERROR.MEDIA_ERROR_MALFORMED, MEDIAPLAYER_ERROR.MEDIA_ERROR_UNKNOWN);
                }
                return;
            }
            mLength = length;
            m_CurrentState = MEDIAPLAYER_STATE.READY;
            Debug.Log("MediaPlayerCtrl: ready, " + m_strFileName + " (" + length.ToString("0.0") + " s)");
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
        // The position follows Time.deltaTime, so a Time.timeScale of 0.5 halves the playing speed
        // and 0 stops it. The device player plays in real time whatever the time scale.
        mPosition += Time.deltaTime * mSpeed;
        if (mPosition < mLength)
        {
            return;
        }
        mPosition = mLength;
        m_CurrentState = MEDIAPLAYER_STATE.END;
        Debug.Log("MediaPlayerCtrl: end of " + m_strFileName);
        if (OnEnd != null)
        {
            OnEnd();
        }
    }

    public void Load(string strFileName)
    {
        m_strFileName = strFileName;
        mPosition = 0;
        m_CurrentState = MEDIAPLAYER_STATE.NOT_READY;
        string folder = MovieFolder ?? Application.streamingAssetsPath;
        mLoading = Task.Run(() => Length(strFileName, folder));
    }

    // The movie's length in seconds (0: no MP4 length in it), or -1 when there is no such movie.
    private static double Length(string name, string folder)
    {
        if (string.IsNullOrEmpty(name))
        {
            return -1;
        }
        byte[] bytes;
        if (name.StartsWith("http://") || name.StartsWith("https://"))
        {
            // The whole file is downloaded before the movie can become READY, while the device
            // player streams a URL and can start before the download ends.
            using (HttpClient http = new HttpClient())
            {
                HttpResponseMessage response = http.GetAsync(name).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode)
                {
                    return -1;
                }
                bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            }
        }
        else
        {
            string path = name.StartsWith("file://") ? new Uri(name).LocalPath : Path.Combine(folder, name);
            if (!File.Exists(path))
            {
                return -1;
            }
            bytes = File.ReadAllBytes(path);
        }
        return Mp4Length(bytes, 0, bytes.Length);
    }

    // Walks the MP4 boxes for the movie header (moov/mvhd): duration / timescale.
    private static double Mp4Length(byte[] b, long at, long end)
    {
        while (at + 8 <= end)
        {
            long size = Big(b, at, 4);
            string type = System.Text.Encoding.ASCII.GetString(b, (int)at + 4, 4);
            long header = 8;
            if (size == 1 && at + 16 <= end)
            {
                size = Big(b, at + 8, 8);
                header = 16;
            }
            else if (size == 0)
            {
                size = end - at;
            }
            if (size < header || at + size > end)
            {
                return 0;
            }
            if (type == "moov")
            {
                return Mp4Length(b, at + header, at + size);
            }
            if (type == "mvhd" && size >= header + 32)
            {
                long p = at + header;
                bool wide = b[p] == 1;
                long scale = Big(b, p + (wide ? 20 : 12), 4);
                long duration = Big(b, p + (wide ? 24 : 16), wide ? 8 : 4);
                return scale > 0 ? (double)duration / scale : 0;
            }
            at += size;
        }
        return 0;
    }

    private static long Big(byte[] b, long at, int n)
    {
        long v = 0;
        for (int i = 0; i < n; i++)
        {
            v = (v << 8) | b[at + i];
        }
        return v;
    }

    public void Play()
    {
        if (m_CurrentState == MEDIAPLAYER_STATE.NOT_READY || m_CurrentState == MEDIAPLAYER_STATE.ERROR)
        {
            return;
        }
        if (m_CurrentState == MEDIAPLAYER_STATE.END || m_CurrentState == MEDIAPLAYER_STATE.STOPPED)
        {
            mPosition = 0;
        }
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
        mLoading = null;
        mPosition = 0;
        mLength = 0;
        m_CurrentState = MEDIAPLAYER_STATE.NOT_READY;
    }

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        return m_CurrentState;
    }

    public void SetSeekBarValue(float value)
    {
        mPosition = Mathf.Clamp01(value) * mLength;
    }

    public float GetSeekBarValue()
    {
        return mLength > 0 ? (float)(mPosition / mLength) : 0f;
    }

    public void SetSpeed(float speed)
    {
        mSpeed = speed;
    }
}
