using UnityEngine;

namespace TeldaDor.NGUI
{
    public class ThemeChanger : MonoBehaviour
    {
        /// <summary>
        /// Derived classes set the max level in Awake.
        /// </summary>
        protected int mMaxLevel;
        protected int mCurrentLevel;

        public virtual void ChangTheme(int level)
        {
            // Only mCurrentLevel is clamped here; subclasses clamp the level they index with.
            if (level < 0)
            {
                mCurrentLevel = 0;
            }
            else if (level > mMaxLevel)
            {
                mCurrentLevel = mMaxLevel;
            }
        }
    }
}
