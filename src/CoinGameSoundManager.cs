/*
 * Plays sound effects and background music for several mini-games through two AudioSources created
 * on this object, one for effects and one for music. Each play method first checks the global
 * sound switch. It then looks up a clip by the enum value's integer in a shared array, so the
 * effect channels of all games share one index space and the music channels another. Errors such
 * as an index past the end of the array are caught and logged, not thrown.
 */
using UnityEngine;
using TeldaDor;

public class CoinGameSoundManager : MonoBehaviour
{
    public AudioClip[] _CoinSE;
    public AudioClip[] _CoinBGM;

    AudioSource mSEAudioSource;
    AudioSource mBGMAudioSource;
    public bool _BgmLoop = false;

    /// <summary>
    /// Awake must run before any play call, because the sources are created here. _BgmLoop is
    /// copied once, so changing it later does not change looping.
    /// </summary>
    void Awake()
    {
        mSEAudioSource = gameObject.AddComponent<AudioSource>();
        mSEAudioSource.loop = false;
        mSEAudioSource.playOnAwake = false;
        mBGMAudioSource = gameObject.AddComponent<AudioSource>();
        mBGMAudioSource.loop = _BgmLoop;
        mBGMAudioSource.playOnAwake = false;
    }
    public void PlaySE(SE.CoinGameChannel channel)
    {
        if (!GM.Sound.SoundEnable)
        {
            return;
        }
        try
        {
            {
            // There is only one effect source, so a new effect replaces the clip and cuts off any
            // effect still playing.
            AudioClip clip = _CoinSE[(int)channel];
            mSEAudioSource.clip = clip;
            mSEAudioSource.Play();
            }
        }
        catch (System.Exception ex)
        {
            Log.e("play se error" + ex);
        }
    }
    public void PlaySE(SE.TreasureHuntChannel channel)
    {
        if (!GM.Sound.SoundEnable)
        {
            return;
        }
        try
        {
            Log.i("play SE:" + channel);
            Log.i("play SE index:" + (int)channel);
            // The TreasureHunt value indexes the same _CoinSE array as the CoinGame overload, so
            // both enums must follow the array's order.
            AudioClip clip = _CoinSE[(int)channel];
            mSEAudioSource.clip = clip;
            mSEAudioSource.Play();
        }
        catch (System.Exception ex)
        {
            Log.e("play se error" + ex);
        }
    }
    public void PlaySE(SE.TiCTacToeChannel channel)
    {
        if (!GM.Sound.SoundEnable)
        {
            return;
        }
        try
        {
            Log.i("play SE:" + channel);
            Log.i("play SE index:" + (int)channel);
            AudioClip clip = _CoinSE[(int)channel];
            mSEAudioSource.clip = clip;
            mSEAudioSource.Play();
        }
        catch (System.Exception ex)
        {
            Log.e("play se error" + ex);
        }
    }
    public void StopSE ()
    {
        mSEAudioSource.Stop();
    }

    public void PlayBGM(BGM.CoinGameChannel channel)
    {
        try
        {
            // Here the sound switch is checked inside the try block. Turning the switch off leaves
            // any music that is already playing running.
            if (!GM.Sound.SoundEnable)
            {
                return;
            }
            AudioClip clip = _CoinBGM[(int)channel];
            mBGMAudioSource.clip = clip;
            mBGMAudioSource.Play();
        }
        catch (System.Exception ex)
        {
            Log.e("play bgm error" + ex);
        }
    }
    public void PlayBGM(BGM.TreasureHuntChannel channel)
    {
        try
        {
            if (!GM.Sound.SoundEnable)
            {
                return;
            }
            AudioClip clip = _CoinBGM[(int)channel];
            mBGMAudioSource.clip = clip;
            mBGMAudioSource.Play();
        }
        catch (System.Exception ex)
        {
            Log.e("play bgm error" + ex);
        }
    }
    public void PlayBGM(BGM.TiCTacToeChannel channel)
    {
        try
        {
            if (!GM.Sound.SoundEnable)
            {
                return;
            }
            AudioClip clip = _CoinBGM[(int)channel];
            mBGMAudioSource.clip = clip;
            mBGMAudioSource.Play();
        }
        catch (System.Exception ex)
        {
            Log.e("play bgm error" + ex);
        }
    }
    public void StopBGM()
    {
        try
        {
            mBGMAudioSource.Stop();
            // Clearing the clip means a later UnPauseBGM has nothing to resume until PlayBGM sets
            // a new clip.
            mBGMAudioSource.clip = null;
        }
        catch (System.Exception ex)
        {
            Log.e("stop bgm error" + ex);
        }
    }
    public void PauseBGM()
    {
        try
        {
            mBGMAudioSource.Pause();
        }
        catch (System.Exception ex)
        {
            Log.e("PauseBGM error" + ex);
        }
    }
    public void UnPauseBGM()
    {
        try
        {
            mBGMAudioSource.UnPause();
        }
        catch (System.Exception ex)
        {
            Log.e("UnPauseBGM error" + ex);
        }
    }
}
