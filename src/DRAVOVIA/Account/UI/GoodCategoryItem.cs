/*
 * Renders one category tile in the customize grid and opens the goods list for that category when
 * tapped. Init stores the ShopOrderEntity and shows its name. It then picks a preview from the
 * good currently applied to that type and order: a locally saved user photo, a preview URL, or no
 * texture. OnClick hands the stored entity to Panel_Customize_GoodList.OpenWith, so Init must run
 * before any tap.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using TeldaDor;
using DRAVOVIA.Account.UI.Shop;
using static Conster;
using TeldaDor.NGUI;
using LitJson;

namespace DRAVOVIA.Account.UI
{
    public class GoodCategoryItem : MonoBehaviour
    {
        public UILabel _Name;
        public URLTexture _Preview;
        private ShopOrderEntity mShopOrderEntity;

        private UISprite _Button;
        public void OnClick()
        {
            // Tiles with these three names take no action on tap.
            if (_Name.text.Equals("SINGLE BULL") || _Name.text.Equals("DOUBLE BULL") || _Name.text.Equals("TRIPLE20"))
            {
                return;
            }
            GM.PM.GetPage<Panel_Customize_GoodList>().OpenWith(mShopOrderEntity);
        }

        public void Init(ShopOrderEntity data)
        {
            if (data == null)
                return;

            _Button = gameObject.GetComponent<UISprite>();
            mShopOrderEntity = data;
            _Name.text = data.Name;
            int goodId = GM.DBM.GetNativeGoodId(data.Type, data.Order);

            // A locally picked photo is used only when the stored id is the USERPHOTO marker and
            // the category type is 1 (background).
            if (goodId == GoodItem.USERPHOTO && data.Type == 1)
            {
                GM.PM.StartCoroutine(LoadSelfPic(data.Order));
            }
            else if (data.Name == "AllSet")
            {
                _Preview.Photo.mainTexture = null;
                string findURL = GM.DBM.GetNativeGoodPreview(goodId);
                _Preview.LoadPic(findURL);
                // The order-0 "AllSet" tile built by Panel_Customize gets its own button sprite;
                // every other tile gets the common base sprite.
                _Button.spriteName = "AllSetBtn";
            }
            else
            {
                string findURL = GM.DBM.GetNativeGoodPreview(goodId);
                // An empty preview URL means nothing is applied to this slot, so the old texture
                // is cleared rather than left showing.
                if (findURL.Equals(string.Empty))
                {
                    _Preview.Photo.mainTexture = null;
                }
                else
                {
                    _Preview.LoadPic(findURL);
                }
                
                _Button.spriteName = "CategoryPhotoBase";
            }
        }

        // Load self photo image
        IEnumerator LoadSelfPic(int order)
        {
            // The photo is read from a local file named after the USERPHOTO marker and the order,
            // e.g. order 3 reads "-100_3.jpg"; if it is absent the current texture is left as it
            // is.
            if (!GM.DBM.CheckFileExist("-100_" + order.ToString(), ".jpg"))
            {
                yield break;
            }

            WWW tw = new WWW("File:///" + GM.DBM.FormerPath("-100_" + order.ToString() + ".jpg"));
            yield return tw;

            if (tw != null)
            {
                _Preview.Photo.mainTexture = tw.texture;
            }
        }
    }
}
