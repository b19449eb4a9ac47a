/*
 * Shows the current player's profile card: portrait, name, IDs, rating and rank, flag, background
 * colour, friend count, SNS markers and a manufacturer logo, plus averages fetched from the
 * server. Open reads everything from GM.DBM and picks a rank tier that drives the rating ring. It
 * then calls SNS and GetUserProfile. Start calls Open once, and other panels call Open again to
 * refresh it. OnEditClick hides the card's navigation while the edit overlay is up, and the
 * overlay's Close calls OnEditEnd to restore it.
 */
using System;
using DRAVOVIA;
using static GBEntities;
using DRAVOVIA.Main.UI;
using LitJson;
using TeldaDor;
using static TeldaDor.NetManager;
using TeldaDor.NGUI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Account_Card : AirPanel
    {
        public FlagObject _Flag;
        public URLTexture _Portrait;
        public UITexture _Mask;
        public UILabel _Name;
        public UILabel _DranetecId;
        public UILabel _Ratting;
        public UILabel _Rank;
        public UISprite _RatingCircle;
        public UISprite _Count_Bg;
        public UILabel _FriendCount;

        public UILabel _Averege01;
        public UILabel _AveregeCR;
        public UILabel _AveregeCountUp;

        private PlayerEntity mPlayerEntity;
        /// <summary>
        /// This and the next four arrays are indexed by the tier (0 to 4) that Open derives from
        /// the rank.
        /// </summary>
        private string[] _Spr_Rings = new string[] 
        { 
            "flameBlue",
            "flameGreen",
            "flameRed",
            "flameSilver",
            "flameGold" 
        };

        private string[] _Count_Bgs = new string[] 
        { 
            "Blue",
            "Green",
            "Red",
            "Silver",
            "Gold"
        };

        /// <summary>
        /// The rating at the bottom of each tier; Open subtracts it from the player's rating.
        /// </summary>
        private float[] mMinRating = new float[]
        {
            0,
            6,
            10,
            14,
            18,
        };

        /// <summary>
        /// The fill amount at which each tier's ring starts.
        /// </summary>
        private float[] mMinRotation = new float[]
        {
            0,
            0.198f,
            0.398f,
            0.6f,
            0.8f,
        };

        /// <summary>
        /// The rating span of each tier. The offset into the tier is divided by this span and
        /// scaled by 0.2, so a full span adds 0.2 to the fill.
        /// </summary>
        private float[] mRotationdivision = new float[]
        {
            5.99f,
            3.99f,
            3.99f,
            3.99f,
            1.99f,
        };

        
        public UISprite _Btn_Edit;
        public UISprite _Btn_Profile;
        public UITexture _NavigationBase;
        public UIGrid _Btn_Grid;

        public UITexture _Factory_Logo;

        public UISprite[] _SNSFance;

        private void Start()
        {
            Open();
        }

        public override void Open()
        {
            base.Open();
            mPlayerEntity = GM.DBM.CurrentPlayer;
            _Portrait.LoadPic(mPlayerEntity.imagePass, false, -1);
            _Name.text = mPlayerEntity.nickname;
            _DranetecId.text = mPlayerEntity.dranetecId;
            _Ratting.text = mPlayerEntity.rating.ToString("F2");
            _Rank.text = mPlayerEntity.rank;
            _Flag.Load(GM.DBM.UserEntity.countryCode);
            _Mask.color = GM.DBM.UserEntity.BackgroundColor;

            _FriendCount.text = GM.DBM.UserEntity.friendCount.ToString();

            // Checks run in this order and the first match wins, so any rank containing "C" is
            // tier 0. A rank that matches none of them stays at 0.
            int index = 0;
            if (GM.DBM.CurrentPlayer.rank.Contains("C"))
            {
                index = 0;
            }
            else if (GM.DBM.CurrentPlayer.rank.Contains("B"))
            {
                index = 1;
            }
            else if (GM.DBM.CurrentPlayer.rank.Contains("A"))
            {
                index = 2;
            }
            else if ((GM.DBM.CurrentPlayer.rank == "S") || (GM.DBM.CurrentPlayer.rank == "SS"))
            {
                index = 3;
            }
            else if (GM.DBM.CurrentPlayer.rank == "SSS")
            {
                index = 4;
            }


            SNS();

            //最大是20分,目前的分數

            float maxButtom = (float)GM.DBM.CurrentPlayer.rating;
            // For example, rank B (tier 1) with rating 8.00 gives (8 − 6) / 3.99 ≈ 0.501. Times
            // 0.2 that is ≈ 0.100, and adding 0.198 gives a fill of about 0.298.
            float maxRotation = (maxButtom - mMinRating[index])/ mRotationdivision[index];

            float actualRotation = mMinRotation[index] + (maxRotation*0.2f);


            _RatingCircle.fillAmount = actualRotation;
            _Count_Bg.spriteName = _Count_Bgs[index];
            _RatingCircle.spriteName = _Spr_Rings[index];

            GetUserProfile();
        }

        private void GetUserProfile()
        {
            // Each callback is registered before its request is sent at the end of this method, so
            // the reply has a handler. This one unregisters itself on its first reply.
            GM.NM.UserNet.Reg_GetProfile(data =>
            {
                GM.NM.UserNet.UnReg_GetProfile(null);
                // A ret of 0 clears the logo. Otherwise the usercard's manufacturer name picks a
                // texture under Resources/Textures/FactoryLogos, after two names are rewritten to
                // the Latin-letter forms in the code.
                if ((int)data["ret"] == 0)
                {
                    _Factory_Logo.mainTexture = null;
                }
                else
                {
                    var usercard = JsonMapper.ToObject<UserCardEntity>(data["usercard"].ToJson());
                    if(usercard.manufactor == "神ダーツ")
                    {
                        usercard.manufactor = "KamiDarts";
                    }
                    if (usercard.manufactor == "火の鳥")
                    {
                        usercard.manufactor = "Hinotori";
                    }
                    _Factory_Logo.mainTexture = Resources.Load<Texture>("Textures/FactoryLogos/" + usercard.manufactor);
                }
            }, true);

            GM.NM.PlayerNet.Reg_GetProfile(data =>
            {
                GM.DBM.CurrentPlayer.a101 = data["a101"].ToString();
                GM.DBM.CurrentPlayer.a102 = data["a102"].ToString();
                GM.DBM.CurrentPlayer.a201 = data["a201"].ToString();


                // An empty average string is shown as 0.00.
                _Averege01.text = GM.DBM.CurrentPlayer.a101 == string.Empty ? "0.00" : GM.DBM.CurrentPlayer.a101;
                _AveregeCR.text = GM.DBM.CurrentPlayer.a102 == string.Empty ? "0.00" : GM.DBM.CurrentPlayer.a102;
                _AveregeCountUp.text = GM.DBM.CurrentPlayer.a201 == string.Empty ? "0.00" : GM.DBM.CurrentPlayer.a201;

            }, false);

            GM.NM.UserNet.GetProfile(GM.DBM.UserNo);
            GM.NM.PlayerNet.GetProfile(GM.DBM.UserNo, GM.DBM.DranetecId, false);
        }

        public void AutoEditOpen()
        {
            // Invoke finds the method by its name string, so renaming OnEditClick breaks this
            // call. The method runs 0.1 s later.
            Invoke("OnEditClick", 0.1f);
        }

        public void OnEditClick()
        {
            // OnEditEnd shows each of these four objects again.
            _Btn_Profile.gameObject.SetActive(false);
            _Btn_Edit.gameObject.SetActive(false);
            _Btn_Grid.gameObject.SetActive(false);
            _NavigationBase.gameObject.SetActive(false);

            GM.PM.GetPage<Panel_Account_Card_Edit>().Open();
        }

        public void OnEditEnd()
        {

            _Btn_Profile.gameObject.SetActive(true);
            _Btn_Edit.gameObject.SetActive(true);
            _Btn_Grid.gameObject.SetActive(true);
            _NavigationBase.gameObject.SetActive(true);
        }

        public void SNS()
        {
            // Every marker is shown first, and a null, empty or ';'-free sns string leaves them
            // all shown.
            foreach (UISprite snsFance in _SNSFance)
            {
                snsFance.gameObject.SetActive(true);
            }

            if (GM.DBM.UserEntity.sns == null || GM.DBM.UserEntity.sns.Equals(string.Empty) || !GM.DBM.UserEntity.sns.Contains(";"))
            {
                for (int i = 0; i < 4; i++)
                {
                    _SNSFance[i].gameObject.SetActive(true);
                }

                return;
            }

            // Segment i controls marker i: an empty segment shows it and a filled one hides it.
            // For example, "x;;y" hides markers 0 and 2 and shows marker 1.
            string[] id = GM.DBM.UserEntity.sns.Split(';');
            for (int i = 0; i < id.Length; i++)
            {

                if (id[i] == string.Empty)
                {
                    _SNSFance[i].gameObject.SetActive(true);
                }
                else
                {
                    _SNSFance[i].gameObject.SetActive(false);
                }
            }
        }

        public void OnProfileClick()
        {
            // A default portrait or the placeholder name "NO NAME" leads to the icon tip page.
            // Only the summary path also closes the card.
            if (GM.DBM.CurrentPlayer.imagePass.Contains("default.png") 
                ||GM.DBM.CurrentPlayer.nickname.Equals("NO NAME"))
            {
                GM.PM.OpenPage<Panel_Icon_Tip>(null);
            }
            else
            {
                GM.PM.GetPage<Panel_Account_Summry>().Open();
                Close();
            }
        }
    }
}
