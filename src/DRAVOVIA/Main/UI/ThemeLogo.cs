using System.Collections.Generic;
using UnityEngine;

namespace DRAVOVIA.Main.UI
{
    public class ThemeLogo : MonoBehaviour
    {
        int mMaxLevel;
        int mCurrentLevel;

        public List<Texture> _Unit;

        void Awake()
        {
            // Max level equals Count, so the clamp to it still lands one past the last valid
            // index.
            mMaxLevel = _Unit.Count;
        }

        public void ChangTheme(int level)
        {
            mCurrentLevel = level;
            // Negative levels are not clamped.
            if (level > mMaxLevel)
            {
                mCurrentLevel = mMaxLevel;
            }
            GetComponent<UITexture>().mainTexture = _Unit[mCurrentLevel];
        }
    }}
