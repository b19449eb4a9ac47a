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
            // Max level is set to Count, which is one past the last valid index; the list is
            // indexed with the raw level.
            mMaxLevel = _Colors.Count;
        }

        void Start()
        {
        }

        public override void ChangTheme(int level)
        {
            base.ChangTheme(level);
            GetComponent<UITexture>().color = _Colors[level];
        }
}
}
