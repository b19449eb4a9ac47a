/*
 * Shows one texture from _Unit on the attached UITexture. The level is clamped into the list's
 * range.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRAVOVIA.Main.UI
{
    public class ThemeLogo : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake to the last index of _Unit, so ChangTheme must not run before Awake.
        /// </summary>
        int mMaxLevel;
        int mCurrentLevel;

        public List<Texture> _Unit;

        void Awake()
        {
            // Max level is the last valid index.
            mMaxLevel = _Unit.Count - 1;
        }

        public void ChangTheme(int level)
        {
            // Example with three textures: level 5 is cut to 2, and level -1 is raised to 0.
            mCurrentLevel = level;
            // Negative levels are clamped to zero.
            if (level > mMaxLevel)
            {
                mCurrentLevel = mMaxLevel;
            }
            if (mCurrentLevel < 0)
            {
                mCurrentLevel = 0;
            }
            GetComponent<UITexture>().mainTexture = _Unit[mCurrentLevel];
        }
    }}
