/*
 * Preview page for a single good, opened from a GoodItem tap, that plays a trial, buys the good,
 * or downloads and applies it. Show reads type, order and a numeric category from the entity and
 * loads the static preview. When a trial exists it requests a trial URL, then chooses the Buy or
 * Set button from price and purchase state. Buying goes through a confirm dialog or the coin shop,
 * and a successful reply updates the balance and the originating GoodItem. Set applies the good
 * once its file exists; otherwise it streams the file to disk and calls Set again when the stream
 * ends.
 */
using UnityEngine;
using DRAVOVIA.Account.UI.Shop;
using static Conster;
using BestHTTP;
using System;
using System.IO;
using LitJson;
using TeldaDor;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Customize_Preview : AirPanel
    {
        public GameObject _Previewer;
        public GameObject _Btn_Set;
        public GameObject _Btn_Buy;
        public UILabel _Name;
        public GameObject _DownLoadContainer;
        public GameObject _PlayContianer;
        public UIProgressBar _Progress;
        public AirPanel _Dialog_Iap;
        public UILabel _PayCoin;
        public UILabel _Point;

        private MediaPlayerCtrl mPreMovie;
        private TeldaDor.NGUI.URLTexture mPreTexture;

        private GoodsEntity mGoodItemEntity;

        /// <summary>
        /// Copied from the entity in Show: mType is the category type, mOrder is the slot, and
        /// mCategory is itemType parsed as an integer.
        /// </summary>
        private int mType;
        private int mOrder;
        private int mCategory;

        /// <summary>
        /// The tile that opened this page; purchase results are written back to it.
        /// </summary>
        private GoodItem mGoodItem;
        /// <summary>
        /// The in-flight download request; it is set to null on failure so Set can start a new one.
        /// </summary>
        private HTTPRequest mRequest;

        public override void OpenWith(object info)
        {
            base.OpenWith(info);
            // info must be a GoodItem; any other type throws on the cast.
            mGoodItem = (GoodItem)info;
            Show(mGoodItem.GoodEntity);
            _Point.text = GM.DBM.UserEntity.pointBalance.ToString();
        }

        public void Show(GoodsEntity good)
        {
            if (good == null)
                return;

            mGoodItemEntity = good;
            mType = mGoodItemEntity.Type;
            mOrder = mGoodItemEntity.Order;
            // itemType must hold an integer string, because int.Parse throws otherwise.
            mCategory = int.Parse(mGoodItemEntity.itemType);

            _Name.text = mGoodItemEntity.itemName;
            _DownLoadContainer.gameObject.SetActive(false);
            _Progress.value = 0;
            mPreMovie = _Previewer.GetComponentInChildren<MediaPlayerCtrl>(true);
            mPreTexture = _Previewer.GetComponent<TeldaDor.NGUI.URLTexture>();
            if (MoMoUtils.AndroidPlatform)
            {
                mPreMovie.GetComponent<UITexture>().flip = UIBasicSprite.Flip.Nothing;
            }
            mPreMovie.OnEnd = OnMoviePreEnd;
            mPreMovie.OnVideoError = OnMoviePreError;
            mPreTexture.Photo.mainTexture = null;
            mPreTexture.LoadPic(mGoodItemEntity.previewImage);
            _PlayContianer.SetActive(false);

            // A trial is requested for background goods only when the category is 2, and always
            // for the movie, effect, sound and theme types.
            switch (mType)
            {
                case GoodItem.GOODTYPE_BG:
                    if (mCategory == 2)
                    {
                        GM.NM.ShopNet.Reg_GetDownloadInfo(Preview_CallBack, true);
                        GM.NM.ShopNet.GetNomalDownloadInfo(mGoodItemEntity.itemCode);
                    }
                    break;
                case GoodItem.GOODTYPE_MOVIE:
                case GoodItem.GOODTYPE_EFFECT:
                case GoodItem.GOODTYPE_SOUND:
                case GoodItem.GOODTYPE_THEME:
                    GM.NM.ShopNet.Reg_GetDownloadInfo(Preview_CallBack, true);
                    GM.NM.ShopNet.GetNomalDownloadInfo(mGoodItemEntity.itemCode);
                    break;
                default:
                    break;
            }

            _Btn_Set.SetActive(false);
            _Btn_Buy.SetActive(false);
            _PayCoin.gameObject.SetActive(false);
            // A priced good shows its price and Buy until bought, then Set. A free good, with
            // point 0 or less, shows Set and no price.
            if (mGoodItemEntity.point > 0)
            {
                _PayCoin.text = mGoodItemEntity.point.ToString();
                _PayCoin.gameObject.SetActive(true);
                if (good.purchaseId != 0)
                {
                    //已经购买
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
            mPreMovie.GetComponent<UITexture>().mainTexture = null;
            // Aborts only a request still in progress, so closing the page stops a running
            // download.
            if (mRequest != null && mRequest.State == HTTPRequestStates.Processing)
            {
                mRequest.Abort();
            }
            mPreMovie.Stop();
            mPreMovie.UnLoad();
            mPreTexture.Photo.mainTexture = null;
        }

        private void Preview_CallBack(JsonData data)
        {
            GM.NM.ShopNet.UnReg_GetDownloadInfo();
            if (data != null)
            {
                // The reply must contain "trialurl"; the movie loads from it and replaces the
                // static preview.
                string url = data["trialurl"].ToString();
                //播放预览视频
                mPreMovie.gameObject.SetActive(true);
                mPreMovie.Load(url);
            }
        }

        private void OnMoviePreEnd()
        {
            mPreMovie.GetComponent<UITexture>().mainTexture = null;
            ResetImage();
        }

        private void ResetImage()
        {
            mPreTexture.Photo.mainTexture = null;
            mPreTexture.LoadPic(mGoodItemEntity.previewImage);
            // The static image is put back at 0.9 alpha after a trial, and the play control
            // appears only for goods that had a trial.
            mPreTexture.Photo.color = new Color(1f, 1f, 1f, 0.9f);
            if (mType != GoodItem.GOODTYPE_BG || (mType == GoodItem.GOODTYPE_BG && mCategory == 2))
            {
                _PlayContianer.SetActive(true);
            }
        }

        private void OnMoviePreError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
        {
            GM.PM.Toast("MNetWrokError");
            mPreMovie.GetComponent<UITexture>().mainTexture = null;
            // Unlike ResetImage, an error never shows the play control for background goods, even
            // in category 2.
            if (mType != GoodItem.GOODTYPE_BG)
            {
                _PlayContianer.SetActive(true);
            }
        }

        public void Buy()
        {
            // When the balance is too low, the dialog offers the coin shop instead of a purchase.
            if (GM.DBM.UserEntity.pointBalance < mGoodItemEntity.point)
            {
                GM.PM.ShowTipDialog("Go2Coinshop", "MNext", "MCancel", OpenShopCoin);
                return;
            }

            GM.PM.ShowTipDialog("MBuyConfirm", "MNext", "MCancel", BuyConfirm);
        }

        public void OpenShopCoin()
        {
            // Clearing the event first leaves this page as the only subscriber, however many times
            // the coin shop is opened; GoBack removes it again.
            GM.DBM.OnPurchaseCompleted = null;
            GM.PM.OpenPage<Main.UI.Panel_CoinShop>();
            GM.DBM.OnPurchaseCompleted += OnPurchaseCompleted;
        }

        void OnPurchaseCompleted(bool success, JsonData data)
        {
            _Point.text = data["pointBalance"].ToString();
        }

        public void BuyConfirm()
        {
            GM.NM.ShopNet.Reg_PurchaseGood(Purchase_CallBack, true);
            GM.NM.ShopNet.PurchaseGood(mGoodItemEntity.itemCode);
        }
        private void Purchase_CallBack(JsonData data)
        {
            GM.NM.ShopNet.UnReg_PurchaseGood();
            // The server's balance replaces the local one, then the parent tiles, this tile's
            // purchase state and the cached good list are updated so later views see the purchase.
            GM.DBM.UserEntity.pointBalance = (int)data["pointBalance"];
            _Point.text = GM.DBM.UserEntity.pointBalance.ToString();
            GM.PM.GetPage<Panel_Customize>().Refresh();
            mGoodItem.SetPurchaseStatus();
            GM.NM.ShopNet.RemoveLastGoodListCache();
            _Btn_Set.SetActive(true);
            _Btn_Buy.SetActive(false);
            _PayCoin.gameObject.SetActive(false);
            mGoodItem.DisActiveCoin();
        }

        public void Set()
        {
            // Ignored while a download is running. When the download's Finished handler calls Set,
            // the state is no longer Processing, so this check passes.
            if (mRequest != null && mRequest.State == HTTPRequestStates.Processing)
            {
                return;
            }
            GM.NM.ShopNet.Record(mGoodItemEntity.itemCode);
            // A missing file starts a download instead of applying; Download_CallBack calls Set
            // again once the last fragment is written.
            if (!GM.DBM.CheckFileExist(mGoodItemEntity.itemCode))
            {
                Download();
            }
            else
            {
                // A background good applied from the all-set slot is written to every slot from 0
                // to the background category count inclusive.
                if (mOrder == 0 && mType == GoodItem.GOODTYPE_BG)
                {
                    int count = GM.PM.GetPage<Panel_Customize>().GetCategoriesCountByType(mType);
                    for (int index = 0; index <= count; index++)
                    {
                        GM.DBM.SetNativeGoodId(mType, index, mGoodItemEntity.itemCode, mCategory, mGoodItemEntity.previewImage);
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
            // Category 0 uses the normal download info request; any other category uses the asset
            // bundle request. Both replies go to Download_CallBack.
            if (mCategory != 0)
            {
                GM.NM.ShopNet.Reg_GetDownloadInfo(Download_CallBack, true);
                GM.NM.ShopNet.GetAssetbundleDownloadInfo(mGoodItemEntity.itemCode);
            }
            else
            {
                GM.NM.ShopNet.Reg_GetDownloadInfo(Download_CallBack, true);
                GM.NM.ShopNet.GetNomalDownloadInfo(mGoodItemEntity.itemCode);
            }
        }

        private void Download_CallBack(JsonData data)
        {
            GM.NM.ShopNet.UnReg_GetDownloadInfo();
            if (data == null)
            {
                return;
            }
            // The reply must contain "url"; Uri throws on a malformed value before the progress
            // bar is shown.
            string url = data["url"].ToString();
            Log.i("down load url is: " + url);
            Uri uri = new Uri(url);
            _DownLoadContainer.gameObject.SetActive(true);
            _Progress.value = 0;
            //启动下载进度条
            mRequest = new HTTPRequest(uri, (req, resp) =>
            {
                switch (req.State)
                {
                    // The request is currently processed. With Streaming enabled you can access the so far downloaded content
                    case HTTPRequestStates.Processing:
                        {
                            System.Collections.Generic.List<byte[]> partFragments = resp.GetStreamedFragments();
                            if (partFragments != null)
                            {
                                // While the request is in progress, each streamed fragment is
                                // appended to the good's file as it arrives, so a large good is
                                // never held whole in memory.
                                NetManager.WriteFragments(GM.DBM.GetAndMakeGoodFile(mType, mCategory, mGoodItemEntity.itemCode), partFragments, FileMode.Append);
                            }
                        }
                        break;

                    // The request finished without any problem.
                    case HTTPRequestStates.Finished:
                        if (resp.IsSuccess)
                        {
                            System.Collections.Generic.List<byte[]> fragments = resp.GetStreamedFragments();

                            string outPath = GM.DBM.GetAndMakeGoodFile(mType, mCategory, mGoodItemEntity.itemCode);
                            // Remaining fragments are appended too; Append mode means the file
                            // grows across callbacks rather than being replaced.
                            NetManager.WriteFragments(outPath, fragments, FileMode.Append);

                            // Only the last fragment applies the good; Set finds the file present
                            // now and calls GoBack itself.
                            if (resp.IsStreamingFinished)
                            {
                                _DownLoadContainer.gameObject.SetActive(false);
                                Set();
                                _Progress.value = 0;
                            }
                        }
                        else
                        {
                            // A failed response clears the request so the Set button can start a
                            // fresh download.
                            mRequest = null;
                        }
                        break;

                    // The request finished with an error. The resp object can be null!
                    // Handle other possible erroneous states:
                    case HTTPRequestStates.Error:
                    case HTTPRequestStates.Aborted:
                    case HTTPRequestStates.ConnectionTimedOut:
                    case HTTPRequestStates.TimedOut:
                        mRequest = null;
                        break;
                }
            });
            //大数据量要使用流模式进行下载
            mRequest.UseStreaming = true;
            // Fragments of up to 10 MB are handed over before they are written out, and the whole
            // request times out after 120 seconds.
            mRequest.StreamFragmentSize = 10 * 1024 * 1024; // 10 megabyte
            mRequest.Timeout = TimeSpan.FromSeconds(120);
            mRequest.OnProgress = OnDownloadProgress;
            mRequest.Send();
        }

        void OnDownloadProgress(HTTPRequest request, int downloaded, int length)
        {
            // For example, 5 MB of a 20 MB file gives 0.25; a length of 0 gives NaN or infinity
            // through float division instead of throwing.
            float progressPercent = (float)downloaded / (float)length;
            _Progress.value = progressPercent;
        }

        public override void GoBack()
        {
            base.GoBack();
            // Removes the handler added in OpenShopCoin.
            GM.DBM.OnPurchaseCompleted -= OnPurchaseCompleted;
            GM.PM.GetPage<Panel_Customize>().Refresh();
            // Both panels are refreshed so the newly applied good appears in the category tiles
            // and in the list header.
            GM.PM.GetPage<Panel_Customize_GoodList>().Refresh();
            Close();
        }

        public void Replay()
        {
            mPreMovie.Stop();
            mPreMovie.Play();
        }

    }
}
