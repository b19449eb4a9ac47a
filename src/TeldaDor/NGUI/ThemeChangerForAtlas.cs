/*
 * Swaps the atlas of the attached UISprite by theme level. Awake sets the maximum level from the
 * list size. ChangTheme runs the base clamp, then picks the atlas with its own clamped index. For
 * example, with two atlases, level 3 uses index 1. A sprite name that is empty or only whitespace
 * keeps the sprite's current name.
 */
using System.Collections.Generic;
using UnityEngine;


namespace TeldaDor.NGUI
{
    /// <summary>
    /// change theme of UI, Atlas
    /// </summary>
    public class ThemeChangerForAtlas : ThemeChanger
    {
        public List<UIAtlas> _Unit;
        public string _SpriteName;

        void Awake()
        {
            mMaxLevel = _Unit.Count - 1;
        }

        public override void ChangTheme(int level)
        {
            base.ChangTheme(level);
            GetComponent<UISprite>().atlas = _Unit[Mathf.Clamp(level, 0, mMaxLevel)];
            // Whitespace is trimmed first, so a name of only spaces counts as empty and keeps the
            // current sprite name.
            if(_SpriteName.Trim().Equals(string.Empty))
            {
            	return;
            }
            GetComponent<UISprite>().spriteName = _SpriteName;
        }

    }
}
