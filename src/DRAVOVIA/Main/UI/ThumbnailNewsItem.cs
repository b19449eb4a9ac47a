/*
 * Thumbnail slide for one news entry: it shows the entry's date and thumbnail image and, when
 * clicked, passes the entry's id to the home page's announce handler.
 */
using UnityEngine;
using static GBEntities;
using TeldaDor;

namespace DRAVOVIA.Main.UI {
    public class ThumbnailNewsItem : MonoBehaviour {
        public UILabel _Lab_Date;

        public TeldaDor.NGUI.URLTexture _Tex_Img;

        public GBEntities.NewsEntity NewsEntity { get; set; }
        
        int mNewsId;

        public void Init(GBEntities.NewsEntity data, int id) {
            NewsEntity = data;

            _Lab_Date.text = data.date;
            _Tex_Img.LoadPic(data.tmbimg);
            mNewsId = data.id;
        }

        public void OnItemClick() {
            GM.PM.GetPage<Panel_Home>().OnAnnounceClick(mNewsId);
        }
    }
}
