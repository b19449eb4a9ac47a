/*
 * Shop customize page that lists category tiles for the background, movie and theme tabs. Category
 * data comes from one network fetch held in mShopCategoryEntity. Until that fetch returns, every
 * tab switch, refresh or count query starts the fetch and draws nothing, and the fetch callback
 * redraws the current tab. Each SwitchTo method colours the background and tab buttons, then calls
 * ActiveTab, which rebuilds the grid from the cached categories of that type. Child pages call
 * Refresh and GetCategoriesCountByType to redraw tiles and to size their order-0 loops.
 */
using UnityEngine;
using System.Collections.Generic;
using static Conster;
using LitJson;
using TeldaDor;
using DRAVOVIA.Account.UI;
using DRAVOVIA.Account.UI.Shop;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Customize : AirPanel
    {
        public UITexture _Bg;
        public UIGrid _Grid;
        public GameObject _Pre_GoodCategoryItem;
        public GameObject _Pre_ThemeGoodCategoryItem;

        /// <summary>
        /// Must hold at least three sprites: index 0 is background, 1 is movie and 2 is theme.
        /// </summary>
        public UISprite[] _BtnCategorys;

        /// <summary>
        /// Null until the first category response arrives; null is the signal to fetch.
        /// </summary>
        private ShopOrderEntity[] mShopCategoryEntity = null;

        private int mCurrentType = GoodItem.GOODTYPE_BG;

        /// <summary>
        /// On first open the category array is not loaded yet, so the switch below triggers the network
        /// fetch and nothing is drawn until it returns.
        /// </summary>
        void Start()
        {
            Umeng.Analytics.PageBegin("Shop");
            // Raised while this page is open and set back to 3 in OnDisable.
            AppSettings.MAXCONNECTION = 8;
            
			switch (mCurrentType)
			{
                case GoodItem.GOODTYPE_BG:
					SwitchToBackground();
					break;
                case GoodItem.GOODTYPE_MOVIE:
					SwitchToMovie();
					break;
                case GoodItem.GOODTYPE_THEME:
					SwitchToSuit();
					break;
			}

        }

        void OnDisable()
        {
            Umeng.Analytics.PageEnd("Shop");
            AppSettings.MAXCONNECTION = 3;
            // Drops the category callback so a late response does not redraw this page after it is
            // hidden.
            GM.NM.ShopNet.UnReg_GetGoodsCategory();
        }

        public void SwitchToBackground()
        {
            _Bg.color = Color.blue;
            _BtnCategorys[0].color = Color.blue;
            _BtnCategorys[1].color = Color.white;
            _BtnCategorys[2].color = Color.white;

            ActiveTab(GoodItem.GOODTYPE_BG);
        }

        public void SwitchToMovie()
        {
            _Bg.color = Color.magenta;
            _BtnCategorys[0].color = Color.white;
            _BtnCategorys[1].color = Color.magenta;
            _BtnCategorys[2].color = Color.white;
            ActiveTab(GoodItem.GOODTYPE_MOVIE);
        }
        public void SwitchToSuit()
        {
            _Bg.color = Color.yellow;
            _BtnCategorys[0].color = Color.white;
            _BtnCategorys[1].color = Color.white;
            _BtnCategorys[2].color = Color.yellow;
            ActiveTab(GoodItem.GOODTYPE_THEME);
        }

        public void Refresh()
        {
            ActiveTab(mCurrentType);
        }

        private void ActiveTab(int type)
        {
            mCurrentType = type;
            //设置item，从本地获取缓存信息
            List<ShopOrderEntity> category = GetCategoriesByType(mCurrentType);
            if (category == null)
                return;

            // Tiles are destroyed only once data is available, so a pending fetch leaves the old
            // tiles on screen.
            NGUITools.DestroyChildren(_Grid.transform);
            int count = category.Count;
            int boundary = 5;
            // Up to 10 categories use 5 per line. Above that the rule is five per full ten plus
            // the remainder: 23 gives 2 * 5 + 3 = 13, and 11 gives 5 + 1 = 6.
            if (count <= 10)
            {
                boundary = 5;
            }
            else
            {
                boundary = count / 10 * 5;
                boundary += (count - count / 10 * 10);
            }

            _Grid.maxPerLine = boundary;
            //For Background
            if (mCurrentType == GoodItem.GOODTYPE_BG)
            {
                // Synthetic order-0 tile placed first. The goods list and preview pages treat
                // order 0 of the background type as applying to every slot from 0 to the category
                // count.
                ShopOrderEntity allSetCate = new ShopOrderEntity();
                allSetCate.Name = "AllSet";
                allSetCate.type = mCurrentType;
                allSetCate.Code = 1;
                allSetCate.Order = 0;
                GoodCategoryItem go = NGUITools.AddChild(_Grid.gameObject, _Pre_GoodCategoryItem).GetComponent<GoodCategoryItem>();
                go.Init(allSetCate);
            }
            else if (mCurrentType == GoodItem.GOODTYPE_THEME)
            {
						// The theme tab shows only this single synthetic entry and returns, so
						// fetched theme categories are not turned into tiles.
						ShopOrderEntity allSetCate = new ShopOrderEntity ();
						allSetCate.Name = "THEME SET";  
						allSetCate.type = mCurrentType;
						allSetCate.Code = 29;
						allSetCate.Order = 0;

						GoodCategoryItem go = NGUITools.AddChild (_Grid.gameObject, _Pre_ThemeGoodCategoryItem).GetComponent<GoodCategoryItem> ();
						go.Init (allSetCate);
						return;
            }

            foreach (ShopOrderEntity cate in category)
            {
                GoodCategoryItem go = NGUITools.AddChild(_Grid.gameObject, _Pre_GoodCategoryItem).GetComponent<GoodCategoryItem>();
                go.Init(cate);
            }
            _Grid.repositionNow = true;
        }

        /// <summary>
        /// Returns the cached categories of one type, sorted, or null after starting a fetch when
        /// nothing has been fetched yet.
        /// </summary>
        private List<ShopOrderEntity> GetCategoriesByType(int type)
        {
            if (mShopCategoryEntity == null)
            {
                GetGoodsCategory();
                return null;
            }
            List<ShopOrderEntity> sameTypeGoods = new List<ShopOrderEntity>();
            foreach (ShopOrderEntity category in mShopCategoryEntity)
            {
                if (category.Type == type)
                {
                    sameTypeGoods.Add(category);
                }
            }

            // Sorting uses the default comparer of ShopOrderEntity.
            sameTypeGoods.Sort();
            return sameTypeGoods;
        }

        /// <summary>
        /// Returns 0 and starts a fetch when categories are not loaded yet, so callers looping up
        /// to this count touch only slot 0 in that case.
        /// </summary>
        public int GetCategoriesCountByType(int type)
        {
            if (mShopCategoryEntity == null)
            {
                GetGoodsCategory();
                return 0;
            }
            int count = 0;
            foreach (ShopOrderEntity category in mShopCategoryEntity)
            {
                if (category.Type == type)
                {
                    count++;
                }
            }
            return count;

        }
        public void GetGoodsCategory()
        {
            GM.NM.ShopNet.Reg_GetGoodsCategory((data) =>
            {
                // Unregisters on the first response, so each GetGoodsCategory call handles exactly
                // one reply.
                GM.NM.ShopNet.UnReg_GetGoodsCategory();
                mShopCategoryEntity = JsonMapper.ToObject<ShopOrderEntity[]>(data["categories"].ToJson());

                // Redraws whichever tab was last requested, completing the tab switch that found
                // no data.
                switch (mCurrentType)
                {
                    case GoodItem.GOODTYPE_BG:
                        SwitchToBackground();
                        break;
                    case GoodItem.GOODTYPE_MOVIE:
                        SwitchToMovie();
                        break;
                    case GoodItem.GOODTYPE_THEME:
                        SwitchToSuit();
                        break;
                }

            }, true);
            GM.NM.ShopNet.GetGoodsCategory();
        }

        public override void GoBack()
        {
            base.GoBack();
            GM.PM.GetPage<Panel_Mypage_Base>().OnCardTabClick();
        }
    }
}
