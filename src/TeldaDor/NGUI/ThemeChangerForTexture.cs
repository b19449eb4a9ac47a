using System.Collections.Generic;
using UnityEngine;

namespace TeldaDor.NGUI
{
    /// <summary>
    /// change theme of UI, Change Texture
    /// </summary>
    public class ThemeChangerForTexture : ThemeChanger
    {
        public List<Texture> _Unit;

        void Awake()
        {
            // Max level is set to Count, so the clamp can still allow one past the last index.
            mMaxLevel = _Unit.Count;
        }

        void Start()
        {
        }

        public override void ChangTheme(int level)
        {
            base.ChangTheme(level);
            GetComponent<UITexture>().mainTexture = _Unit[level];
        }
}
}
