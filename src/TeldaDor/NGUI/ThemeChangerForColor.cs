using System.Collections.Generic;
using UnityEngine;

namespace TeldaDor.NGUI
{
    /// <summary>
    /// change theme of UI, Change Color
    /// </summary>
    public class ThemeChangerForColor : ThemeChanger
    {
        public List<Color> _Colors;

        void Awake()
        {
            // Max level is set to the last valid index; the list is
            // indexed with the clamped level.
            mMaxLevel = _Colors.Count - 1;
        }

        void Start()
        {
        }

        public override void ChangTheme(int level)
        {
            base.ChangTheme(level);
            GetComponent<UITexture>().color = _Colors[Mathf.Clamp(level, 0, mMaxLevel)];
        }
}
}
