/*
 * Shows one shop good for preview, purchase and install. OpenWith hands a GoodItem to Show, which
 * loads the preview image, asks for a trial movie URL for some types, and picks the Buy or Set
 * button from price and purchase state. Buy leads either to the coin shop or to a confirmed
 * purchase, whose reply updates the balance and swaps Buy for Set. Set installs the good: if its
 * file is missing, Download streams it to disk and calls Set again when done. mRequest and
 * mDownLoading are shared across these steps to block overlapping actions and to cancel on
 * disable.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;
using DRAVOVIA.Account.UI.Shop;
using LitJson;
using System;
using BestHTTP;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Customize_Preview_Ver5 : AirPanel
    {
        #region Editor Element
        public GameObject _Previewer;
        public GameObject _Btn_Set;
        public GameObject _Btn_Buy;
        public UILabel _Name;
        public GameObject _DownLoadContainer;
        public GameObject _PlayContianer;
        public UIProgressBar _Progress;

        public AirPanel _Dialog_Iap;
        public UILabel _PayCoin;
        #endregion

        #region Element
        /// <summary>
        /// Found in the _Previewer hierarchy on every Show; OnDisable and the movie callbacks
        /// depend on them being set.
        /// </summary>
        MediaPlayerCtrl mPreMovie;
        URLTexture mPreTexture;
        GoodsEntity mGoodItemEntity;
        /// <summary>
        /// True from Download until the request ends or fails; while true, SetDefalut does nothing.
        /// </summary>
        bool mDownLoading = false;
        int mType;
        int mOrder;
        /// <summary>
        /// Parsed from the entity's itemType string. It picks the asset bundle or normal download
        /// and decides whether a background gets a trial movie.
        /// </summary>
        int mCategory;
        GoodItem mGoodItem;

        public UILabel _Point;

        /// <summary>
        /// The current streaming download. Set and OnDisable check whether it is still Processing.
        /// </summary>
        HTTPRequest mRequest;
        #endregion

        #region Override
        /// <summary>
        /// info must be a GoodItem, or the cast throws InvalidCastException.
        /// </summary>
        public override void OpenWith(object info)
        {
            base.OpenWith(info);
            mGoodItem = (GoodItem)info;
            Show(mGoodItem.GoodEntity);
            _Point.text = GM.DBM.UserEntity.pointBalance.ToString();
            mDownLoading = false;
        }

        #endregion

        #region Preview

        public void Show(GoodsEntity good)
        {
            // A null good returns early and leaves the previous good's state in place.
            if(good == null)
            {
                return;
            }
            mGoodItemEntity = good;
            mType = mGoodItemEntity.Type;
            mOrder = mGoodItemEntity.Order;
            // int.Parse throws FormatException if itemType is not an integer string.
            mCategory = int.Parse(mGoodItemEntity.itemType);

            _Name.text = mGoodItemEntity.itemName;
            _DownLoadContainer.gameObject.SetActive(false);

            _Progress.value = 0;

            mPreMovie = _Previewer.GetComponentInChildren<MediaPlayerCtrl>(true);
            mPreTexture = _Previewer.GetComponent<URLTexture>();

            if (MoMoUtils.AndroidPlatform)
            {
                mPreMovie.GetComponent<UITexture>().flip = UIBasicSprite.Flip.Nothing;
            }

            mPreMovie.OnEnd = OnMoviePreEnd;
            mPreMovie.OnVideoError = OnMoviePreError;

            // Clears the old picture first so the previous good is not shown while the new one
            // loads.
            mPreTexture.Photo.mainTexture = null;

            mPreTexture.LoadPic(mGoodItemEntity.previewImage);

            _PlayContianer.SetActive(false);

            // Duplicate case labels would not compile, so ShopType.BackGround and
            // ShopType.StartMovie differ from 3, 4 and 5. Backgrounds request a trial movie only
            // in category 2; the other listed types always do; any other type shows just the
            // image.
            switch (mType)
            {
                case ShopType.BackGround:
                    if (mCategory == 2)
                    {
                        GM.NM.ShopNet.Reg_GetDownloadInfo(Preview_CallBack);
                        GM.NM.ShopNet.GetNomalDownloadInfo(mGoodItemEntity.itemCode);
                    }
                    break;
                case ShopType.StartMovie:
                case 3:
                case 4:
                case 5:
                    {
                        GM.NM.ShopNet.Reg_GetDownloadInfo(Preview_CallBack);
                        GM.NM.ShopNet.GetNomalDownloadInfo(mGoodItemEntity.itemCode);
                    }
                    break;
            }

            _Btn_Set.SetActive(false);
            _Btn_Buy.SetActive(false);

            _PayCoin.gameObject.SetActive(false);
            // Three outcomes: a price above zero that is already purchased (purchaseId not 0)
            // shows Set without the coin label; a price above zero that is unpurchased shows Buy
            // with the price; a price of zero or less shows Set.
            if (mGoodItemEntity.point > 0)
            {
                _PayCoin.text = mGoodItemEntity.point.ToString();
                _PayCoin.gameObject.SetActive(true);

                if (good.purchaseId != 0)
                {
                    _Btn_Set.SetActive(true);
                    _PayCoin.gameObject.SetActive(false);
                }
                else
                {
                    _Btn_Buy.SetActive(true);
                }
            }
            else
            {
                _Btn_Set.SetActive(true);
            }
        }

        void OnDisable()
        {
            // Aborts only a download that is still in progress, then stops and unloads the movie,
            // so a reopened panel starts clean.
            mPreMovie.GetComponent<UITexture>().mainTexture = null;
            if (mRequest != null)
            {
                if (mRequest.State == HTTPRequestStates.Processing)
                {
                    mRequest.Abort();
                }
            }

            mPreMovie.Stop();
            mPreMovie.UnLoad();
            mPreTexture.Photo.mainTexture = null;

            mDownLoading = false;
        }

        private void Preview_CallBack(JsonData data)
        {
            // Show and Download share the download-info registration, so each callback unregisters
            // itself first.
            GM.NM.ShopNet.UnReg_GetDownloadInfo();

            if (data == null) { return; }
            string url = data["trialurl"].ToString();
            mPreMovie.gameObject.SetActive(true);
            mPreMovie.Load(url);
        }
        void OnMoviePreEnd()
        {
            mPreMovie.GetComponent<UITexture>().mainTexture = null;
            ResetImage();
        }
        /// <summary>
        /// Shows the play button for every type except backgrounds outside category 2. The
        /// condition reduces to mType != BackGround or mCategory == 2.
        /// </summary>
        void ResetImage()
        {
            mPreTexture.Photo.mainTexture = null;
            mPreTexture.LoadPic(mGoodItemEntity.previewImage);
            mPreTexture.Photo.color = new Color(1, 1, 1, 0.9f);
            if (mType != ShopType.BackGround || (mType == ShopType.BackGround && mCategory == 2))
            {
                _PlayContianer.SetActive(true);
            }
        }
        /// <summary>
        /// Unlike ResetImage, this never shows the play button for backgrounds, even in category 2.
        /// </summary>
        void OnMoviePreError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
        {
            GM.PM.Toast("MNetWrokError");
            mPreMovie.GetComponent<UITexture>().mainTexture = null;
            if (mType != ShopType.BackGround)
            {
                _PlayContianer.SetActive(true);
            }
        }
        #endregion

        #region Click
        /// <summary>
        /// Ignored during a download. It resets the default for the list page's current type and
        /// order, not for this good.
        /// </summary>
        public void SetDefalut()
        {
            if (mDownLoading)
            {
                return;
            }

            GM.PM.GetPage<Panel_Customize_Ver5>().SetCurrentDefault();
            Close();
        }

        public void Buy()
        {
            // If the balance is short (for example 30 against a price of 50), the dialog offers
            // the coin shop; otherwise it asks to confirm via BuyConfirm.
            if(GM.DBM.UserEntity.pointBalance < mGoodItemEntity.point)
            {
                GM.PM.ShowTipDialog("Go2Coinshop", "MNext", "MCancel", OpenShopCoin);
                return;
            }
            GM.PM.ShowTipDialog("MBuyConfirm", "MNext", "MCancel", BuyConfirm);
        }

        public void OpenShopCoin()
        {
            // Assigning null drops every other subscriber before this panel adds its own; GoBack
            // removes it again.
            GM.DBM.OnPurchaseCompleted = null;
			GM.PM.OpenPage<DRAVOVIA.Main.UI.Panel_CoinShop> ();
            GM.DBM.OnPurchaseCompleted += OnPurchaseCompleted;
        }

        private void OnPurchaseCompleted(bool success,JsonData data)
        {
            // Updates only the label; UserEntity.pointBalance is not written here.
            _Point.text = data["pointBalance"].ToString();
        }

        public void BuyConfirm()
        {
            GM.NM.ShopNet.Reg_PurchaseGood(Purchase_CallBack);
            GM.NM.ShopNet.PurchaseGood(mGoodItemEntity.itemCode);
        }

        private void Purchase_CallBack(JsonData data)
        {
            GM.NM.ShopNet.UnReg_PurchaseGood();
            // LitJson's explicit int conversion throws if the reply's pointBalance is not an
            // integer.
            GM.DBM.UserEntity.pointBalance = (int)data["pointBalance"];
            _Point.text = GM.DBM.UserEntity.pointBalance.ToString();

            // Refreshes the list page and marks the GoodItem purchased, then drops the cached
            // goods list so the next fetch reflects the purchase.
            GM.PM.GetPage<Panel_Customize_Ver5>().Refresh();

            mGoodItem.SetPurchaseStatus();

            GM.NM.ShopNet.RemoveLastGoodListCache();

            _Btn_Set.SetActive(true);
            _Btn_Buy.SetActive(false);
            _PayCoin.gameObject.SetActive(false);

            mGoodItem.DisActiveCoin();
        }

        public void Set()
        {
            // Blocks a second install while a download is still Processing.
            if (mRequest != null)
            {
                if (mRequest.State == HTTPRequestStates.Processing)
                {
                    return;
                }
            }

            GM.NM.ShopNet.Record(mGoodItemEntity.itemCode);

            // A missing file starts Download, whose finished callback calls Set again. That second
            // call finds the file and takes the else branch.
            if (!GM.DBM.CheckFileExist(mGoodItemEntity.itemCode, string.Empty))
            {
                Download();
            }
            else
            {
                // Order 0 for a background writes every order from 0 to n inclusive. With n = 3,
                // orders 0, 1, 2 and 3 get this good. If the list page has no categories loaded, n
                // is 0 and only order 0 is written.
                if (mOrder == 0 && mType == ShopType.BackGround)
                {
                    int n = GM.PM.GetPage<Panel_Customize_Ver5>().GetCategoriesCountByType(mType);
                    for (int i = 0; i <= n; i++)
                    {
                        GM.DBM.SetNativeGoodId(mType, i, mGoodItemEntity.itemCode, mCategory, mGoodItemEntity.previewImage);
                    }
                }
                else
                {
                    GM.DBM.SetNativeGoodId(mType, mOrder, mGoodItemEntity.itemCode, mCategory, mGoodItemEntity.previewImage);
                }
                GoBack();
            }
        }

        public void Download()
        {
            mDownLoading = true;

            // A nonzero category asks for asset bundle info and category 0 asks for normal info;
            // both replies arrive at Download_CallBack.
            if (mCategory != 0)
            {
                GM.NM.ShopNet.Reg_GetDownloadInfo(Download_CallBack);
                GM.NM.ShopNet.GetAssetbundleDownloadInfo(mGoodItemEntity.itemCode);
            }
            else
            {
                GM.NM.ShopNet.Reg_GetDownloadInfo(Download_CallBack);
                GM.NM.ShopNet.GetNomalDownloadInfo(mGoodItemEntity.itemCode);
            }
        }

        private void Download_CallBack(JsonData data)
        {
            GM.NM.ShopNet.UnReg_GetDownloadInfo();

            // An empty reply ends the download state so SetDefalut works again.
            if (data == null)
            {
                mDownLoading = false;
                return;
            }
            
            string url = data["url"].ToString();
            Log.i("down load url is: " + url);

            Uri downUri = new Uri(url);

            _DownLoadContainer.gameObject.SetActive(true);
            _Progress.value = 0;

            mRequest = new HTTPRequest(downUri, (req, resp) =>
            {
                // In Processing, each batch of streamed fragments is appended to the good's file
                // as it arrives. Finished appends the remaining fragments, and only when streaming
                // is complete does it hide the progress bar and install.
                switch (req.State)
                {
                    case HTTPRequestStates.Processing:
                        mDownLoading = true;
                        {
                            List<byte[]> partFragments = resp.GetStreamedFragments();
                            if (partFragments != null)
                            {
                                NetManager.WriteFragments(GM.DBM.GetAndMakeGoodFile(mType, mCategory, mGoodItemEntity.itemCode), partFragments, System.IO.FileMode.Append);
                            }
                        }
                        break;

                    case HTTPRequestStates.Finished:
                        if (resp.IsSuccess)
                        {
                            List<byte[]> fragments = resp.GetStreamedFragments();
                            string filePath = GM.DBM.GetAndMakeGoodFile(mType, mCategory, mGoodItemEntity.itemCode);

                            // Save the fragments
                            NetManager.WriteFragments(filePath, fragments, System.IO.FileMode.Append);

                            // Completely finished
                            if (resp.IsStreamingFinished)
                            {
                                _DownLoadContainer.gameObject.SetActive(false);

                                // The request is now Finished, not Processing, so Set gets past
                                // its guard and, with the file on disk, writes the good id.
                                Set();

                                _Progress.value = 0;
                            }
                        }
                        else
                        {
                            mRequest = null;
                        }
                        mDownLoading = false;
                        break;

                    case HTTPRequestStates.Aborted:
                    case HTTPRequestStates.Error:
                    case HTTPRequestStates.ConnectionTimedOut:
                    case HTTPRequestStates.TimedOut:
                        // Any failure or abort clears the request and the download flag, so Set
                        // and SetDefalut accept input again.
                        mRequest = null;
                        mDownLoading = false;
                        break;
                }
            });

            mRequest.UseStreaming = true;
            // Fragments are 10 * 1024 * 1024 = 10,485,760 bytes, which is how much is buffered
            // before each write to disk.
            mRequest.StreamFragmentSize = 10 * 1024 * 1024;

            mRequest.Timeout = TimeSpan.FromSeconds(120);

            mRequest.OnProgress = OnDownloadProgress;
            mRequest.Send();
        }

        void OnDownloadProgress(HTTPRequest request, int downloaded, int length)
        {
            // Float ratio, for example 5,242,880 of 10,485,760 gives 0.5. A length of 0 yields NaN
            // or infinity rather than an exception.
            float p =(float) downloaded / (float)length;
            _Progress.value = p;
        }
        #endregion

        /// <summary>
        /// Removes the coin-shop purchase handler and refreshes the list page so its selection
        /// reflects any install.
        /// </summary>
        public override void GoBack()
        {
            base.GoBack();
            GM.DBM.OnPurchaseCompleted -= OnPurchaseCompleted;
            GM.PM.GetPage<Panel_Customize_Ver5>().Refresh();
            Close();
        }

        public void Replay()
        {
            // Stop before Play restarts the trial from the beginning.
            mPreMovie.Stop();
            mPreMovie.Play();
        }
    }
}
