/*
 * Goods list page for one category, opened from a GoodCategoryItem tap. Init clears the grid,
 * records the category's type and order, shows the currently applied good in the header through
 * Refresh, and requests the category's goods by Code. LoadGoodList then turns the reply into
 * GoodItem tiles. Background categories also expose a camera area: GetPic asks the platform photo
 * picker for an image, and the OnImage overloads save it as the slot's content. SetCurrentDefault
 * clears the slot. Both then call Refresh, as does the preview page when it closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Conster;
using LitJson;
using TeldaDor;
using DRAVOVIA.Account.UI.Shop;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Customize_GoodList : AirPanel
    {
        public UITexture _Bg;
        public TeldaDor.NGUI.URLTexture _CurrentPreview;
        public UILabel _CurrentName;
        public GameObject _CameraContainer;
        public UIGrid _Grid;
        public GameObject _PreGoodItem;
        public UILabel _Point;

        /// <summary>
        /// Holds the background category count fetched from Panel_Customize; it is used only as a
        /// loop bound.
        /// </summary>
        private int mCatogoryType;

        private int mCurrentType = GoodItem.GOODTYPE_BG;
        /// <summary>
        /// Order 0 is the synthetic all-set category; other values address one category slot.
        /// </summary>
        private int mCurrentOrder = 1;

        public void GetPic()
        {
            // On neither platform nothing happens. The handler is added with += on each call.
            if (MoMoUtils.iOSPlatform)
            {
                IOSCamera.OnImagePicked += OnImage;
                IOSCamera.Instance.PickImage(ISN_ImageSource.Album);
            }
            else if (MoMoUtils.AndroidPlatform)
            {
                AndroidCamera.Instance.OnImagePicked += OnImage;
                AndroidCamera.Instance.GetImageFromGallery();
            }
        }

        public void SetCurrentDefault()
        {

            // For the background all-set slot, the loop resets slots 0 through the category count
            // inclusive. With 3 background categories, slots 0, 1, 2 and 3 are cleared.
            if (mCurrentType == GoodItem.GOODTYPE_BG && mCurrentOrder == 0)
            {
                mCatogoryType = GM.PM.GetPage<Panel_Customize>().GetCategoriesCountByType(mCurrentType);
                for (int index = 0; index <= mCatogoryType; index++)
                {
                    GM.DBM.SetNativeGoodId(mCurrentType, index, 0, 0, string.Empty);
                }

            }
            else
            {
                GM.DBM.SetNativeGoodId(mCurrentType, mCurrentOrder, 0, 0, string.Empty);
            }
            GM.PM.Toast("Set Default!");
            Refresh();
        }

        private void OnImage(IOSImagePickResult result)
        {
            if (result.IsSucceeded)
            {
                // Order 0 writes the picked photo into every slot from 0 to the current type's
                // category count and marks each as USERPHOTO. Any other order writes only its own
                // slot.
                if (mCurrentOrder == 0)
                {
                    mCatogoryType = GM.PM.GetPage<Panel_Customize>().GetCategoriesCountByType(mCurrentType);
                    for (int index = 0; index <= mCatogoryType; index++)
                    {
                        // The image is JPEG-encoded again on each pass of the loop.
                        GM.DBM.SaveSelfBackground(index, result.Image.EncodeToJPG());
                        GM.DBM.SetNativeBackGroundId(index, GoodItem.USERPHOTO, 0);
                    }
                   
                }
                else
                {
                    GM.DBM.SaveSelfBackground(mCurrentOrder, result.Image.EncodeToJPG());
                    GM.DBM.SetNativeBackGroundId(mCurrentOrder, GoodItem.USERPHOTO, 0);
                }
                Refresh();
            }
            else
            {
                GM.PM.Toast("MGetImageFailed");
            }
        }

        /// <summary>
        /// Same steps as the iOS overload, for the Android picker result.
        /// </summary>
        private void OnImage(AndroidImagePickResult result)
        {
            if (result.IsSucceeded)
            {
                if (mCurrentOrder == 0)
                {
                    mCatogoryType = GM.PM.GetPage<Panel_Customize>().GetCategoriesCountByType(mCurrentType);
                    for (int index = 0; index <= mCatogoryType; index++)
                    {
                        GM.DBM.SaveSelfBackground(index, result.Image.EncodeToJPG());
                        GM.DBM.SetNativeBackGroundId(index, GoodItem.USERPHOTO, 0);
                    }
                }
                else
                {
                    GM.DBM.SaveSelfBackground(mCurrentOrder, result.Image.EncodeToJPG());
                    GM.DBM.SetNativeBackGroundId(mCurrentOrder, GoodItem.USERPHOTO, 0);
                }
                Refresh();
            }
            else
            {
                GM.PM.Toast("MGetImageFailed");
            }
        }

        public void GetGoodsList(int code)
        {
            GM.NM.ShopNet.Reg_GetGoodsList((data) =>
            {
                // Unregisters on the first reply, so one GetGoodsList call is handled once.
                GM.NM.ShopNet.UnReg_GetGoodsList();
                GoodsEntity[] goods = JsonMapper.ToObject<GoodsEntity[]>(data["datas"].ToJson());
                LoadGoodList(goods);

            }, true);
            GM.NM.ShopNet.GetGoodsList(code);
        }

        public void Init(ShopOrderEntity data)
        {
            // Old tiles are removed here rather than in LoadGoodList, because LoadGoodList only
            // appends.
            NGUITools.DestroyChildren(_Grid.transform);
            mCurrentType = data.Type;
            mCurrentOrder = data.Order;
            Refresh();
            _CurrentName.text = data.Name;
            _CameraContainer.SetActive(false);
            if (mCurrentType == GoodItem.GOODTYPE_BG)
            {
                _CameraContainer.SetActive(true);
            }

            GetGoodsList(data.Code);

            // The theme type gets the yellow background through SwitchToSound; types other than 1,
            // 2 and 5 keep the current colour.
            switch (mCurrentType)
            {
                case GoodItem.GOODTYPE_BG:
                    SwitchToBackground();
                    break;
                case GoodItem.GOODTYPE_MOVIE:
                    SwitchToMovie();
                    break;
                case GoodItem.GOODTYPE_THEME:
                    SwitchToSound();
                    break;
                default:
                    break;
            }
        }

        public void Refresh()
        {
            _Point.text = GM.DBM.UserEntity.pointBalance.ToString();
            int goodId = GM.DBM.GetNativeGoodId(mCurrentType, mCurrentOrder);

            // The header shows the local photo only when the slot holds the USERPHOTO marker and
            // the type is background. Otherwise it loads the stored preview URL, and an empty URL
            // clears the texture.
            if (goodId == GoodItem.USERPHOTO && mCurrentType == GoodItem.GOODTYPE_BG)
            {
                GM.PM.StartCoroutine(LoadSelfPic());
            }
            else
            {
                string findURL = GM.DBM.GetNativeGoodPreview(goodId);
                if (findURL.Equals(string.Empty))
                {
                    _CurrentPreview.Photo.mainTexture = null;
                }
                else
                {
                    _CurrentPreview.LoadPic(findURL);
                }
            }
        }

        // Load self photo image
        IEnumerator LoadSelfPic()
        {
            if (!GM.DBM.CheckFileExist("-100_" + mCurrentOrder.ToString(), ".jpg"))
            {
                yield break;
            }
            WWW tw = new WWW("File:///" + GM.DBM.FormerPath("-100_" + mCurrentOrder.ToString() + ".jpg"));
            yield return tw;

            if (tw != null)
            {
                _CurrentPreview.Photo.mainTexture = tw.texture;
            }
        }

        public void LoadGoodList(GoodsEntity[] goods)
        {
            // The counter starts at 1 and is passed as each tile's load priority, so list position
            // sets the preview load order.
            int order = 1;
            foreach (GoodsEntity good in goods)
            {
                GoodItem goItem = NGUITools.AddChild(_Grid.gameObject, _PreGoodItem).GetComponent<GoodItem>();
                goItem.Init(mCurrentType, mCurrentOrder, good, order++);
            }
            _Grid.repositionNow = true;
        }

        public override void OpenWith(object info)
        {
            base.OpenWith(info);
            if (info != null)
            {
                // A null info reopens the page without rebuilding it, leaving the previous list in
                // place.
                Init((ShopOrderEntity)info);
            }   
        }

        public override void GoBack()
        {
            base.GoBack();
            // Parent tiles are refreshed so they show whatever was applied while this page was
            // open.
            GM.PM.GetPage<Panel_Customize>().Refresh();
            Close();
        }

        public void SwitchToBackground()
        {
            _Bg.color = Color.blue;
        }

        public void SwitchToMovie()
        {
            _Bg.color = Color.magenta;
        }

        public void SwitchToEffect()
        {
            _Bg.color = Color.green;
        }

        public void SwitchToSound()
        {
            _Bg.color = Color.yellow;
        }

        public void SwitchToFlame()
        {
            _Bg.color = Color.magenta;
        }
    }
}
