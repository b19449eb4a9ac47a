/*
 * Edits the account card background: a colour tint plus either a built-in background or a user
 * photo. Start wires click handlers on the colour swatches and built-in textures and caches the
 * card edit page. Open loads the current colour and background from the user entity. Confirm sends
 * the choice and stores the server's values. Closing always refreshes the card edit page, and that
 * relies on Start having run.
 */
using static Conster;
using LitJson;
using TeldaDor;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Background_Edit_Card : AirPanel
    {
        public UISprite[] _Colors;
        public UITexture[] _Bgs;
        public AccountBackgroundObject _Background;
        public UITexture _ColorMask;

        /// <summary>
        /// Set in Start and used by Close, so Close must not run before Start.
        /// </summary>
        private Panel_Account_Card_Edit mPlayerRePanel;
        private int mColorIndex;
        /// <summary>
        /// The built-in background index is 1-based; 1 is the default until Open or a click changes
        /// it.
        /// </summary>
        private int mNativeBgIndex = 1;
        private bool mIsCustmize;


        void Start()
        {
            foreach (UISprite c in _Colors)
            {
                UIEventListener.Get(c.gameObject).onClick = OnColorChangeClick;
            }
            foreach (UITexture t in _Bgs)
            {
                UIEventListener.Get(t.gameObject).onClick = OnBgChangeByNative;
            }
            mPlayerRePanel = GM.PM.GetPage<Panel_Account_Card_Edit>();
        }

        public override void Open()
        {
            base.Open();
            //background
            mColorIndex = DBM.UserEntity.color;
            // A background type of "1" means built-in; any other value is treated as a custom
            // photo.
            mIsCustmize = DBM.UserEntity.CardBackgroundType.Equals("1") ? false : true;
            int nativeIndex;
            // The stored index is read only for built-in backgrounds. If parsing fails, the
            // previous mNativeBgIndex is kept.
            if (!mIsCustmize && int.TryParse(DBM.UserEntity.backgroundIndex, out nativeIndex))
            {
                mNativeBgIndex = nativeIndex;
            }
            _ColorMask.color = AppSettings.Colors[mColorIndex];
        }

        public void Confirm()
        {
            GM.NM.UserNet.Reg_SetBackground((JsonData data) =>
            {
                GM.NM.UserNet.UnReg_SetBackground();
                DBM.UserEntity.backgroundType = data["backgroundType"].ToString();
                DBM.UserEntity.backgroundIndex = data["backgroundIndex"].ToString();
                DBM.UserEntity.color = (int)data["color"];
                Close();
            });
            // For a custom background this sends type "2" with the current photo encoded as JPG,
            // which needs the texture to be a Texture2D; otherwise it sends type "1" and no image
            // bytes.
            GM.NM.UserNet.SetBackground(mColorIndex, mIsCustmize ? "2" : "1", mNativeBgIndex.ToString(), mIsCustmize ? ((Texture2D)_Background.Photo.mainTexture).EncodeToJPG() : null);
        }

        /// <summary>
        /// The colour index is the clicked swatch's position in _Colors; if no swatch matches, the
        /// previous index stays.
        /// </summary>
        public void OnColorChangeClick(GameObject color)
        {
            UISprite t = color.GetComponent<UISprite>();
            for (int i = 0; i < _Colors.Length; i++)
            {
                if (t == _Colors[i])
                {
                    mColorIndex = i;
                    break;
                }
            }
            _ColorMask.color = AppSettings.Colors[mColorIndex];
        }

        public void OnBgChangeByNative(GameObject bg)
        {
            mIsCustmize = false;
            UITexture t = bg.GetComponent<UITexture>();

            for (int i = 0; i < _Bgs.Length; i++)
            {
                if (t == _Bgs[i])
                {
                    // Stored 1-based, so the first texture in _Bgs becomes index 1.
                    mNativeBgIndex = i + 1;
                    break;
                }
            }

            _Background.Photo.mainTexture = t.mainTexture;
        }

        /// <summary>
        /// The snap callback is registered on the snap page and cleared again in OnSnapFinish, so
        /// it fires once per pick.
        /// </summary>
        public void OnCustomizeBgClick()
        {
            MoMoUtils.OpenAbum(MoMoUtils.SnapType.Background);
            GM.PM.GetPage<Panel_PortraitSnap>().OnSnapFinish = OnSnapFinish;
        }

        private void OnSnapFinish(Texture2D t)
        {
            GM.PM.GetPage<Panel_PortraitSnap>().OnSnapFinish = null;
            _Background.Photo.mainTexture = t;
            mIsCustmize = true;
        }

        public override void Close()
        {
            base.Close();
            CloseEditCard();
        }

        private void CloseEditCard()
        {
            mPlayerRePanel.Refresh();
        }

    }
}
