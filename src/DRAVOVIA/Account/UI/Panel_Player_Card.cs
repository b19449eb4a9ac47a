/*
 * Shows another player's profile card and adapts its banners and buttons to how the card was
 * opened. OpenWith reads a Hashtable holding a card type and a PlayerEntity, and sets out the
 * banners for that type. It then registers a profile callback and requests the profile. When the
 * reply arrives, the callback copies it into the shared mPlayerEntity and fills the labels, rating
 * ring, SNS icons and photo markers from it. The button handlers later pass that same
 * mPlayerEntity to the friend, profile, fight-record, message and SNS panels, so they rely on
 * OpenWith having set it. The Show methods rearrange the card again for other screens.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;using LitJson;using static GBEntities;
using TeldaDor.NGUI;
using TeldaDor;
using static TeldaDor.NetManager;
using System;

namespace DRAVOVIA.Account.UI{
	public class Panel_Player_Card : AirPanel  {
		public FlagObject _Flag;
		public URLTexture _Portrait,_Background;
		public UILabel _Title;
		public UITexture _Mask;
		public UILabel _Name,_DranetecId,_Ratting,_Rank;
        // 閲覧Player情報
		public UI2DSprite _RatingCircle;
		public UISprite [] _Sns;
		public Sprite[] _Spr_Rings,_Count_Bgs;
		public UI2DSprite _Count_Bg;
		public UILabel _FriendCount;
		public UILabel _Averege01,_AveregeCR,_AveregeCountUp;
		public UISprite _BtnClose;
		public GameObject _MakeFriendBanner,_ReplyFriendBanner,_MakeFriendAnim;
		public GameObject _DeleteFriendBanner;
        public UIGrid _Right_Grid;
        public GameObject  _Btn_FightRecord,_BtnProfile, _BtnMessage;
		public UITexture _Factory_Logo;
        protected PlayerEntity mPlayerEntity;
		public UIGrid _PhotoGrid;
		public UISlider _InputBar;
		public Color _InputColor;
		/// <summary>
		/// Lower rating bound of each rank band, indexed by the rank id computed in the profile
		/// callback (0 for ranks containing C, up to 4 for SSS); it is subtracted from the rating
		/// before scaling.
		/// </summary>
		protected  float[] mMinRating = new float[5] {0,6,10,14,18};
		/// <summary>
		/// Fill amount at which each band's ring starts; within its band the ring then adds up to
		/// about 0.20 of the circle.
		/// </summary>
		protected  float[] mMinRotation = new float[5] { 0, 0.198f, 0.398f, 0.60f, 0.80f };
		/// <summary>
		/// Rating span of each band; the rating above the band's minimum is divided by it, so the
		/// band's share runs from roughly 0 to 1.
		/// </summary>
		protected float[] mRotationdivision = new float[5] {5.99f,3.99f, 3.99f, 3.99f,1.99f};
		/// <summary>
		/// Card layout chosen in OpenWith; any value other than MAKE_FRIEND or REPLY_FRIEND gets
		/// the friend-card layout.
		/// </summary>
		protected int mType = (int)CardType.MAKE_FRIEND;

		#region UI Behaviour
		public override void  OpenWith(object info)
		{
			gameObject.SetActive(true);
			// A null argument only shows the panel and leaves the previous banners, layout and
			// player in place.
			if (info == null)
				return;
			var tInfo = (Hashtable)info; 
			mType = (int)tInfo["type"];
			// Every banner is hidden and the profile button returns to its default spot first, so
			// each case below only turns on what its type needs.
			_MakeFriendAnim.SetActive(false);
            _MakeFriendBanner.SetActive(false);
            _ReplyFriendBanner.SetActive(false);
            _DeleteFriendBanner.SetActive(false);
	        _Btn_FightRecord.SetActive(false);
			_Title.gameObject.SetActive(false);
            _BtnMessage.SetActive(true);

            _BtnProfile.transform.localPosition = new Vector3(324f, 44f, 0f);
			switch (mType)
			{
				case (int)CardType.MAKE_FRIEND:
					_MakeFriendBanner.SetActive(true);
					_BtnClose.transform.localPosition = new Vector3(341f,259f,0f);
                    _BtnProfile.transform.localPosition = new Vector3(324f, -40f, 0f);
                    break;
				case (int)CardType.REPLY_FRIEND:
					_Title.gameObject.SetActive(true);
					_ReplyFriendBanner.SetActive(true);
					_BtnClose.transform.localPosition = new Vector3(341f, 259f, 0f);
					_BtnProfile.transform.localPosition = new Vector3(324f, -40f, 0f);
					break;
				default:
					// For an existing friend the animation object is shown with its Animator
					// disabled, so it stays still instead of playing.
					_MakeFriendAnim.GetComponent<Animator>().enabled = false;
					_MakeFriendAnim.SetActive(true);
					_DeleteFriendBanner.SetActive(true);
					_Btn_FightRecord.SetActive(true);
					break;
			}

            _Right_Grid.repositionNow = true ;
            mPlayerEntity = (PlayerEntity)tInfo["player"];
            // Registered before GetProfile is sent below so the reply has a handler; the entity
            // and the view are filled when the reply arrives, not during OpenWith.
            TeldaDor.GM.NM.PlayerNet.Reg_GetProfile((Del_RequestBack)((data)=> {
				mPlayerEntity.backgroundType = data["backgroundType"].ToString();
				mPlayerEntity.backgroundIndex = data["backgroundIndex"].ToString();
				mPlayerEntity.color = (int)data["color"];
				mPlayerEntity.rating= Double.Parse(data["rating"].ToString());
				mPlayerEntity.rank = data["rank"].ToString();
				mPlayerEntity.countryCode = (int)data["countryCode"];
                mPlayerEntity.a101 = data["a101"].ToString();
                mPlayerEntity.a102 = data["a102"].ToString();
                mPlayerEntity.a201 = data["a201"].ToString();
                // All photo markers start grey; one marker per filled image slot is recoloured
                // below.
                List<Transform> tList = _PhotoGrid.GetChildList();
                foreach (Transform item in tList)
                {
                    item.GetComponent<UISprite>().color = Color.grey;
                }

                // A ret of 0 is handled as having no user card: no maker logo and an empty
                // progress bar.
                if ((int)data["ret"] == 0)
                {
                    _Factory_Logo.mainTexture = null;
                    _InputBar.value = 0;
                }
                else {
                    UserCardEntity tCard = JsonMapper.ToObject<UserCardEntity>(data["usercard"].ToJson());
                    int tCount = 0;
                    // Counts the non-empty image slots, from 0 to 6; the first that many grid
                    // markers are tinted, whichever slots were filled.
                    if (!tCard.image1.Equals(string.Empty))
                    {
                        tCount++;
                    }
                    if (!tCard.image2.Equals(string.Empty))
                    {
                        tCount++;
                    }
                    if (!tCard.image3.Equals(string.Empty))
                    {
                        tCount++;
                    }
                    if (!tCard.image4.Equals(string.Empty))
                    {
                        tCount++;
                    }
                    if (!tCard.image5.Equals(string.Empty))
                    {
                        tCount++;
                    }
                    if (!tCard.image6.Equals(string.Empty))
                    {
                        tCount++;
                    }

                    // Scales the percentage to the slider's 0 to 1 range; for example, 75 becomes
                    // 0.75.
                    float value = (float)tCard.percentage / 100;
                    _InputBar.value = value;
                    for (int i = 0; i < tCount; i++)
                    {
                        tList[i].GetComponent<UISprite>().color = _InputColor;
                    }
                    // Two maker names are mapped to the Latin names used as file names under
                    // Textures/FactoryLogos; Resources.Load returns null for a name with no
                    // matching file.
                    if (tCard.manufactor == "神ダーツ")
                    {
                        tCard.manufactor = "KamiDarts";
                    }
                    if (tCard.manufactor == "火の鳥")
                    {
                        tCard.manufactor = "Hinotori";
                    }
                    _Factory_Logo.mainTexture = Resources.Load<Texture>("Textures/FactoryLogos/" + tCard.manufactor);
                }

				mPlayerEntity.friendCount = (int)data["friendCount"];
				mPlayerEntity.sns = data["sns"].ToString();

				string tType=mPlayerEntity.CardBackgroundType;
				string tIndex=mPlayerEntity.backgroundIndex;
				// Type "1" takes a bundled background from UI/Account/Bgs by index; any other type
				// treats the index as a picture to load through URLTexture.
				if (tType.Equals("1")) {
					_Background.Photo.mainTexture = Resources.Load<Texture>("UI/Account/Bgs/"+tIndex);
				}
				else
				{	
					_Background.LoadPic(tIndex,false);
				}

				_Portrait.LoadPic(mPlayerEntity.imagePass, false);
				_Name.text = mPlayerEntity.nickname;
				_DranetecId.text = mPlayerEntity.dranetecId;
				_Ratting.text = mPlayerEntity.rating.ToString("F2");
				_Rank.text = mPlayerEntity.rank;
				_Flag.Load(mPlayerEntity.countryCode);
				_Mask.color = mPlayerEntity.BackgroundColor;

				_Averege01.text = mPlayerEntity.a101;
				_AveregeCR.text = mPlayerEntity.a102;
				_AveregeCountUp.text = mPlayerEntity.a201;

				_FriendCount.text = mPlayerEntity.friendCount.ToString();
				
				// Maps the rank text to a band from 0 to 4 that indexes mMinRating, mMinRotation,
				// mRotationdivision, _Count_Bgs and _Spr_Rings; a rank matching none of the tests
				// stays at 0.
				int tRankId = 0;
				if (mPlayerEntity.rank.Contains("C"))
				{
					tRankId = 0;
				}
				else if (mPlayerEntity.rank.Contains("B"))
				{
					tRankId = 1;
				}
				else if (mPlayerEntity.rank.Contains("A"))
				{
					tRankId = 2;
				}
				else if(mPlayerEntity.rank == "S"  ||  mPlayerEntity.rank =="SS")
				{
					tRankId = 3;
				}
				else if(mPlayerEntity.rank == "SSS")
				{
					tRankId = 4;
				}

				// Example: rank B (id 1) with rating 8.00 gives (8 - 6) / 3.99 ≈ 0.501; times 0.20
				// that is ≈ 0.100, and adding 0.198 fills ≈ 0.298 of the ring.
				float tPoint = (float)mPlayerEntity.rating;
				float tAboveAverageRating = (tPoint - mMinRating[tRankId]) / mRotationdivision[tRankId];
				float tRotation = (mMinRotation[tRankId] + (tAboveAverageRating * 0.20f));

				_RatingCircle.fillAmount = tRotation;
				_Count_Bg.sprite2D = _Count_Bgs[tRankId];
				_RatingCircle.sprite2D = _Spr_Rings[tRankId];
				// The sns text is split on ';' into entries in the order the SNS panel uses for
				// its four services; text without ';' leaves all four entries empty.
				string[] tSns = new string[]{string.Empty, string.Empty, string.Empty, string.Empty};
				if (mPlayerEntity.sns.Contains(";"))
				{
					tSns = mPlayerEntity.sns.Split(';');
				}
				
				for (int i = 0; i < 4; i++)
				{
					// The icon for an entry is shown when that entry is empty and hidden when it
					// holds a value.
					if (tSns[i].Equals(string.Empty))
					{
						_Sns[i].gameObject.SetActive(true);
					}
					else
					{
						_Sns[i].gameObject.SetActive(false);
					}
				}
			}),false);

            // Sends the request whose reply is handled by the callback registered above.
            TeldaDor.GM.NM.PlayerNet.GetProfile(mPlayerEntity.userNo, mPlayerEntity.dranetecId, true);
		}
		#endregion

		#region Make Friend Banner
		public void MakeFriend()
		{
            GM.PM.GetPage<Panel_Account_Friend_Make>().OpenWith(mPlayerEntity);
		}
		#endregion

        #region Reply Friend Banner
        public void AgreeMakeFriend()
		{
			// Runs when the reply to Reply below arrives. It removes itself from the group-reply
			// handlers, reloads the friend list and shows the friend animation. It also adds one
			// to the user's friend count and lowers the pending count without going below 0, so 0
			// becomes -1 and is reset to 0.
			Del_RequestBack tProcessFunc = (data)=>{
				GM.NM.PlayerNet.UnReg_GroupReply(null);
				GM.PM.GetPage<Panel_Account_Friends>().GetFriends(true);

				if (_MakeFriendAnim != null)
				{
					_MakeFriendAnim.SetActive(true);
				}

                GM.DBM.UserEntity.friendCount++;
                GM.DBM.Heart_FriendCount--;
                if (GM.DBM.Heart_FriendCount <= 0) {
                    GM.DBM.Heart_FriendCount = 0;
                }
			};
            // Registered before the reply is sent so the acceptance result is caught.
            GM.NM.PlayerNet.Reg_GroupReply(tProcessFunc, false);
            GM.NM.PlayerNet.Reply(mPlayerEntity.dranetecId, (int)FriendReplyType.ACCEPT);
		}

		public void RefuseMakeFriend()
		{
            // Works like the accept handler, but closes the friend boards, shows a toast and only
            // lowers the pending count; the friend count is unchanged.
            Del_RequestBack tProcessFunc = (data)=>{
				GM.NM.PlayerNet.UnReg_GroupReply(null);
                GM.PM.GetPage<Panel_Account_Friends>().CloseBoards();
                GM.PM.GetPage<Panel_Account_Friends>().GetFriends(true);
                GM.PM.Toast("Refuse");
                GM.DBM.Heart_FriendCount--;
                if (GM.DBM.Heart_FriendCount <= 0) {
                    GM.DBM.Heart_FriendCount = 0;
                }
			};
            GM.NM.PlayerNet.Reg_GroupReply(tProcessFunc, false);
            GM.NM.PlayerNet.Reply(mPlayerEntity.dranetecId, (int)FriendReplyType.REJECT);
		}
		#endregion

        #region Friend Card
        public void DeleteFriend()
		{
            GM.PM.GetPage<Panel_Account_Friend_Delete>().OpenWith(mPlayerEntity);
		}

		public void OpenProfile()
		{
            GM.PM.GetPage<Panel_Player_Summry>().OpenWith(mPlayerEntity);
            // The summary keeps its location row only for these eight country codes; every other
            // code hides the row through DeleteLocation.
            if (mPlayerEntity.countryCode == 1156 ||
                mPlayerEntity.countryCode == 1392 ||
                mPlayerEntity.countryCode == 1840 ||
                mPlayerEntity.countryCode == 1410 ||
                mPlayerEntity.countryCode == 1344 ||
                mPlayerEntity.countryCode == 1158 ||
                mPlayerEntity.countryCode == 1458 ||
                mPlayerEntity.countryCode == 1702)
            {
            }
            else
            {
                DeleteLocation();
            }
		}
        private void DeleteLocation()
        {
            GM.PM.GetPage<Panel_Player_Summry>().DeleteLocation();
        }

		public void OpenFightRecord()
        {
            GM.PM.GetPage<Panel_Player_FightRecord>().OpenWith(mPlayerEntity);
		}

        #endregion

		#region Message Card
		public void OpenMessagePanel()
		{
            // Opens in reply mode with the viewed player as the recipient.
            GM.PM.GetPage<Panel_Account_Message_Sender>().OpenWith(MoMoUtils.Hash("player", mPlayerEntity, "type", MessageOpenType.REPLY_MESSAGE));
		}
					#endregion


		#region Friend  Panel
		public void OpenSnsPanel()
		{
            // Passes the raw ';'-separated sns text; the SNS panel splits it itself.
            GM.PM.GetPage<Panel_Player_SNS>().OpenWith(mPlayerEntity.sns);
		}

#endregion
		/// <summary>
		/// Layout for the card on top: the friend banner is hidden, the card is raised and the
		/// close button goes to its top-right spot.
		/// </summary>
		public void ShowTopCard()
        {
            _DeleteFriendBanner.SetActive(false);
            this.gameObject.transform.localPosition = new Vector3(0f, 60f, 0f);
            _BtnClose.transform.localPosition = new Vector3(341f, 259f, 0f);
        }
        public void ShowFriendCard()
        {
            _DeleteFriendBanner.SetActive(true);
            this.gameObject.transform.localPosition = new Vector3(80f, 60f, 0f);
        }
        /// <summary>
        /// Strips the card down for the message view by hiding every banner and the message button.
        /// The profile button sits at -40, or drops to -134 to take the fight-record button's place
        /// when that button is inactive.
        /// </summary>
        public void ShowMessageCard() {
            _MakeFriendAnim.SetActive(false);
            _MakeFriendBanner.SetActive(false);
            _ReplyFriendBanner.SetActive(false);
            _DeleteFriendBanner.SetActive(false);
            _BtnMessage.SetActive(false);
            _BtnProfile.transform.localPosition = new Vector3(324f, -40f, 0f);
            if (!_Btn_FightRecord.activeSelf) {
                _BtnProfile.transform.localPosition = new Vector3(324f, -134f, 0f);
            }
        }
    }
}
