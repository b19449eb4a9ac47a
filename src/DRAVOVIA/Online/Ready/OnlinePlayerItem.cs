/*
 * Draws one player card for the online ready lists and, on request, a fuller profile fetched over
 * the network. Init sets the portrait, name, rating, network sprite and flag, then sets masks and
 * colors from the numeric status. The inspector value _No picks a layout variant. Init also stores
 * the player in mPlayer, which OnClick and the profile callback read later, so Init with a
 * non-null player has to run before a click or before CreatePlayerRankMeter. CreatePlayerRankMeter
 * blanks the profile labels, registers a GetProfile handler and then sends the request. The
 * handler fills the background, rating meter, profile labels and user card.
 */
using BestHTTP;
using LitJson;
using TeldaDor;
using static TeldaDor.GM;
using System;
using UnityEngine;

namespace DRAVOVIA.Online.Ready
{

    public class OnlinePlayerItem : MonoBehaviour
    {
        /// <summary>
        /// Set only by Init with a non-null player, and read by OnClick, SetPlayerProfile and the
        /// profile handler.
        /// </summary>
        private PlayerEntity mPlayer;
        public TeldaDor.NGUI.URLTexture _Portrait;
        public UILabel _Name;
        public UILabel _Rating;
        public UILabel _Maxim;
        public UILabel _Mark;//称号
        public UITexture _CountryFlag;
        /// <summary>
        /// Layout variant: 1 leaves Init after the flag at scale 1; 3 adds the battle total, camera
        /// icon and rank frame at scale 0.8; 2 hides the offline and gaming masks after the status
        /// pass.
        /// </summary>
        public int _No;
        public GameObject _GamingMasker;
        public GameObject _OfflineMasker;
        public GameObject _PortraitMaker;
        public GameObject _GameIcon;
        public GameObject _LeftIcons;
        public UISprite _CameraIcon;   //是否屏蔽摄像头
        public UISprite _HandicapIcon;//分数不平等等级的图标
        public UILabel _Favorit_Count;
        public UILabel _TotalOlgame;
        public UISprite _ItemBg;

        /// <summary>
        /// Background tint for statuses 2 to 5, and for status 8 outside group mode.
        /// </summary>
        private Color mGamingColor = new Color(0.13725491f, 0.42352942f, 0.09411765f);//俏湖绿
        /// <summary>
        /// Background tint for status 1, and for status 8 in group mode.
        /// </summary>
        private Color mIdleColor = new Color(0.6627451f, 0.5647059f, 0.22352941f);//水麒麟
        /// <summary>
        /// Text color given to the name and maxim for statuses 0 and 6.
        /// </summary>
        public Color _OfflineColor;
        /// <summary>
        /// Copied from Init; for status 8 it decides both the tint and whether a click opens an
        /// invite.
        /// </summary>
        private bool mIsGroup = false;
        #region 俱乐部内部代码
        public UISprite _RankFrame;
        public UISprite _RankImage;
        public UILabel _RankLabel;
        public UI2DSprite _Spr_Ring;
        public UI2DSprite _Count_Bg;

        /// <summary>
        /// Both arrays are indexed by the theme index 0 to 4 from RebuildPlayerContent, so each
        /// needs five entries; a shorter array makes ShowRatingMeter log the index error.
        /// </summary>
        public Sprite[] _Spr_Rings;
        public Sprite[] _Count_Bgs;

        public UILabel _DranetecId;
        public UILabel _Friend;
        public UILabel _Introduction;
        public UILabel _History;
        public UILabel _Sex;
        public UILabel _Old;
        public UILabel _01Ave;
        public UILabel _CRAve;
        public UILabel _CUMax;

        public TeldaDor.NGUI.URLTexture _Background;
        public UITexture _Mask;

        /// <summary>
        /// Parallel tables indexed by theme index: the rating where a band starts, the ring fill at
        /// that start, and the rating span divided out to get progress inside the band.
        /// </summary>
        private float[] _minRating = { 0, 6f, 10f, 14, 18f };
        private float[] _minRotation = { 0f, 0.198f, 0.398f, 0.6f, 0.8f };
        private float[] _Rotationdivision = { 5.99f, 3.99f, 3.99f, 3.99f, 1.99f };
        #endregion

        public UISprite _NetInfo;
        private string mNetTexName = "Network";

        public void GetPlayerCardInfo(PlayerEntity player)
        {

        }

        public void Init(PlayerEntity player, bool isGroup = false)
        {
            // A null player hides the card instead of throwing and leaves mPlayer unchanged.
            if (null == player)
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
            Log.i(isGroup);
            mIsGroup = isGroup;
            mPlayer = player;
            // The default portrait is always requested first; only a path without default.png
            // requests a second picture.
            _Portrait.LoadPic(GM.DBM.DefaultPortrait);
            if (!player.imagePass.Contains("default.png"))
            {
                _Portrait.LoadPic(player.imagePass);
            }
            _Name.text = player.nickname;
            // F2 always shows two decimals, e.g. a rating of 7.5 shows as 7.50.
            _Rating.text = player.rating.ToString("F2");
            if (_NetInfo != null)
            {
                // netLevel 3 and 4 share the middle sprite; a value outside 1 to 5 leaves the
                // sprite set by a previous Init.
                switch (player.netLevel)
                {
                    case 1:
                        _NetInfo.spriteName = "perfect_2";
                        break;
                    case 2:
                        _NetInfo.spriteName = "high_2";
                        break;
                    case 3:
                    case 4:
                        _NetInfo.spriteName = "middle_2";
                        break;
                    case 5:
                        _NetInfo.spriteName = "low_2";
                        break;
                }
            }
            if (_GameIcon != null)
            {
                // In practice mode the game icon is sorted by the player's subGameCode; otherwise
                // the maxim label is shown in its place.
                if (GJ.IsOnlinePractice)
                {
                    _GameIcon.SetActive(true);
                    _GameIcon.GetComponentInChildren<GameIconSort>().Sort(mPlayer.subGameCode);
                }
                else
                {
                    _Maxim.gameObject.SetActive(true);
                    _GameIcon.SetActive(false);
                }
            }

            _CountryFlag.mainTexture = null;

            if (_Maxim != null)
            {
                _Maxim.text = mPlayer.comment;
                // The maxim goes back to white because statuses 0 and 6 tint it, and a later Init
                // on the same card must not inherit that tint.
                _Maxim.color = Color.white;
            }

            // Resources.Load returns null when no texture under Textures/Flags matches the country
            // code, so the flag stays empty.
            _CountryFlag.mainTexture = Resources.Load<Texture>("Textures/Flags/" + mPlayer.countryCode.ToString());

            // Layout 1 returns here, so its masks, colors, camera and handicap icons keep whatever
            // a previous Init left.
            switch (_No)
            {
                case 1:
                    gameObject.transform.localScale = new Vector3(1, 1, 1);
                    return;
                case 3:
                    _TotalOlgame.text = "BATTLE TOTAL  " + player.totalOlgame.ToString();
                    _CameraIcon.gameObject.SetActive(true);
                    PlayerRankFrame(player);
                    gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    break;
            }

            // Masks and name color are reset so each status starts from the same base; a status
            // not listed below, such as 7, keeps this base and the previous background color.
            _OfflineMasker.SetActive(false);
            _GamingMasker.SetActive(false);
            _PortraitMaker.SetActive(false);
            _Name.color = Color.white;
            // Statuses 0 and 6 are drawn as offline, 1 as idle, 2 to 5 as in a game, and 8 as idle
            // only in group mode.
            switch (mPlayer.status)
            {
                case 0:
                    _OfflineMasker.SetActive(true);
                    _PortraitMaker.SetActive(true);
                    _Maxim.color = _OfflineColor;
                    _Name.color = _OfflineColor;
                    _ItemBg.color = Color.black;
                    if (_GameIcon != null)
                    {
                        _GameIcon.SetActive(false);
                    }
                    break;
                case 1:
                    _ItemBg.color = mIdleColor;
                    break;
                case 2:
                    _GamingMasker.SetActive(true);
                    _ItemBg.color = mGamingColor;
                    break;
                case 3:
                    _GamingMasker.SetActive(true);
                    _ItemBg.color = mGamingColor;
                    break;
                case 4:
                    _GamingMasker.SetActive(true);
                    _ItemBg.color = mGamingColor;
                    break;
                case 5:
                    _GamingMasker.SetActive(true);
                    _ItemBg.color = mGamingColor;
                    break;
                case 6:                    
                    _OfflineMasker.SetActive(true);
                    _PortraitMaker.SetActive(true);
                    _Maxim.color = _OfflineColor;
                    _Name.color = _OfflineColor;
                    _ItemBg.color = Color.black;
                    if (_GameIcon != null)
                    {
                        _GameIcon.SetActive(false);
                    }
                    break;
                case 8:
                    if (mIsGroup)
                    {
                        _ItemBg.color = mIdleColor;
                    }
                    else
                    {
                        _GamingMasker.SetActive(true);
                        _ItemBg.color = mGamingColor;
                    }
                    break;
            }

            // Layout 2 always hides both masks but keeps the status colors and the portrait mask.
            if (_No == 2)
            {
                _OfflineMasker.SetActive(false);
                _GamingMasker.SetActive(false);
            }

            // The camera icon marks a player whose camera is not opened, and this overrides the
            // icon that layout 3 switched on.
            if (_CameraIcon != null)
            {
                if (mPlayer.IsCameraOpened)
                {
                    _CameraIcon.gameObject.SetActive(false);
                }
                else
                {
                    _CameraIcon.gameObject.SetActive(true);
                }
            }

            if (_HandicapIcon != null)
            {
                // The handicap icon stays hidden in practice mode even for auto-handicap players.
                if (mPlayer.IsAutoHandicap && !GJ.IsOnlinePractice)
                {
                    _HandicapIcon.gameObject.SetActive(true);
                }
                else
                {
                    _HandicapIcon.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Builds a color suffix from the rank string and appends it to fixed sprite prefixes; e.g.
        /// rank "BB" gives RankFrameGreen and OnlineRankGreen. C is tested before B and A, and the
        /// exact SSS test comes last, so any rank containing C is Blue. Ranks matching none of
        /// these, such as "S" or "SS", stay Silver.
        /// </summary>
        private void PlayerRankFrame(PlayerEntity player)
        {
            string frameBgTex = "RankFrame";
            string rankImageName = "OnlineRank";
            string rankColor = "Silver";
            if (player.rank.Contains("C"))
            {
                rankColor = "Blue";
            }
            else if (player.rank.Contains("B"))
            {
                rankColor = "Green";
            }
            else if (player.rank.Contains("A"))
            {
                rankColor = "Red";
            }
            else if (player.rank == "SSS")
            {
                rankColor = "Gold";
            }
            _RankFrame.spriteName = frameBgTex + rankColor;
            if (_RankImage != null)
            {
                _RankImage.spriteName = rankImageName + rankColor;
                _RankLabel.text = player.rank;
            }
        }

        /// <summary>
        /// Reads mPlayer, so it relies on a prior Init with a player. An idle player (status 1), or
        /// status 8 in group mode, opens the invite page for the current online mode. If no mode
        /// flag is set, no page opens. Other listed statuses pass a message key to GM.PM.Toast, and
        /// status 7 or any unknown value does nothing.
        /// </summary>
        private void OnClick()
        {
            switch (mPlayer.status)
            {
                case 0:
                    GM.PM.Toast("this player is not online.");
                    break;
                case 1:
                    GM.LEDController.PlayerIconTap();
                    if (GJ.IsOnline01)
                    {
                        GM.PM.GetPage<Panel_Online_01InviteOut>().OpenWith(mPlayer);
                    }
                    else if (GJ.IsOnlineCR)
                    {
                        GM.PM.GetPage<Panel_Online_CRInviteOut>().OpenWith(mPlayer);
                    }
                    else if (GJ.IsOnlinePractice)
                    {
                        GM.PM.GetPage<Panel_Online_PracticeInviteOut>().OpenWith(mPlayer);
                    }
                    break;
                case 2:
                    GM.PM.Toast("MOnlineGameingplayer");
                    break;
                case 3:
                    GM.PM.Toast("MOnlineGameingplayer");
                    break;
                case 4:
                    GM.PM.Toast("MOnlineGameingplayer");
                    break;
                case 5:
                    GM.PM.Toast("MOnlineGameingplayer");
                    break;
                case 6:
                    GM.PM.Toast("MOnlineOfflineplayer");
                    break;
                case 8:
                    // Unlike status 1, this path does not call the LED tap.
                    if (mIsGroup)
                    {
                        if (GJ.IsOnline01)
                        {
                            GM.PM.GetPage<Panel_Online_01InviteOut>().OpenWith(mPlayer);
                        }
                        else if (GJ.IsOnlineCR)
                        {
                            GM.PM.GetPage<Panel_Online_CRInviteOut>().OpenWith(mPlayer);
                        }
                        else if (GJ.IsOnlinePractice)
                        {
                            GM.PM.GetPage<Panel_Online_PracticeInviteOut>().OpenWith(mPlayer);
                        }
                    }
                    else
                    {
                        GM.PM.Toast("MOnlineGroupModeplayer");
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears the profile labels, then registers the response handler before sending the
        /// request for this player's userNo and dranetecId, so the handler is in place when the
        /// reply arrives. result chooses whether the rating meter uses the fetched rank and rating
        /// or the player passed in.
        /// </summary>
        public void CreatePlayerRankMeter(PlayerEntity player, bool result = false, bool inviteOut = false)
        {
            ResetProfile();
            GM.NM.PlayerNet.Reg_GetProfile((JsonData data) =>
            {
                GM.NM.PlayerNet.UnReg_GetProfile(null);
                // p is the fetched copy of the player; mPlayer receives only the background fields
                // from the response.
                var p = JsonMapper.ToObject<PlayerEntity>(data.ToJson());
                if (_Background != null)
                {
                    mPlayer.backgroundType = data["backgroundType"].ToString();
                    mPlayer.backgroundIndex = data["backgroundIndex"].ToString();
                    mPlayer.color = (int)data["color"];
                    var backType = mPlayer.CardBackgroundType;
                    var backIndex = mPlayer.backgroundIndex;
                    // A CardBackgroundType of "1" loads a built-in texture named by the index from
                    // UI/Account/Bgs; any other type passes backgroundIndex to LoadPic as a
                    // picture path.
                    if (backType.Equals("1"))
                    {
                        _Background.Photo.mainTexture = Resources.Load<Texture>("UI/Account/Bgs/" + backIndex);
                    }
                    else
                    {
                        _Background.LoadPic(backIndex);
                    }
                    _Mask.color = mPlayer.BackgroundColor;
                }
                // With result true the meter uses the argument's rank and rating, while the labels
                // below still come from the fetched copy.
                if (!result)
                {
                    RebuildPlayerContent(p);
                }
                else
                {
                    RebuildPlayerContent(player);
                }
                SetPlayerProfile(p);
                // Without a _Sex label the user-card fields are skipped.
                if (_Sex == null)
                {
                    return;
                }
                // When ret is 0 the usercard field is not read and the four card labels show None.
                if ((int)data["ret"] == 0)
                {
                    _Sex.text = "None";
                    _Old.text = "None";
                    _History.text = "None";
                    _Introduction.text = "None";
                    return;
                }
                var card = JsonMapper.ToObject<GBEntities.UserCardEntity>(data["usercard"].ToJson());
                SetCardProfile(card);
            });
            GM.NM.PlayerNet.GetProfile(player.userNo, player.dranetecId, false);
        }

        /// <summary>
        /// Maps rank to a theme index in the same test order as PlayerRankFrame: C gives 0, B gives
        /// 1, A gives 2, SSS gives 4 and anything else gives 3. It then draws the meter for that
        /// index.
        /// </summary>
        public void RebuildPlayerContent(PlayerEntity player)
        {
            int themeIndex = 3;
            if (player.rank.Contains("C"))
            {
                themeIndex = 0;
            }
            else if (player.rank.Contains("B"))
            {
                themeIndex = 1;
            }
            else if (player.rank.Contains("A"))
            {
                themeIndex = 2;
            }
            else if (player.rank == "SSS")
            {
                themeIndex = 4;
            }
            ShowRatingMeter(player.rating, themeIndex);
        }

        /// <summary>
        /// Blanks the labels before a request so a previous player's values are not left showing
        /// while the reply is pending; the card-only labels reset only when _Sex exists.
        /// </summary>
        private void ResetProfile()
        {
            _DranetecId.text = string.Empty;
            _01Ave.text = string.Empty;
            _CRAve.text = string.Empty;
            _CUMax.text = string.Empty;
            if (_Sex != null)
            {
                _Sex.text = "None";
                _Old.text = "None";
                _History.text = "None";
                _Introduction.text = "None";
                _TotalOlgame.text = string.Empty;
                _Friend.text = string.Empty;
            }
        }

        public void SetPlayerProfile(PlayerEntity player)
        {
            _Mark.text = player.rank;
            _DranetecId.text = player.dranetecId;
            // The battle count comes from mPlayer, not from the argument, so it shows the Init
            // player's value even when the fetched profile differs.
            Log.i("playerbattle:" + mPlayer.totalOlgame);
            _TotalOlgame.text = mPlayer.totalOlgame.ToString();
            _01Ave.text = player.a101;
            _CRAve.text = player.a102;
            _CUMax.text = player.a201;
            if (_Friend != null)
            {
                _Friend.text = player.friendCount.ToString();
            }
        }

        private void SetCardProfile(GBEntities.UserCardEntity tCard)
        {
            _Introduction.text = tCard.introduce;
            // Gender 1 and 2 pass a localization key to the UILocalize under _Sex; any other value
            // writes None directly.
            switch (tCard.gender)
            {
                case 1:
                    _Sex.GetComponentInChildren<UILocalize>().Localize("Male");
                    break;
                case 2:
                    _Sex.GetComponentInChildren<UILocalize>().Localize("Fmale");
                    break;
                default:
                    _Sex.text = "None";
                    break;
            }
            _History.text = tCard.playAge;

        }

        /// <summary>
        /// Each band covers about a fifth of the ring. For example, a B rank with rating 8 gives
        /// theme 1, so tPro = (8 - 6) / 3.99 ≈ 0.501 and the fill is 0.198 + 0.501 * 0.2 ≈ 0.298.
        /// Nothing clamps the result, so a rating outside its band's span lands below the band
        /// start or past its end.
        /// </summary>
        private void ShowRatingMeter(double rating, int tThemeIndex, float rangePro = 0.2f)
        {
            float tRating = (float)rating;
            float tPro = (tRating - _minRating[tThemeIndex]) / _Rotationdivision[tThemeIndex];
            float tFillAmount = _minRotation[tThemeIndex] + tPro * rangePro;

            // An index past the sprite arrays or an unassigned ring or background is caught and
            // logged, and any assignment made before it stays.
            try
            {
                _Spr_Ring.fillAmount = tFillAmount;
                _Spr_Ring.sprite2D = _Spr_Rings[tThemeIndex];
                _Count_Bg.sprite2D = _Count_Bgs[tThemeIndex];
            }
            catch (Exception e)
            {
                Log.e(e.ToString());
            }
        }
    }
}
