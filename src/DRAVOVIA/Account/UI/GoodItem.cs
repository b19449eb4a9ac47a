/*
 * Shows one good in the goods list grid and opens Panel_Customize_Preview for it on tap. Init is
 * called by Panel_Customize_GoodList.LoadGoodList. It stamps the category's type and order onto
 * the GoodsEntity it is given, so the preview page can later read them back from the same object.
 * It also loads the preview image with a load priority, shows one of five tag sprites, and shows a
 * coin tag for priced goods that are not yet bought. Panel_Customize_Preview calls
 * SetPurchaseStatus and DisActiveCoin after a successful purchase so the tile reflects it without
 * a reload.
 */
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Account.UI.Shop;
using static Conster;
using TeldaDor.NGUI;

namespace DRAVOVIA.Account.UI
{
    //Decide the item in shopGoodList
    public class GoodItem : MonoBehaviour
    {
        public enum GoodType
        {
            BackGround = 1,
            Movie,
            Effect,
            Sound
        }

        /// <summary>
        /// Numeric category types shared by the customize pages; 1 to 4 match the GoodType values,
        /// and 5 (theme) has no enum member.
        /// </summary>
        public const int GOODTYPE_BG = 1;
        public const int GOODTYPE_MOVIE = 2;
        public const int GOODTYPE_EFFECT = 3;
        public const int GOODTYPE_SOUND = 4;
        public const int GOODTYPE_THEME = 5;

        /// <summary>
        /// Stored as the good id of a slot to mark it as holding the user's own photo instead of a
        /// shop good.
        /// </summary>
        public const int USERPHOTO = -100;

        private GoodsEntity mGoodEntity;
        public GoodsEntity GoodEntity { get { return mGoodEntity; } set { mGoodEntity = value; } }

        [HideInInspector]
        public GoodType _Type;
        public UISprite _Tag;
        public GameObject _Tag_Coin;
        public URLTexture _Preview;
        public UILabel _itemName;

        /// <summary>
        /// Indexed by good.tag minus one: tag 1 uses "Tag_New" and tag 5 uses "Tag_Smart".
        /// </summary>
        private string[] mTagNames = { "Tag_New", "Tag_Cool", "Tag_Cute", "Tag_Nice", "Tag_Smart" };

        public void OnClick()
        {
            GM.PM.GetPage<Panel_Customize_Preview>().OpenWith(this);
        }

        public void SetPurchaseStatus()
        {
            // Any non-zero purchaseId counts as bought, both in Init's coin check and in
            // Panel_Customize_Preview.Show.
            mGoodEntity.purchaseId = 2;
        }

        public virtual void Init(int type, int order, GoodsEntity good, int priority)
        {
            mGoodEntity = good;
            // Type and Order are written onto the passed entity, which is the object the preview
            // page reads mType and mOrder from.
            mGoodEntity.Type = type;
            mGoodEntity.Order = order;
            if (_itemName != null)
            {
                _itemName.text = mGoodEntity.itemName;
            }
            // Type 5 (theme) and any value outside 1 to 4 leave _Type at its previous value.
            switch (type)
            {
                case GOODTYPE_BG:
                    _Type = GoodType.BackGround;
                    break;
                case GOODTYPE_MOVIE:
                    _Type = GoodType.Movie;
                    break;
                case 3:
                    _Type = GoodType.Effect;
                    break;
                case 4:
                    _Type = GoodType.Sound;
                    break;
                default:
                    break;
            }

            // priority is the 1-based position in the list, counted up by LoadGoodList.
            _Preview.LoadPic(good.previewImage, false, priority);

            // Tag 0 and any other value outside 1 to 5 leave the tag object in whatever active
            // state it already had.
            switch (good.tag)
            {
                case 1:
                    _Tag.gameObject.SetActive(true);
                    _Tag.spriteName = mTagNames[0];
                    break;
                case 2:
                    _Tag.gameObject.SetActive(true);
                    _Tag.spriteName = mTagNames[1];
                    break;
                case 3:
                    _Tag.gameObject.SetActive(true);
                    _Tag.spriteName = mTagNames[2];
                    break;
                case 4:
                    _Tag.gameObject.SetActive(true);
                    _Tag.spriteName = mTagNames[3];
                    break;
                case 5:
                    _Tag.gameObject.SetActive(true);
                    _Tag.spriteName = mTagNames[4];
                    break;
                case 0:
                default:
                    break;
            }

            // The coin tag shows only for priced goods that have not been bought; free goods and
            // bought goods hide it.
            if (good.point > 0 && good.purchaseId == 0)
            {
                    _Tag_Coin.gameObject.SetActive(true);
            }
            else
            {
                DisActiveCoin();
            }
        }

        public void DisActiveCoin()
        {
            _Tag_Coin.gameObject.SetActive(false);
        }
    }
}
