/*
 * Collects the final registration data and sends the account registration request. OpenWith brings
 * in email, password, birthday and gender from the earlier step. The id and name come from inputs
 * that Update mirrors into labels. Background and colour come from the config hashtable that the
 * background editor fills, with defaults for whatever it left unset. The response handler stores
 * the password, clears the inputs and opens the completion panel.
 */
using System.Collections;
using LitJson;
using TeldaDor;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using UnityEngine;
using UnityEngine.Networking;

namespace DRAVOVIA.Account.UI
{
    public class Panel_MainPlayer_Register : AirPanel
    {
        public UIInput _Ipt_Id;
        public UIInput _Ipt_Name;

        public UILabel _ShowName;
        public UILabel _ShowId;

        public UITexture _Background;
        public UITexture _BgMask;

        public AirPanel _RegisterComplated;
        public GameObject _ChangeBgButton;
        public GameObject _NameSettingBtn;

        private string mEmail;
        private string mPwd;
        private string mBirthday;
        private int mGender;

        public PortraitObject _Portrait;
        private byte[] mPortraitData;

        public Panel_TipDialog TipDialog_Name;
        public Panel_TipDialog TipDialog_Bg;

        private byte[] mBgData;
        /// <summary>
        /// Built-in background indices start at 1, matching the names of the Resources textures
        /// ChangeBg loads.
        /// </summary>
        private int mBgIndex = 1;
        private int mColorIndex = 1;
        private bool mIsCustomBg;

        private float mLastRegisterTime;

        /// <summary>
        /// Public so the background editor can read it; set true by ChangeBg.
        /// </summary>
        public bool _IsCustomize = false;
        private void Start()
        {
            _IsCustomize = false;
        }

        protected override void Update()
        {
            base.Update();
            // Blank inputs leave the labels unchanged, so clearing a field keeps the last text
            // shown.
            if (!_Ipt_Name.value.Trim().Equals(string.Empty))
            {
                _ShowName.text = _Ipt_Name.value.Trim();
            }

            if (!_Ipt_Id.value.Trim().Equals(string.Empty))
            {
                _ShowId.text = _Ipt_Id.value.Trim();
            }
        }

        public override void OpenWith(object info)
        {
            base.OpenWith(info);
            if (info != null)
            {
                // Needs a Hashtable whose "Email", "Pwd" and "Birthday" are strings and whose
                // "Gender" is an int, or these casts throw.
                var configs = (Hashtable)info;
                mEmail = (string) configs["Email"];
                mPwd = (string) configs["Pwd"];
                mBirthday = (string) configs["Birthday"];
                mGender = (int) configs["Gender"];
            }
        }

        private bool skipClick;

        public void ChangeBg(bool customize, int index, Texture bg, Color color)
        {
            if (!customize)
            {
                _Background.mainTexture =
                    Resources.Load<Texture>("UI/Account/Bgs/" + index);
            }
            else
            {
                _Background.mainTexture = bg;
            }

            _BgMask.color = color;
            // Set on every call, built-in or custom; it marks that a background has been applied,
            // not which kind.
            _IsCustomize = true;
        }

        public void Register()
        {
            // Holds off any repeat within 5 seconds of the last send; mLastRegisterTime starts at
            // 0, so this also holds off calls in the first 5 seconds after startup.
            if (Time.realtimeSinceStartup - mLastRegisterTime < 5)
            {
                return;
            }

            var id = _Ipt_Id.value.Trim();
            var name = _Ipt_Name.value.Trim();

            if (name.Equals(string.Empty))
            {
                _Ipt_Name.gameObject.Shake();
                TipDialog_Name._Message.GetComponent<UILocalize>().Localize("MainPlayer_RegisterError1");
                TipDialog_Name.Open();
                return;
            }

            if (id.Equals(string.Empty))
            {
                _Ipt_Id.gameObject.Shake();
                TipDialog_Name._Message.GetComponent<UILocalize>().Localize("MainPlayer_RegisterError1");
                TipDialog_Name.Open();
                return;
            }


            if (_Portrait.CustomPotrait)
            {
                mPortraitData = ((Texture2D) _Portrait.Photo.mainTexture).EncodeToJPG();
            }
            else
            {
                // Without a custom portrait, an empty array is sent in place of image data.
                mPortraitData = new byte[0];
            }

            // Defaults fill in only what the background editor has not chosen: colour 6 and
            // built-in background 1.
            if (!ConfigursInHash.ContainsKey("color")) ConfigursInHash["color"] = 6;
            if (!ConfigursInHash.ContainsKey("bg_customize")) ConfigursInHash["bg_customize"] = false;
            if (!ConfigursInHash.ContainsKey("bg")) ConfigursInHash["bg"] = null;
            if (!ConfigursInHash.ContainsKey("bgIndex")) ConfigursInHash["bgIndex"] = 1;
            // These keys are always present here, so each of these checks always passes.
            if (ConfigursInHash.ContainsKey("color"))
            {
                mColorIndex = (int)ConfigursInHash["color"];
            }

            if (ConfigursInHash.ContainsKey("bg_customize"))
            {
                mIsCustomBg = (bool) ConfigursInHash["bg_customize"];
            }

            // mBgData stays null unless a custom background was confirmed, because only that path
            // stores bytes under "bg".
            if (mIsCustomBg)
            {
                if (ConfigursInHash.ContainsKey("bg"))
                {
                    mBgData = (byte[]) ConfigursInHash["bg"];
                }
            }
            else if (ConfigursInHash.ContainsKey("bgIndex"))
            {
                mBgIndex = (int) ConfigursInHash["bgIndex"];
            }

            PlayerPrefsX.SetBool("CoinGameChecked", false);
            string language = LanguageTranslator.GetLanguageName(GM.DBM.Language);
            GM.NM.UserNet.Reg_Register(Register_CallBack, true);
            // The background type goes as the string "2" for custom and "1" for built-in, next to
            // the built-in index.
            GM.NM.UserNet.UserRegister(mEmail, mPwd, mBirthday, mGender, 0, 0, id, mColorIndex,
                mIsCustomBg ? "2" : "1",
                mBgIndex.ToString(), name, language, mPortraitData, mBgData);

            // Stamped only after a request is sent, so a failed field check does not start the
            // 5-second wait.
            mLastRegisterTime = Time.realtimeSinceStartup;
        }

        private void Register_CallBack(JsonData data)
        {
            GM.NM.UserNet.UnReg_Register(null);
            // Keeps the password from OpenWith, because the inputs are cleared next.
            GM.DBM.UserPWD = mPwd;
            CleanAllInput();
            GM.PM.GoPage(_RegisterComplated, null);
        }

        public void OnCustomizeIconClick()
        {
            MoMoUtils.OpenAbum(MoMoUtils.SnapType.Portrait);
            GM.PM.GetPage<Panel_PortraitSnap>().OnSnapFinish = OnSnapFinish;
        }

        private void OnSnapFinish(Texture2D t)
        {
            GM.PM.GetPage<Panel_PortraitSnap>().OnSnapFinish = null;
            _Portrait.Photo.mainTexture = t;
            _Portrait.CustomPotrait = true;
        }
    }
}
