/*
 * Lets the player pick a mask colour and a background, either built-in or a photo from the album,
 * for the registration page. Taps on the colour swatches and background thumbnails update a local
 * preview. Confirm then writes the choice into the registration panel's config hashtable and
 * pushes it onto that panel's display. After that first confirm, RefreshBG copies the registration
 * panel's current background and mask back into the preview each time this editor reopens.
 */
using System.Collections.Generic;
using TeldaDor;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Background_Edit_Register : AirPanel
    {
        public UISprite[] _Colors;
        public UITexture[] _Bgs;
        public UITexture _Bg;
        public UITexture _ColorMask;

        private int mColorIndex;
        private Panel_MainPlayer_Register mPlayerRePanel;

        private int mNativeBgIndex = 1;
        private bool mIsCustmize = false;

        private void Start()
        {
            // Takes the first swatch's colour as set in the scene, before the loop below
            // overwrites the swatch colours.
            _ColorMask.color = _Colors[0].color;
            int index = 0;
            foreach (var item in _Colors)
            {
                // Swatch i gets app colour i, so a swatch's array index is also its colour index.
                item.color = Conster.AppSettings.Colors[index];
                UIEventListener.Get(item.gameObject).onClick = OnColorChangeClick;
                index++;
            }

            foreach (var item in _Bgs)
            {
                UIEventListener.Get(item.gameObject).onClick = OnBgChangeByNative;
            }

            // Needs at least 11 swatches; swatch 10 is shown white after the loop.
            _Colors[10].color = new Color(1, 1, 1, 1);
            mPlayerRePanel = GM.PM.GetPage<Panel_MainPlayer_Register>();
            // Starts with the first built-in background selected, which gives index 1 and not
            // customised.
            OnBgChangeByNative(_Bgs[0].gameObject);
        }

        public override void Open()
        {
            base.Open();
            RefreshBG();
        }

        public void RefreshBG()
        {
            // _IsCustomize only turns true after ChangeBg, so before any confirm the preview keeps
            // its own state.
            if (GM.PM.GetPage<Panel_MainPlayer_Register>()._IsCustomize)
            {
                _Bg.mainTexture = mPlayerRePanel._Background.mainTexture;
                _ColorMask.color = mPlayerRePanel._BgMask.color;
            }
        }

        public void Confirm()
        {
            var hash = mPlayerRePanel.ConfigursInHash;
            if (hash.ContainsKey("color"))
            {
                hash["color"] = mColorIndex;
            }
            else
            {
                hash.Add("color", mColorIndex);
            }

            if (hash.ContainsKey("bg_customize"))
            {
                hash["bg_customize"] = mIsCustmize;
            }
            else
            {
                hash.Add("bg_customize", mIsCustmize);
            }

            // Both background keys are removed and only one is added back, so after Confirm the
            // hash holds "bg" or "bgIndex" but never both.
            if (hash.ContainsKey("bg"))
            {
                hash.Remove("bg");
            }

            if (hash.ContainsKey("bgIndex"))
            {
                hash.Remove("bgIndex");
            }

            if (mIsCustmize)
            {
                // Custom backgrounds travel as JPG bytes; this cast needs the preview texture to
                // be a Texture2D.
                hash.Add("bg", ((Texture2D) _Bg.mainTexture).EncodeToJPG());
            }
            else
            {
                hash.Add("bgIndex", mNativeBgIndex);
            }

            mPlayerRePanel.Configurs = hash;
            mPlayerRePanel.ChangeBg(mIsCustmize, mNativeBgIndex, _Bg.mainTexture, _ColorMask.color);
            Close();
        }

        public void OnColorChangeClick(GameObject color)
        {
            var img = color.GetComponent<UISprite>();
            // An unmatched sprite leaves mColorIndex at its last value.
            for (int i = 0; i < _Colors.Length; i++)
            {
                if (img == _Colors[i])
                {
                    mColorIndex = i;
                    break;
                }
            }

            _ColorMask.color = Conster.AppSettings.Colors[mColorIndex];
        }

        public void OnBgChangeByNative(GameObject bg)
        {
            mIsCustmize = false;
            var img = bg.GetComponent<UITexture>();
            for (int i = 0; i < _Bgs.Length; i++)
            {
                if (img == _Bgs[i])
                {
                    // Built-in indices are 1-based: the third thumbnail gives 3, which ChangeBg
                    // loads as "UI/Account/Bgs/3".
                    mNativeBgIndex = i + 1;
                    break;
                }
            }

            _Bg.mainTexture = img.mainTexture;
        }

        public void OnCustomizeBgClick()
        {
            MoMoUtils.OpenAbum(MoMoUtils.SnapType.Background);
            // The snap callback is set after the album opens and clears itself in OnSnapFinish, so
            // each handler runs once.
            GM.PM.GetPage<Panel_PortraitSnap>().OnSnapFinish = OnSnapFinish;
        }

        private void OnSnapFinish(Texture2D t)
        {
            GM.PM.GetPage<Panel_PortraitSnap>().OnSnapFinish = null;
            _Bg.mainTexture = t;
            mIsCustmize = true;
        }
    }
}
