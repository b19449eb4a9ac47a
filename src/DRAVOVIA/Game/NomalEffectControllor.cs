/*
 * Plays the sound and, for some hits, the visual effect for one dart on the normal board.
 * ShowEffect maps the dart label from GM.GJ.GetDart to one Play method, and each Play method
 * returns at once when PrefsUtil.AwardMovieEnable is false. The bull and T20 methods then spawn an
 * effect under one of five anchor children found in Awake, preferring a theme effect from GM.DBM
 * over a built-in Resources prefab. ThemeSoundSetCheck and ThemeEffectSetCheck read the current
 * game from GM.DBM to choose the sound flag and whether any effect is spawned at all.
 */
using UnityEngine;
using System;
using TeldaDor;
using DRAVOVIA;

namespace DRAVOVIA.Game
{
	/// <summary>
	/// 【通常ダーツボード】ヒットのエフェクトと効果音を再生するクラス
	/// </summary>
	public class NomalEffectControllor : MonoBehaviour, IEffectContollor
    {
        /// <summary>
        /// Filled in Awake by child name; SpawnEffect dereferences them, so the children center,
        /// top_right, top_left, bottom_right and bottom_left must exist for the positions that use
        /// them.
        /// </summary>
        protected Transform _Anchor_Center;
        protected Transform _Anchor_TopRight;
        protected Transform _Anchor_TopLeft;
        protected Transform _Anchor_BottomLeft;
        protected Transform _Anchor_BottomRight;
        /// <summary>
        /// Written by GetNativeEffectFromTheme through ref and then passed to SpawnEffect; its
        /// value carries over from one call to the next.
        /// </summary>
        protected int mPosition = 1;

        protected virtual void Awake()
        {
            _Anchor_Center = transform.Find("center");
            _Anchor_TopRight = transform.Find("top_right");
            _Anchor_TopLeft = transform.Find("top_left");
            _Anchor_BottomRight = transform.Find("bottom_right");
            _Anchor_BottomLeft = transform.Find("bottom_left");
        }

        /// <summary>
        /// The exact labels S-BULL, D-BULL, T20, OUT and - are tested before the Contains checks,
        /// because S-BULL would otherwise match Contains("S") and D-BULL Contains("D"). A label
        /// that matches none of the tests plays nothing.
        /// </summary>
        public virtual void ShowEffect(string key)
        {
            if (!PrefsUtil.AwardMovieEnable) {
                return;
            }
            if (GM.GJ.GetDart(key).Equals("S-BULL"))
            {
                PlaySBullEffect();
            }
            else if (GM.GJ.GetDart(key).Equals("D-BULL"))
            {
                PlayDBullEffect();
            }
            else if (GM.GJ.GetDart(key).Equals("T20"))
            {
                PlayT20Effect();
            }
            else if (GM.GJ.GetDart(key).Equals("OUT") || GM.GJ.GetDart(key).Equals("-"))
            {
                PlayOutEffect();
            }
            else if (GM.GJ.GetDart(key).Contains("S"))
            {
                PlaySEffect();
            }
            else if (GM.GJ.GetDart(key).Contains("D"))
            {
                PlayDEffect();
            }
            else if (GM.GJ.GetDart(key).Contains("T"))
            {
                PlayTEffect();
            }
        }

        /// <summary>
        /// Position 1 and any unlisted value, including the default 0, keep the top-right anchor; 2
        /// to 5 select bottom right, bottom left, top left and center. NGUITools.AddChild then
        /// instantiates the prefab under that anchor.
        /// </summary>
        public virtual void SpawnEffect(GameObject effect, int position = 0)
        {
            GameObject anchor = _Anchor_TopRight.gameObject;
            switch (position)
            {
                case 1:
                    break;
                case 2:
                    anchor = _Anchor_BottomRight.gameObject;
                    break;
                case 3:
                    anchor = _Anchor_BottomLeft.gameObject;
                    break;
                case 4:
                    anchor = _Anchor_TopLeft.gameObject;
                    break;
                case 5:
                    anchor = _Anchor_Center.gameObject;
                    break;
                default:
                    break;
            }
            NGUITools.AddChild(anchor, effect);
        }

        public void PlaySBullEffect()
        {
            if (!PrefsUtil.AwardMovieEnable) {
                return;
            }
            // The sound plays even when no effect follows; its flag is false when
            // ThemeSoundSetCheck holds and true otherwise.
            GM.Sound.PlaySE(SE.Channel.OUTER_BULL, !ThemeSoundSetCheck());
            if (!ThemeEffectSetCheck())
            {
                return;
            }
            // A theme id other than 0 tries the theme effect first. If the theme returns null,
            // control falls through to the built-in prefab at position 0, the top-right anchor.
            if (GM.DBM.GetNativeThemeId(1) != 0)
            {
                GameObject g = GM.DBM.GetNativeEffectFromTheme("sbull", ref mPosition);
                if (g != null)
                {
                    SpawnEffect(g, mPosition);
                    return;
                }
            }
            GameObject sBullEffect = Resources.Load<GameObject>("Prefabs/Animation/prkt_sbull");
            SpawnEffect(sBullEffect, 0);
        }
        public void PlayDBullEffect()
        {
            if (!PrefsUtil.AwardMovieEnable) {
                return;
            }
            GM.Sound.PlaySE(SE.Channel.INNER_BULL, !ThemeSoundSetCheck());
            if (!ThemeEffectSetCheck())
            {
                return;
            }
            if (GM.DBM.GetNativeThemeId(1) != 0)
            {
                GameObject g = GM.DBM.GetNativeEffectFromTheme("dbull", ref mPosition);
                if (g != null)
                {
                    SpawnEffect(g, mPosition);
                    return;
                }
            }
            GameObject dBullEffect = Resources.Load<GameObject>("Prefabs/Animation/prkt_dbull");
            SpawnEffect(dBullEffect, 0);
        }
        public void PlayT20Effect()
        {
            if (!PrefsUtil.AwardMovieEnable) {
                return;
            }
            GM.Sound.PlaySE(SE.Channel.TRIPLE, !ThemeSoundSetCheck());
            if (!ThemeEffectSetCheck())
            {
                return;
            }
            if (GM.DBM.GetNativeThemeId(1) != 0)
            {
                GameObject g = GM.DBM.GetNativeEffectFromTheme("t20", ref mPosition);
                if (g != null)
                {
                    SpawnEffect(g, mPosition);
                    return;
                }
            }
            GameObject t20Effect = Resources.Load<GameObject>("Prefabs/Animation/prkt_t20");
            SpawnEffect(t20Effect, 0);
        }
        public void PlayOutEffect()
        {
            if (!PrefsUtil.AwardMovieEnable) {
                return;
            }
            // A miss only plays a sound, always with true as the flag, whatever the game.
            GM.Sound.PlaySE(SE.Channel.CRICKET_OUT, true);
        }
        /// <summary>
        /// Other singles, doubles and trebles play a sound only and never spawn an effect.
        /// </summary>
        public void PlaySEffect()
        {
            if (!PrefsUtil.AwardMovieEnable) {
                return;
            }
            GM.Sound.PlaySE(SE.Channel.SINGLE, !ThemeSoundSetCheck());
        }
        public void PlayDEffect()
        {
            if (!PrefsUtil.AwardMovieEnable) {
                return;
            }
            GM.Sound.PlaySE(SE.Channel.DOUBLE, !ThemeSoundSetCheck());
        }
        public void PlayTEffect()
        {
            if (!PrefsUtil.AwardMovieEnable) {
                return;
            }
            GM.Sound.PlaySE(SE.Channel.TRIPLE, !ThemeSoundSetCheck());
        }

        #region nativeTheme
        /// <summary>
        /// True for the game named default and for the listed games, which makes the sound calls
        /// pass false; every other game gets true.
        /// </summary>
        private bool ThemeSoundSetCheck()
        {
            if (GM.DBM.gameInfo.gameName.Equals("default"))
            {
                return true;
            }
            if(GM.DBM.gameInfo.game == GameInfo.Game.SHOOT_FORCE ||
                GM.DBM.gameInfo.game == GameInfo.Game.MULTIPLE_CRICKET ||
                GM.DBM.gameInfo.game == GameInfo.Game.FUN_MISSION||
                GM.DBM.gameInfo.game == GameInfo.Game.ROTATION ||
                GM.DBM.gameInfo.game == GameInfo.Game.TREASUER_HUNT)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Bull and T20 effects are spawned only when this returns true, so the game named default
        /// and every listed game get sound alone.
        /// </summary>
        private bool ThemeEffectSetCheck()
        {
            if (GM.DBM.gameInfo.gameName.Equals("default"))
            {
                return false;
            }
            if(GM.DBM.gameInfo.game == GameInfo.Game.TARGET_BULL ||
                GM.DBM.gameInfo.game == GameInfo.Game.TARGET_T20 ||
                GM.DBM.gameInfo.game == GameInfo.Game.TARGET_HAT ||
                GM.DBM.gameInfo.game == GameInfo.Game.TARGET_HORSE ||
                GM.DBM.gameInfo.game == GameInfo.Game.TARGET_CHOICE ||
                GM.DBM.gameInfo.game == GameInfo.Game.SHOOT_FORCE ||
                GM.DBM.gameInfo.game == GameInfo.Game.MULTIPLE_CRICKET ||
                GM.DBM.gameInfo.game == GameInfo.Game.FUN_MISSION ||
                GM.DBM.gameInfo.game == GameInfo.Game.ROTATION ||
                GM.DBM.gameInfo.game == GameInfo.Game.SPIDER_GAME ||
                GM.DBM.gameInfo.game == GameInfo.Game.TREASUER_HUNT ||
                GM.DBM.gameInfo.game == GameInfo.Game.PIRATES
                )
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
