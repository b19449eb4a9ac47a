/*
 * Runs the customize page, which lists shop categories for backgrounds, start movies and themes
 * (type 5) and the goods in the chosen one. Start raises the connection limit and opens the
 * current tab; Init fetches categories. Categories are cached in mShopCategoryEntity. Any lookup
 * made before they arrive sends a request and returns 0 or null, and the reply fills the fixed
 * category buttons. Opening a category clears the grid, records the current type and order, and
 * spawns a GoodItem per good from the server list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;
using LitJson;
using DRAVOVIA.Account.UI.Shop;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Customize_Ver5 : AirPanel
    {
        #region Editor Element
        public UIGrid _Grid;
        public UIPanel _Scrollview;

        /// <summary>
        /// Slot 0 of _BackGroundItem holds the synthetic AllSet entry, so it needs one more slot
        /// than there are background categories. _AwardItem needs one slot per start-movie
        /// category, and only _ThemeItem[0] is used.
        /// </summary>
        public GoodCategoryItem[] _AwardItem;
        public GoodCategoryItem[] _BackGroundItem;
        public GoodCategoryItem[] _ThemeItem;
        #endregion

        #region Element
        /// <summary>
        /// Holds a category count, reused as the inclusive upper bound when writing every order.
        /// </summary>
        int mCatogoryType;

        public UILabel _CurrentName;
        public GameObject _CameraContainer;


        public GameObject _PreGoodItem;

        /// <summary>
        /// Null until the first category reply; the lookup methods test this to decide whether to
        /// send a request.
        /// </summary>
        ShopOrderEntity[] mShopCategoryEntity = null;
        int mCurrentType = ShopType.BackGround;
        int mCurrentItemType = 1;
        int mCurrentOrder = 1;

        /// <summary>
        /// The last opened category, which Refresh reopens.
        /// </summary>
        ShopOrderEntity mCurrentEntity = new ShopOrderEntity();

        public UILabel _Point;
        #endregion

        #region Unity Function
        void Start()
        {	
			// Restored to 3 in OnDisable.
			Conster.AppSettings.MAXCONNECTION = 8;
            switch (mCurrentType)
            {
                case ShopType.BackGround:
                    SwitchToBackground();
                    break;
                case ShopType.StartMovie:
                    SwitchToMovie();
                    break;
                // Case 3 opens the theme tab, which ActiveTab builds as type 5.
                case 3:
                    SwitchToSuit();
                    break;
            }
            Init();
        }

        void OnDisable()
        {
            Conster.AppSettings.MAXCONNECTION = 3;
            GM.NM.ShopNet.UnReg_GetGoodsCategory();
        }
        #endregion

        /// <summary>
        /// 重置默认背景
        /// </summary>
        public void SetCurrentDefault()
        {
            // Order 0 for a background resets every order from 0 to the category count inclusive.
            // With 2 categories, orders 0, 1 and 2 are reset. Before categories load, the count is
            // 0 and only order 0 is reset.
            if (mCurrentType == ShopType.BackGround && mCurrentOrder == 0)
            {
                mCatogoryType = GetCategoriesCountByType(mCurrentType);
                for (int i = 0; i <= mCatogoryType; i++)
                {
                    GM.DBM.SetNativeGoodId(mCurrentType, i, 0, 0, string.Empty);
                }
            }
            else
            {
                GM.DBM.SetNativeGoodId(mCurrentType, mCurrentOrder, 0, 0, string.Empty);
            }
            GM.PM.Toast("Set Default!");
            RefreshGoodCategoryItem();
            Refresh();
        }

        #region UI Click
        /// <summary>
        /// 切换至集音器皮肤页
        /// </summary>
        public void SwitchToBackground()
        {
            ActiveTab(ShopType.BackGround);
        }

        /// <summary>
        /// 切换至启动影像页
        /// </summary>
        public void SwitchToMovie()
        {
            ActiveTab(ShopType.StartMovie);
        }

        /// <summary>
        /// 切换至主题组页
        /// </summary>
        public void SwitchToSuit()
        {
            ActiveTab(5);
        }
        #endregion

        #region Init Data
        /// <summary>
        /// Until the categories are loaded, each count call sends a category request. The reply fills
        /// mShopCategoryEntity and rebuilds the category buttons.
        /// </summary>
        void Init()
        {
            Conster.AppSettings.MAXCONNECTION = 8;
            mCurrentEntity = new ShopOrderEntity();

            // Each call sends a category request only while the cache is still null; the returned
            // counts are ignored.
            GetCategoriesCountByType(ShopType.BackGround);
            GetCategoriesCountByType(ShopType.StartMovie);
            GetCategoriesCountByType(5);
        }

        void RefreshGoodCategoryItem()
        {
            List<ShopOrderEntity> tempCategories = GetCategoriesByType(ShopType.BackGround);
            // Null means the cache is empty, and GetCategoriesByType has already sent a request
            // whose reply calls back here.
            if (tempCategories == null)
            {
                return;
            }

            int i = 1;

            // The synthetic AllSet entry uses Order 0, the value that makes Set and
            // SetCurrentDefault write to every order.
            ShopOrderEntity defaultEntity = new ShopOrderEntity();
            defaultEntity.Name = "AllSet";
            defaultEntity.type = ShopType.BackGround;
            defaultEntity.Code = 1;
            defaultEntity.Order = 0;
            _BackGroundItem[0].Init(defaultEntity);

            // Categories arrive sorted by Order and fill slots from 1 upward. Two background
            // categories, for example, go to slots 1 and 2.
            foreach (ShopOrderEntity entity in tempCategories)
            {
                GoodCategoryItem item = _BackGroundItem[i];
                item.Init(entity);
                i++;
            }

            tempCategories = GetCategoriesByType(ShopType.StartMovie);
            i = 0;
            foreach (ShopOrderEntity entity in tempCategories)
            {
                GoodCategoryItem item = _AwardItem[i];
                item.Init(entity);
                i++;
            }

            tempCategories = GetCategoriesByType(5);
            i = 0;
            // Only the first theme category gets a button.
            if (tempCategories.Count > 0)
            {
                GoodCategoryItem item2 = _ThemeItem[i];
                item2.Init(tempCategories[0]);
            }
        }

        public void Refresh()
        {
            GetGoodsCategory(ShopType.BackGround);
            GetGoodsCategory(ShopType.StartMovie);
            GetGoodsCategory(5);
            // Reopening reloads the goods list for the current category after the three category
            // requests go out.
            OpenCategory(mCurrentEntity);
        }

        List<ShopOrderEntity> GetCategoriesByType(int type)
        {
            if (mShopCategoryEntity == null)
            {
                GetGoodsCategory(type);
                return null;
            }

            List<ShopOrderEntity> result = new List<ShopOrderEntity>();

            // The type argument only filters the cache; the request sent when it is null fetches
            // all categories.
            foreach (ShopOrderEntity sCategory in mShopCategoryEntity)
            {
                if (sCategory.Type == type)
                {
                    result.Add(sCategory);
                }
            }

            // Sorting uses ShopOrderEntity.CompareTo, giving ascending Order.
            result.Sort();

            return result;
        }
        #endregion

        /// <summary>
        /// 根据页签切换现实内容
        /// </summary>
        /// <param name="type"></param>
        private void ActiveTab(int type)
        {
            // The theme tab opens goods code 29 as THEME SET. The other tabs open code 1 as
            // AllSet. All use Order 0.
            if (type == 5)
            {
                ShopOrderEntity entity = new ShopOrderEntity();
                entity.Name = "THEME SET";
                entity.type = type;
                entity.Code = 29;
                entity.Order = 0;

                OpenCategory(entity);
            }
            else
            {
                ShopOrderEntity entity = new ShopOrderEntity();
                entity.Name = "AllSet";
                entity.type = type;
                entity.Code = 1;
                entity.Order = 0;

                OpenCategory(entity);
            }
        }

        public void OpenCategory(ShopOrderEntity info)
        {
            // Null is ignored and the current entity is kept.
            if (info != null)
            {
                Init(info);
                mCurrentEntity = info;
            }
        }

        public void Init(ShopOrderEntity data)
        {
            // Type and order are stored before RefreshList and GetGoodsList, because both, and
            // LoadGoodList's items, read them.
            NGUITools.DestroyChildren(_Grid.transform);

            mCurrentType = data.Type;
            mCurrentOrder = data.Order;

            RefreshList();

            if (data.Type == 5)
            {
                _CurrentName.text = "THEME";
            }
            else
            {
                // Labels read THEME, BACK GROUND name or AWARD name; the camera container shows
                // only for backgrounds.
                string showName = "AWARD " + data.Name;
                if (data.Type == ShopType.BackGround)
                {
                    showName = "BACK GROUND " + data.Name;
                }
                _CurrentName.text = showName;
            }

            _CameraContainer.SetActive(false);
            if (data.Type == ShopType.BackGround)
            {
                _CameraContainer.SetActive(true);
            }

            GetGoodsList(data.Code);
        }

        public void RefreshList()
        {
            _Point.text = GM.DBM.UserEntity.pointBalance.ToString();

            int id = GM.DBM.GetNativeGoodId(mCurrentType, mCurrentOrder);
            // -100 is the id that the album handlers store for a picked photo, so this branch
            // loads that photo for the current order.
            if (id == -100 && mCurrentType == ShopType.BackGround)
            {
                GM.PM.StartCoroutine(LoadSelfPic());
            }
            else
            {
                string preURL = GM.DBM.GetNativeGoodPreview(id);
            }
        }

        private IEnumerator LoadSelfPic()
        {
            // The saved photo is named -100_ followed by the order, with a .jpg extension, and is
            // read through a file URL.
            if (GM.DBM.CheckFileExist("-100_" + mCurrentOrder.ToString(), ".jpg"))
            {
                WWW tw = new WWW("File:///" + GM.DBM.FormerPath("-100_" + mCurrentOrder.ToString() + ".jpg"));
                yield return tw;
            }
        }

        public void GetGoodsList(int code)
        {
            GM.NM.ShopNet.Reg_GetGoodsList(data =>
            {
                GM.NM.ShopNet.UnReg_GetGoodsList();

                // The goods array comes from the reply's datas field, and the callback unregisters
                // before parsing.
                GoodsEntity[] datas = JsonMapper.ToObject<GoodsEntity[]>(data["datas"].ToJson());

                LoadGoodList(datas);
            });
            GM.NM.ShopNet.GetGoodsList(code);
        }

        public void LoadGoodList(GoodsEntity[] goods)
        {
            int i = 1;
            // Resets the scroll position and clip so a new list starts at the top.
            _Scrollview.gameObject.transform.localPosition = new Vector3(-458, 242);
            _Scrollview.clipOffset = new Vector2(0, 0);
            foreach (GoodsEntity g in goods)
            {
                GoodItem item = NGUITools.AddChild(_Grid.gameObject, _PreGoodItem).GetComponent<GoodItem>();
                // Items are numbered from 1 in server order. repositionNow then lays out the grid.
                item.Init(mCurrentType, mCurrentOrder, g, i++);
            }
            _Grid.repositionNow = true;
        }

        public int GetCategoriesCountByType(int type)
        {
            // Returns 0 while the cache is empty. Callers loop from 0 to this value inclusive, so
            // order 0 is still covered.
            if (mShopCategoryEntity == null)
            {
                GetGoodsCategory(type);
                return 0;
            }
            int i = 0;
            foreach (ShopOrderEntity sCategory in mShopCategoryEntity)
            {
                if (sCategory.Type == type)
                {
                    i++;
                }
            }
            return i;
        }

        /// <summary>
        /// The type parameter is not sent; the reply replaces the whole cache and rebuilds the
        /// buttons.
        /// </summary>
        public void GetGoodsCategory(int type)
        {
            GM.NM.ShopNet.Reg_GetGoodsCategory(data =>
            {
                GM.NM.ShopNet.UnReg_GetGoodsCategory();

                mShopCategoryEntity = JsonMapper.ToObject<ShopOrderEntity[]>(data["categories"].ToJson());

                RefreshGoodCategoryItem();
            });
            GM.NM.ShopNet.GetGoodsCategory();
        }

        public override void GoBack()
        {
            base.GoBack();
            // Clears the current category so the next visit does not reopen it.
            mCurrentEntity = new ShopOrderEntity();
            GM.PM.GetPage<Panel_Mypage_Base>().OnCardTabClick();
        }

        #region Album
        public void GetPic()
        {
            // Subscribes OnImage and opens the platform picker; other platforms do nothing.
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

        void OnImage(IOSImagePickResult result)
        {
            // On success, order 0 saves the JPG and the -100 id for every order from 0 to the
            // category count inclusive; other orders save only the current order. Refresh then
            // redraws.
            if (result.IsSucceeded)
            {
                if (mCurrentOrder == 0)
                {
                    mCatogoryType = GetCategoriesCountByType(mCurrentType);
                    for (int i = 0; i <= mCatogoryType; i++)
                    {
                        GM.DBM.SaveSelfBackground(i, result.Image.EncodeToJPG());
                        GM.DBM.SetNativeBackGroundId(i, -100, 0);
                    }
                }
                else
                {
                    GM.DBM.SaveSelfBackground(mCurrentOrder, result.Image.EncodeToJPG());
                    GM.DBM.SetNativeBackGroundId(mCurrentOrder, -100, 0);
                }
                Refresh();
            }
            else
            {
                GM.PM.Toast("MGetImageFailed");
            }
        }

        void OnImage(AndroidImagePickResult result)
        {
            // Same steps as the iOS overload for the Android picker result.
            if (result.IsSucceeded)
            {
                if (mCurrentOrder == 0)
                {
                    mCatogoryType = GetCategoriesCountByType(mCurrentType);
                    for (int i = 0; i <= mCatogoryType; i++)
                    {
                        GM.DBM.SaveSelfBackground(i, result.Image.EncodeToJPG());
                        GM.DBM.SetNativeBackGroundId(i, -100, 0);
                    }
                }
                else
                {
                    GM.DBM.SaveSelfBackground(mCurrentOrder, result.Image.EncodeToJPG());
                    GM.DBM.SetNativeBackGroundId(mCurrentOrder, -100, 0);
                }
                Refresh();
            }
            else
            {
                GM.PM.Toast("MGetImageFailed");
            }
        }
        #endregion
    }
}
