/*
 * Plays a treasure-hunt score sound from the object's own AudioSource. It destroys its game object
 * time seconds after Start, which is 1 second by default.
 */
using UnityEngine;

public class TreasureGetScore : MonoBehaviour
{
    public AudioClip[] _scoreSE;

    private AudioSource mSEAudioSource;
    public float time = 1.0f;
    private void Awake()
    {
        mSEAudioSource = gameObject.AddComponent<AudioSource>();
        mSEAudioSource.loop = false;
        mSEAudioSource.playOnAwake = false;
    }

    // Use this for initialization
    void Start()
    {
        Destroy(this.gameObject , time);
    }

    /// <summary>
    /// Play SE
    /// </summary>
    /// <param name="channel"></param>
    public void PlaySE(SE.TreasureHuntChannel channel)
    {
        // When sound is off, it returns before touching the clips.
        if (!TeldaDor.GM.Sound.SoundEnable) return;
        try
        {
            int index = 0;
            // PlusScore, PlusScoreSwitch and MinusScore use clips 0, 1 and 2; any other channel
            // falls back to clip 0.
            switch (channel)
            {
                case SE.TreasureHuntChannel.PlusScore:
                    index = 0;
                    break;
                case SE.TreasureHuntChannel.PlusScoreSwitch:
                    index = 1;
                    break;
                case SE.TreasureHuntChannel.MinusScore:
                    index = 2;
                    break;
                default:
                    break;
            }

            AudioClip clip = _scoreSE[index];
            mSEAudioSource.clip = clip;
            mSEAudioSource.Play();
        }
        catch (System.Exception e)
        {
            // An index beyond _scoreSE or an unset array ends up here, and it is logged rather
            // than thrown.
            Log.e("play se error" + e);
        }
    }
}
