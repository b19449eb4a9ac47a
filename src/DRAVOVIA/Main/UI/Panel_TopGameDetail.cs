/*
 * Shows the detail page of a purchasable game. OpenWith fills price, balance, category and
 * thumbnails from the passed ABGameEntity, then either loads a preview movie or, for the arrange
 * practice tag, uses built-in thumbnails with no movie. The movie callbacks toggle the play button
 * and blank the preview when playback ends or fails. Openalpha checks the balance before revealing
 * the buy window. Buy registers a reply handler, sends the purchase and, on reply, stores the new
 * balance and hands off to the game select or home page. The thumbnails also become the photo list
 * that Openthumbnail passes to the album page.
 */
using System.Collections.Generic;
using UnityEngine;
using static Conster;
using static GBEntities;
using DRAVOVIA.Account.UI;
using TeldaDor;

using LitJson;
using ICSharpCode.SharpZipLib.Zip;
using DRAVOVIA.Account;
using DRAVOVIA.Main;
using DRAVOVIA.NET;

namespace DRAVOVIA.Main.UI
{
    public class Panel_TopGameDetail : TeldaDor.AirPanel
    {
        #region Field

        public UILabel _lab_self_coin;
        public UILabel[] _lab_cost;

        /// <summary>
        /// Textures read back by SetGameCaption. OpenWith gives it a new list on each open so its
        /// indexes line up with the current thumbnails.
        /// </summary>
        private List<Texture> imgList = new List<Texture>();

        ABGameEntity mCurrentAbGameEntity;
        public UILabel _lab_game_title;

        public UILabel _lab_game_category;
        public UITexture[] _txt_game_thumbnails;
        public Texture[] _Arrangetexter;

        /// <summary>
        /// Photo entries with 1-based id and page, rebuilt by SetGameCaption. The same list object
        /// is assigned to Panel_PhotoAlbum.
        /// </summary>
        List<PhotoEntitiy> mPhotoList = new List<PhotoEntitiy>();

        public UIPanel _BuyWindow;
        public UILabel _BuyGameTitle;

        public MediaPlayerCtrl _PreviewMovie;
		public GameObject _PlayBtn;
        /// <summary>
        /// True when the game has no preview movie. Buy also reads it to decide which page to
        /// update after purchase.
        /// </summary>
        bool mNoMovieGame = false;



        #endregion


        public override void OpenWith(object info)
        {
            base.OpenWith(info);

			_PlayBtn.SetActive (true);

            // The cast throws if info is not an ABGameEntity.
            mCurrentAbGameEntity = (ABGameEntity)info;

            _lab_self_coin.text = GM.DBM.UserEntity.pointBalance.ToString();

            // A cost of 10 becomes 20 on the entity object itself, before the price labels and the
            // later balance check in Openalpha read it.
            if (mCurrentAbGameEntity.Cost == 10)
            {
                mCurrentAbGameEntity.Cost = 20;
            }
			_lab_cost [0].text = mCurrentAbGameEntity.Cost.ToString ();
			_lab_cost [1].text = mCurrentAbGameEntity.Cost.ToString ();
            _lab_game_category.text = GM.DBM.CheckLanguageData("Practice");

			imgList = new List<Texture>();

			Closealpha();
			// Each open starts with the buy window transparent and the play button hidden;
			// OnMovieReady shows the button once the movie has loaded.
			_PlayBtn.SetActive(false);
            mNoMovieGame = false;
            switch (mCurrentAbGameEntity.GameTag)
            {

                // arrange
                case DRAVOVIA.NET.ShopNetController.OFFLINE_GAME_TAG.arrange_practice:
					_BuyGameTitle.GetComponent<UILocalize>().Localize("ARRANGE");
					Setthumbnail(_Arrangetexter);
                    mNoMovieGame = true;
                    SetGameCaption("ARRANGE PRACTICE", "ARRANGE");
                    break;
            }

            if (!mNoMovieGame)
            {
                _PreviewMovie.OnReady = OnMovieReady;
                _PreviewMovie.Load(mCurrentAbGameEntity.PreviewUrl);
            }
            if (MoMoUtils.AndroidPlatform)
            {
                _PreviewMovie.GetComponent<UITexture>().flip = UIBasicSprite.Flip.Nothing;
            }
            _PreviewMovie.OnEnd = OnMoviePreEnd;
            _PreviewMovie.OnVideoError = OnMoviePreError;
           
        }

		void OnMovieReady()
		{
			_PlayBtn.SetActive (true);
		}

        void MoviePlay()
        {
            _PlayBtn.SetActive(false);
            _PreviewMovie.GetComponent<UITexture>().color = Color.white;
            _PreviewMovie.Play();
        }

        void OnMoviePreEnd()
        {
            // Clearing the texture and tinting it black blanks the preview; MoviePlay restores the
            // white tint.
            _PreviewMovie.GetComponent<UITexture>().mainTexture = null;
            _PreviewMovie.GetComponent<UITexture>().color = Color.black;
			_PlayBtn.SetActive (true);
        }

		void OnMoviePreError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
		{
            _PreviewMovie.GetComponent<UITexture>().mainTexture = null;
			_PreviewMovie.GetComponent<UITexture>().color = Color.black;
			_PlayBtn.SetActive (true);
		}

        public void Buy()
        {
            // The handler is registered before PurchaseGame sends the request, and it unregisters
            // itself each time it runs.
            GM.NM.ShopNet.Reg_PurchaseGame((data) =>
            {
                switch (int.Parse(data["status"].ToString()))
                {
                    case 2: // success
                        GM.PM.Toast("purchase success!");
                        break;
                    case 3: // has already "purchase"
                        GM.PM.Toast("this game has already been purchased!");
                        break;
                }
                // Only statuses 2 and 3 show a toast. The steps below run for any status: they set
                // the asset bundle flag, replace the balance with the returned pointBalance and
                // close the page.
                GM.NM.ShopNet.UnReg_PurchaseGame(null);
                PlayerPrefsX.SetBool("Assetbundle_" + mCurrentAbGameEntity.GameId.ToString(), true);
                GM.DBM.UserEntity.pointBalance = (int)data["pointBalance"];
                _lab_self_coin.text = GM.DBM.UserEntity.pointBalance.ToString();
                if (!mNoMovieGame)
                {
                    GM.PM.GetPage<Panel_GameSelect>().RefreshGameItem();
                }
                else
                {
                    switch (mCurrentAbGameEntity.GameTag)
                    {
                        // arrange
                        case DRAVOVIA.NET.ShopNetController.OFFLINE_GAME_TAG.arrange_practice:   
                            GM.PM.GetPage<Panel_Home>().BuyDownLoadArrangePracitce();
                            break;
                    }
                }
                Close();
            },true);
            GM.NM.ShopNet.PurchaseGame(mCurrentAbGameEntity.GameTag);
        }

        void Setthumbnail(Texture[] thumnails)
        {

            // Loops over the source array, so thumnails must not be longer than
            // _txt_game_thumbnails. Extra widgets keep their previous texture.
            for (int i = 0; i < thumnails.Length; i++)
            {
                _txt_game_thumbnails[i].mainTexture = thumnails[i];
            }
        }

        #region Caption

        void SetGameCaption(string gamename, string localizationkey)
        {
            _lab_game_title.text = GM.DBM.CheckLanguageData(localizationkey);

            // Reads textures back from the thumbnail widgets, so Setthumbnail must run first for
            // these to be the current game's images.
            for (int i = 0; i < _txt_game_thumbnails.Length; i++)
            {
                Texture img = _txt_game_thumbnails[i].mainTexture;

                imgList.Add(img);
            }

            PhotoEntitiy[] photoEntities = new PhotoEntitiy[_txt_game_thumbnails.Length];
              mPhotoList.Clear();
            // i runs from 1 to the thumbnail count. With three thumbnails, entries get id and page
            // 1, 2, 3 and sit at indexes 0, 1, 2.
            for (int i = 1; i < _txt_game_thumbnails.Length + 1; i++)
            {
                photoEntities[i - 1] = new PhotoEntitiy();
                photoEntities[i - 1].page = photoEntities[i - 1].id = i;
                photoEntities[i - 1].nonEncodeImg = imgList[i - 1];
                photoEntities[i - 1].vertical = true;
            }
            foreach (PhotoEntitiy entity in photoEntities)
            {
                mPhotoList.Add(entity);
            }

            
        }

        public void Openthumbnail(GameObject page)
        {
            if (_PreviewMovie.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                _PreviewMovie.Stop();
                OnMoviePreEnd();
                _PlayBtn.SetActive(true);
            }

            // The clicked object's name is parsed as the page to open, so it must be an integer
            // string, or int.Parse throws.
            GM.PM.GetPage<Panel_PhotoAlbum>()._OpenPageId = int.Parse(page.name);
            GM.PM.GetPage<Panel_PhotoAlbum>()._PhotoList = mPhotoList;

            GM.PM.GetPage<Panel_PhotoAlbum>()._PhotoList = mPhotoList;
            GM.PM.GetPage<Panel_PhotoAlbum>().OpenWith(true);
        }

        public void Openalpha()
        {
            if (_PreviewMovie.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                _PreviewMovie.Stop();
                OnMoviePreEnd();
                _PlayBtn.SetActive(true);
            }

            // A cost equal to the balance still opens the buy window. A higher cost offers the
            // coin shop and leaves the window hidden.
            if (mCurrentAbGameEntity.Cost > GM.DBM.UserEntity.pointBalance)
            {
				GM.PM.ShowTipDialog("Go2Coinshop", "MNext", "MCancel", OpenShopCoin);
                return;
            }
            _BuyWindow.alpha = 1.0f;
        }

        public void Closealpha()
        {
            // Hides the buy window through alpha alone; its GameObject stays active.
            _BuyWindow.alpha = 0.0f;
        }
        #endregion


        #region Click Event

        public void OpenShopCoin()
        {
            GM.PM.OpenPage<Panel_CoinShop>();
        }

        public void Play()
        {
            // Stops any current playback before MoviePlay hides the play button, resets the tint
            // and starts again.
            _PreviewMovie.Stop();
            MoviePlay();
        }

		public void StopMovie()
        {
            // Only a logged-in user can stop playback here. Others get a tip dialog that can lead
            // to the login scene.
            if (GM.DBM.Logined)
            {
                if (_PreviewMovie.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
                {
                    _PreviewMovie.Stop();
                    OnMoviePreEnd();
                    _PlayBtn.SetActive(true);
                }
            }
            else
            {
				GM.PM.ShowTipDialog("MMovieLogin", "MLogin", "MCancel", Go2Login);
            }
		}

        void Go2Login()
        {
            GM.PM.LoadScene(SceneName.Login);
        }
        #endregion
    }
}
