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
            // Max level is set to the last index of the list.
            mMaxLevel = _Unit.Count - 1;
        }

        void Start()
        {
        }

        public override void ChangTheme(int level)
        {
            base.ChangTheme(level);
            GetComponent<UITexture>().mainTexture = _Unit[Mathf.Clamp(level, 0, _Unit.Count - 1)];
        }
}
}
