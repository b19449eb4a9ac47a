// Stand-in for UnityEngine.AudioSource: no sound is made; a source keeps its settings and counts as playing from
// Play until its clip's length has passed on the engine's real-time clock (or until Stop).
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool mPlaying;
        private bool mPaused;
        private float mStartTime;
        private float mPausedAt;
        private float mOneShotEnd;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        private float Now { get { return Time.realtimeSinceStartup; } }
        private float Elapsed { get { return (mPaused ? mPausedAt : Now) - mStartTime; } }

        public bool isPlaying
        {
            get
            {
                if (!mPaused && Now < mOneShotEnd)
                {
                    return true;
                }
                return mPlaying && !mPaused && clip != null && (loop || Elapsed < clip.length);
            }
        }

        public float time
        {
            get
            {
                if (clip == null || !mPlaying || clip.length <= 0f)
                {
                    return 0f;
                }
                return loop ? Elapsed % clip.length : Math.Min(Elapsed, clip.length);
            }
            set
            {
                mStartTime = (mPaused ? mPausedAt : Now) - value;
            }
        }

        public void Play()
        {
            if (clip != null)
            {
                mPlaying = true;
                mPaused = false;
                mStartTime = Now;
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                // volumeScale is ignored here, where Unity scales the one-shot's volume by it.
                mOneShotEnd = Math.Max(mOneShotEnd, Now + clip.length);
            }
        }

        public void Stop()
        {
            mPlaying = false;
            mPaused = false;
            mOneShotEnd = 0f;
        }

        public void Pause()
        {
            if (!mPaused)
            {
                mPaused = true;
                mPausedAt = Now;
            }
        }

        public void UnPause()
        {
            if (mPaused)
            {
                mStartTime += Now - mPausedAt;
                mPaused = false;
            }
        }
    }
}
