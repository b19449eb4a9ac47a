// Stand-in for Unity's animation components (Animator, Animation and AnimationClip/State, RuntimeAnimatorController):
// nothing moves; they keep the state asked for and when it started, and a legacy clip counts as playing for its length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class AnimationState
    {
        internal float mStartTime;
        internal bool mPlaying;

        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip == null ? 0f : clip.length; } }
        public float time { get { return mPlaying ? (Time.time - mStartTime) * speed : 0f; } }

        internal bool Running
        {
            get
            {
                WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : clip != null ? clip.wrapMode : WrapMode.Default;
                return mPlaying && (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || time < length);
            }
        }
    }

    public class Animation : Behaviour
    {
        private readonly List<AnimationState> mStates = new List<AnimationState>();
        private AnimationClip mClip;

        public AnimationClip clip
        {
            get { return mClip; }
            set
            {
                mClip = value;
                if (value != null && this[value.name] == null)
                {
                    AddClip(value, value.name);
                }
            }
        }

        public AnimationState this[string name]
        {
            get { return mStates.Find(s => s.name == name); }
        }

        public bool isPlaying { get { return mStates.Exists(s => s.Running); } }

        public void AddClip(AnimationClip clip, string newName)
        {
            mStates.RemoveAll(s => s.name == newName);
            mStates.Add(new AnimationState { name = newName, clip = clip });
        }

        public bool Play()
        {
            return mClip != null && Play(mClip.name);
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            Stop();
            state.mPlaying = true;
            state.mStartTime = Time.time;
            return true;
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.Running;
        }

        public void Stop()
        {
            foreach (AnimationState state in mStates)
            {
                state.mPlaying = false;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal int mHash;
        internal float mNormalizedTime;

        public int shortNameHash { get { return mHash; } }
        public float normalizedTime { get { return mNormalizedTime; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == mHash; }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, int> mLayerStates = new Dictionary<int, int>();
        private readonly Dictionary<int, float> mLayerStarts = new Dictionary<int, float>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? string.Empty)
                {
                    h = (h ^ c) * 16777619;
                }
                return (int)h;
            }
        }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            // Layer -1 becomes layer 0 here; in Unity, -1 plays the first state with that name in
            // any layer.
            int l = Math.Max(layer, 0);
            mLayerStates[l] = stateNameHash;
            mLayerStarts[l] = Time.time - (float.IsInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            int hash;
            // A layer that was never played gives a zero hash and a zero time, where Unity reports
            // the controller's default state.
            if (mLayerStates.TryGetValue(layerIndex, out hash))
            {
                info.mHash = hash;
                // The result is seconds since Play times speed, not divided by the state's length,
                // and the normalizedTime argument to Play was subtracted as seconds. So it counts
                // seconds rather than loops as in Unity: 2 s after Play at speed 1 gives 2.
                info.mNormalizedTime = (Time.time - mLayerStarts[layerIndex]) * speed;
            }
            return info;
        }
    }
}
