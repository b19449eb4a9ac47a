/*
 * Shows the detail page for the shop game passed to OpenWith. It fills the coin and cost labels,
 * picks thumbnails, title and category by game tag, and loads a preview video whose callbacks
 * toggle the play button. Openalpha reveals the buy window only when the balance covers the cost.
 * Buy registers a one-shot purchase callback, then sends the request, and saves the same
 * "Assetbundle_" flag that GameItem.CheckState reads.
 */
using TeldaDor;
using static GBEntities;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace DRAVOVIA.Main.UI {
	public class Panel_GameDetail: AirPanel {
		public UILabel _lab_self_coin;
		public UILabel[] _lab_cost;

		/// <summary>
		/// Set only by OpenWith; Buy, Openalpha and OpenHowtoPlay read it, so OpenWith must run
		/// first.
		/// </summary>
		ABGameEntity mCurrentAbGameEntity;

		public UILabel _lab_game_title;
		public UILabel _lab_game_category;
		public UITexture[] _txt_game_thumbnails;
		public Texture[] _Spidertexter;
		public Texture[] _Piratestexter;
		public Texture[] _MultipleCRtexter;
		public Texture[] _Funmissiontexter;
		public Texture[] _Rotationtexter;
		public Texture[] _Tresurhunttexter;
		public Texture[] _HyperBulltexter;
		public Texture[] _TicTacToeBulltexter;

		public UIPanel _BuyWindow;
		public UILabel _BuyGameTitle;
		public MediaPlayerCtrl _PreviewMovie;
		List<Texture> imgList = new List<Texture>();
		List<PhotoEntitiy> mPhotoList = new List<PhotoEntitiy>();

		public GameObject _PlayBtn;//動画開始・停止

		public UITexture _game_thumbnail;

		/// <summary>
		/// Chooses what Buy refreshes: false refreshes the game-select items, true routes by tag to
		/// the home page; OpenWith resets it to false.
		/// </summary>
		private bool mTopGame;

		//TTTHowtoplay
		public DRAVOVIA.Main.UI.Rule.Panel_New_Rules _Panel_Rules;

		public override void OpenWith(object info) {
			base.OpenWith(info);
			_PlayBtn.SetActive(true);
			mCurrentAbGameEntity = (ABGameEntity)info;
			_lab_self_coin.text = GM.DBM.UserEntity.pointBalance.ToString();

			string Cost = mCurrentAbGameEntity.Cost.ToString();

			_lab_cost[0].text = _lab_cost[1].text = Cost;

			_lab_game_category.text = GM.DBM.CheckLanguageData("Practice");

			// A fresh list on each open, so SetGameCaption's indices 0 to 5 hold this game's
			// thumbnails, not ones appended on an earlier open.
			imgList = new List<Texture>();

			Closealpha();

			// Stays hidden until OnMovieReady fires for the newly loaded preview.
			_PlayBtn.SetActive(false);

			_PreviewMovie.OnReady = OnMovieReady;
			_PreviewMovie.Load(mCurrentAbGameEntity.PreviewUrl);
			mTopGame = false;

			// Fallback label cost, overridden per tag, and applied below only when the entity's
			// Cost is 10.
			string cost = "10";

			// Tags not listed here leave the title, thumbnails and mPhotoList as an earlier open
			// set them.
			switch (mCurrentAbGameEntity.GameTag) {
				case DRAVOVIA.NET.ShopNetController.OFFLINE_GAME_TAG.spider:
					Setthumbnail(_Spidertexter);
					_BuyGameTitle.GetComponent<UILocalize>().Localize("SPIDER");
					SetGameCaption("SPIDER");
					cost = "30";
					break;
				case DRAVOVIA.NET.ShopNetController.OFFLINE_GAME_TAG.pirate_ship:
					_BuyGameTitle.GetComponent<UILocalize>().Localize("PIRATES");
					Setthumbnail(_Piratestexter);
					SetGameCaption("PIRATES");
					cost = "30";
					break;
				case DRAVOVIA.NET.ShopNetController.OFFLINE_GAME_TAG.multiple_cricket:
					_BuyGameTitle.GetComponent<UILocalize>().Localize("MltipleCR");
					Setthumbnail(_MultipleCRtexter);
					SetGameCaption("MltipleCR");
					cost = "20";
					break;
				case DRAVOVIA.NET.ShopNetController.OFFLINE_GAME_TAG.fun_mission:
					_lab_game_category.text = GM.DBM.CheckLanguageData("Party");
					_BuyGameTitle.GetComponent<UILocalize>().Localize("FUNMISSION");
					Setthumbnail(_Funmissiontexter);
					SetGameCaption("FUNMISSION");
					cost = "40";
					break;
				case DRAVOVIA.NET.ShopNetController.OFFLINE_GAME_TAG.rotation:
					_BuyGameTitle.GetComponent<UILocalize>().Localize("ROTATION");
					Setthumbnail(_Rotationtexter);
					_lab_cost[0].text = _lab_cost[1].text = GM.DBM.CheckLanguageData("FREE");
					SetGameCaption("ROTATION");
					break;
				case DRAVOVIA.NET.ShopNetController.OFFLINE_GAME_TAG.tresure_hunt:
					_lab_game_category.text = GM.DBM.CheckLanguageData("Party");
					_BuyGameTitle.GetComponent<UILocalize>().Localize("TreasureHunt");
					Setthumbnail(_Tresurhunttexter);
					SetGameCaption("TreasureHunt");
					cost = "20";
					break;
				case DRAVOVIA.NET.ShopNetController.OFFLINE_GAME_TAG.hyper_bull:
					_lab_game_category.text = GM.DBM.CheckLanguageData("Party");
					_BuyGameTitle.GetComponent<UILocalize>().Localize("HyperBull");
					_lab_cost[0].text = _lab_cost[1].text = GM.DBM.CheckLanguageData("FREE");
					Setthumbnail(_HyperBulltexter);
					SetGameCaption("HyperBull");
					break;
				case DRAVOVIA.NET.ShopNetController.OFFLINE_GAME_TAG.tictactoe:
					_lab_game_category.text = GM.DBM.CheckLanguageData("Party");
					_BuyGameTitle.GetComponent<UILocalize>().Localize("TicTacToe");
					Setthumbnail(_TicTacToeBulltexter);
					SetGameCaption("TicTacToe");
					cost = "10";
					break;
			}

			// Only a Cost of exactly 10 swaps in the tag's cost: a spider entity with Cost 10
			// shows "30", and a rotation entity with Cost 10 shows the default "10" in place of
			// FREE.
			if (mCurrentAbGameEntity.Cost == 10) {
				_lab_cost[0].text = _lab_cost[1].text = cost;
			}
			if (MoMoUtils.AndroidPlatform) {
				_PreviewMovie.GetComponent<UITexture>().flip = UIBasicSprite.Flip.Nothing;
			}

			// Both handlers blank the preview to an empty black texture and show the play button
			// again; MoviePlay restores the white tint.
			_PreviewMovie.OnEnd = OnMoviePreEnd;
			_PreviewMovie.OnVideoError = OnMoviePreError;
		}

		public override void Close() {
			base.Close();
			_PreviewMovie.UnLoad();
			_PreviewMovie.Stop();
		}

		void OnMovieReady() {
			_PlayBtn.SetActive(true);
		}

		void MoviePlay() {
			_PlayBtn.SetActive(false);
			_PreviewMovie.GetComponent<UITexture>().color = Color.white;
			_PreviewMovie.Play();
		}

		void OnMoviePreEnd() {
			_PreviewMovie.GetComponent<UITexture>().mainTexture = null;
			_PreviewMovie.GetComponent<UITexture>().color = Color.black;
			_PlayBtn.SetActive(true);
		}

		void OnMoviePreError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra) {
			_PreviewMovie.GetComponent<UITexture>().mainTexture = null;
			_PreviewMovie.GetComponent<UITexture>().color = Color.black;
			_PlayBtn.SetActive(true);
		}

		public void Buy() {
			// Registered before PurchaseGame is sent and unregistered inside itself, so it handles
			// a single response.
			GM.NM.ShopNet.Reg_PurchaseGame((JsonData data) => {
				// Statuses 2 (new purchase) and 3 (already owned) both set the local purchase
				// flag; any status still replaces the cached balance with the server's
				// pointBalance.
				int status = int.Parse(data["status"].ToString());
				switch (status) {
					case 2:
						GM.PM.Toast("purchase success!");
						break;
					case 3:
						GM.PM.Toast("this game has already been purchased!");
						break;
				}

				GM.NM.ShopNet.UnReg_PurchaseGame(null);
				if (status == 2 || status == 3) {
					PlayerPrefsX.SetBool("Assetbundle_" + mCurrentAbGameEntity.GameId.ToString(), true);
				}
				GM.DBM.UserEntity.pointBalance = (int)data["pointBalance"];
				_lab_self_coin.text = GM.DBM.UserEntity.pointBalance.ToString();

				if (!mTopGame) {
					GM.PM.GetPage<Panel_GameSelect>().RefreshGameItem();
				} else {
					switch (mCurrentAbGameEntity.GameTag) {
						case (NET.ShopNetController.OFFLINE_GAME_TAG.arrange_practice):
							GM.PM.GetPage<Panel_Home>().BuyDownLoadArrangePracitce();
							break;
					}
				}
				Close();
			}, true);
			GM.NM.ShopNet.PurchaseGame(mCurrentAbGameEntity.GameTag);
		}

		/// <summary>
		/// Copies the first six textures into the six thumbnail widgets and uses the first as the
		/// main thumbnail, so both arrays need at least six entries.
		/// </summary>
		void Setthumbnail(Texture[] thumnails) {
			for(int i = 0; i < 6; i++) {
				_txt_game_thumbnails[i].mainTexture = thumnails[i];
			}
			_game_thumbnail.mainTexture = thumnails[0];
		}

		/// <summary>
		/// Must follow Setthumbnail: it reads back the widgets' textures, builds six photo entries
		/// with page and id 1 to 6, and replaces mPhotoList with them.
		/// </summary>
		void SetGameCaption(string localizationkey) {
			_lab_game_title.text = GM.DBM.CheckLanguageData(localizationkey);

			for(int k = 0; k < 6; k++) {
				Texture textergame = _txt_game_thumbnails[k].mainTexture;
				imgList.Add(textergame);
			}

			PhotoEntitiy[] photoEntities = new PhotoEntitiy[6];
			mPhotoList.Clear();

			for(int o = 1; o <= 6; o++) {
				photoEntities[o - 1] = new PhotoEntitiy();
				photoEntities[o - 1].page = photoEntities[o - 1].id = o;
				photoEntities[o - 1].nonEncodeImg = imgList[o - 1];
			}

			foreach(PhotoEntitiy block in photoEntities) {
				mPhotoList.Add(block);
			}
		}

		/// <summary>
		/// Opens the with specified Gamephotoes
		/// </summary>
		public void Openthumbnail(string page) {
			if (_PreviewMovie.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
				_PreviewMovie.Stop();
				OnMoviePreEnd();
				_PlayBtn.SetActive(true);
			}
			// page is parsed as the 1-based id of the photo to open first, so "3" opens the third
			// thumbnail.
			GM.PM.GetPage<DRAVOVIA.Account.UI.Panel_PhotoAlbum>()._OpenPageId = int.Parse(page);
			GM.PM.GetPage<DRAVOVIA.Account.UI.Panel_PhotoAlbum>()._PhotoList = mPhotoList;
			GM.PM.GetPage<DRAVOVIA.Account.UI.Panel_PhotoAlbum>().OpenWith(true);
		}

		public void Openalpha() {
			if (_PreviewMovie.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
				_PreviewMovie.Stop();
				OnMoviePreEnd();
				_PlayBtn.SetActive(true);
			}

			// A cost above the balance offers the coin shop and keeps the buy window hidden; an
			// equal balance passes, so cost 30 with balance 30 opens it.
			if (mCurrentAbGameEntity.Cost > GM.DBM.UserEntity.pointBalance) {
				GM.PM.ShowTipDialog("Go2Coinshop", "MNext", "MCancel", () => {
					OpenShopCoin();
				}, null);

				return;
			}

			_BuyWindow.alpha = 1f;
		}

		public void Closealpha() {
			_BuyWindow.alpha = 0f;
		}

		public void OpenShopCoin() {
			GM.PM.OpenPage<Panel_CoinShop>(null);
		}

		/// <summary>
		/// Raises the Moview Play event.
		/// </summary>
		public void Play() {
			_PreviewMovie.Stop();
			MoviePlay();
		}

		/// <summary>
		/// Logged-in users get a playing preview stopped; other users are offered a dialog that
		/// loads the login scene.
		/// </summary>
		public void StopMovie() {
			if (GM.DBM.Logined) {
				if (_PreviewMovie.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
					_PreviewMovie.Stop();
					OnMoviePreEnd();
					_PlayBtn.SetActive(true);
				}
			} else {
				GM.PM.ShowTipDialog("MMovieLogin", "MLogin", "MCancel", () => {
					Go2Login();
				}, null);
			}
		}

		void Go2Login() {
			GM.PM.LoadScene(Conster.SceneName.Login, false);
		}

		//=========================TTTのHOWTO=========
		public void OpenHowtoPlay() {
			// Maps the game tag to the name the rules panel opens; tags not listed do nothing.
			switch (mCurrentAbGameEntity.GameTag) {
				case (NET.ShopNetController.OFFLINE_GAME_TAG.spider):
					StartCoroutine(LoadFile("Spider"));
					break;
				case (NET.ShopNetController.OFFLINE_GAME_TAG.pirate_ship):
					StartCoroutine(LoadFile("Pirates"));
					break;
				case (NET.ShopNetController.OFFLINE_GAME_TAG.multiple_cricket):
					StartCoroutine(LoadFile("MultipleCricket"));
					break;
				case (NET.ShopNetController.OFFLINE_GAME_TAG.fun_mission):
					StartCoroutine(LoadFile("FunMission"));
					break;
				case (NET.ShopNetController.OFFLINE_GAME_TAG.rotation):
					StartCoroutine(LoadFile("Rotation"));
					break;
				case (NET.ShopNetController.OFFLINE_GAME_TAG.tresure_hunt):
					StartCoroutine(LoadFile("TreasureHunt"));
					break;
				case (NET.ShopNetController.OFFLINE_GAME_TAG.hyper_bull):
					StartCoroutine(LoadFile("HyperBull"));
					break;
				case (NET.ShopNetController.OFFLINE_GAME_TAG.tictactoe):
					StartCoroutine(LoadFile("TicTacToe"));
					break;
			}
		}

		public IEnumerator LoadFile(string gameName) {
			// Waits 0.1 seconds before opening the rules panel.
			yield return new WaitForSeconds(0.1f);
			_Panel_Rules.OpenWith(gameName);
		}
	}
}
