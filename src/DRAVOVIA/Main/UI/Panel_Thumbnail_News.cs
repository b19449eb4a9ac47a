/*
 * Shows news thumbnails as a carousel that advances by itself every few seconds. OpenWith builds
 * one thumbnail and one dot per shown news entry, records them in three parallel lists, optionally
 * shuffles the grid and starts PageChangeAnimation; Change2Next then steps through those lists in
 * a loop. OpenWith only adds children, so CleanNewsItem is what stops the loop and destroys the
 * previous set.
 */
using DRAVOVIA.Main.UI;
using TeldaDor;
using UnityEngine;
using DRAVOVIA.NET;
using System.Collections.Generic;
using System.Collections;
using LitJson;
using static GBEntities;

namespace DRAVOVIA.Main.UI {
    public class Panel_Thumbnail_News : AirPanel {
        public GameObject _Pre_News;

        public GameObject _Pre_Dots;

        public UIGrid _NewsGrid;
        UICenterOnChild mUICenterOnChild;

        public UIGrid _DotsGrid;

        int mCurrentIndex = 0;

        int mNewsCount = 0;

        public UILabel _Lab_Date;

        /// <summary>
        /// The running paging coroutine; while it is non-null, StartAnimation will not start
        /// another.
        /// </summary>
        IEnumerator mChangeAnimation;

        private GBEntities.NewsEntity[] mLocalNews = null;

        /// <summary>
        /// These three lists share one index: the item's transform, its entity and its dot.
        /// </summary>
        List<Transform> mNewsItems = new List<Transform>();
        List<NewsDotItem> mDotItems = new List<NewsDotItem>();
        List<GBEntities.NewsEntity> mShownNews = new List<GBEntities.NewsEntity>();

        void Awake() {
            mUICenterOnChild = _NewsGrid.GetComponent<UICenterOnChild>();
        }

        public void CleanNewsItem() {
            StopAnimation();
            foreach (Transform t in _NewsGrid.GetChildList()) {
                Destroy(t.gameObject);
            }

            foreach (Transform t in _DotsGrid.GetChildList()) {
                Destroy(t.gameObject);
            }
        }

        public override void OpenWith(object info) {
            base.OpenWith(info);

            // When info is false, only entries with push == 1 are shown.
            bool isOpen = (bool)info;

            if (GM.NM.NewsNet.News == null) {
                GM.PM.Toast("No_News_Server");
                return;
            }

            mLocalNews = GM.NM.NewsNet.News;

            mCurrentIndex = 0;
            mNewsCount = 0;

            mDotItems.Clear();
            mNewsItems.Clear();
            mShownNews.Clear();
            foreach (GBEntities.NewsEntity news in mLocalNews) {
                if (!isOpen && news.push != 1) { continue; }
                ThumbnailNewsItem ni = NGUITools.AddChild(_NewsGrid.gameObject, _Pre_News).GetComponent<ThumbnailNewsItem>();
                ni.Init(news, mNewsCount);
                mNewsItems.Add(ni.transform);
                mShownNews.Add(news);
                mDotItems.Add(NGUITools.AddChild(_DotsGrid.gameObject, _Pre_Dots).GetComponent<NewsDotItem>());
                mNewsCount++;
            }

            if (!isOpen) {
                // Moves a random item to the end of the grid count-1 times. Only the grid's
                // children move; the three lists keep their order, and paging walks the lists.
                for (int i = 0; i < mNewsCount - 1; i++) {
                    int rand = UnityEngine.Random.Range(0, mNewsCount);
                    Transform t = mNewsItems[rand].transform;
                    t.parent = _NewsGrid.transform.parent;
                    _NewsGrid.RemoveChild(t);
                    _NewsGrid.AddChild(t);
                }
            }

            // A single item gets its date but no focused dot.
            if (mNewsCount > 1) {
                _NewsGrid.repositionNow = true;
                _DotsGrid.repositionNow = true;

                mUICenterOnChild.CenterOn(mNewsItems[mCurrentIndex]);
                mDotItems[mCurrentIndex].Focus(true);
                // The date comes from the shown item at the current position.
                _Lab_Date.text = mShownNews[mCurrentIndex].date.ToString();
            }else if (mNewsCount == 1) {
                _Lab_Date.text = mShownNews[0].date.ToString();
            }

            StartAnimation();
        }       

        /// <summary>
        /// Wraps to the first item after the last: with 3 items, index 2 becomes 3, which is reset
        /// to 0.
        /// </summary>
        void Change2Next() {
            mDotItems[mCurrentIndex].Focus(false);
            mCurrentIndex++;
            if (mCurrentIndex >= mNewsCount) {
                mCurrentIndex = 0;
                _Lab_Date.text = mShownNews[mCurrentIndex].date.ToString();
                mDotItems[mCurrentIndex].Focus(true);
                mUICenterOnChild.CenterOn(mNewsItems[mCurrentIndex]);
            } else {
                _Lab_Date.text = mShownNews[mCurrentIndex].date.ToString();
                mDotItems[mCurrentIndex].Focus(true);
                mUICenterOnChild.CenterOn(mNewsItems[mCurrentIndex]);
            }
        }

        /// <summary>
        /// The first change comes 4 s after start, then one every 3 s while this component stays
        /// enabled.
        /// </summary>
        IEnumerator PageChangeAnimation() {
            yield return new WaitForSeconds(1f);
            while (enabled) {
                yield return new WaitForSeconds(3f);
                Change2Next();
            }
        }

        public void StartAnimation() {
            if (mChangeAnimation != null) {
                return;
            }
            mChangeAnimation = PageChangeAnimation();
            // Runs on GM.PM rather than on this panel, so StopAnimation must stop it through this
            // same enumerator.
            GM.PM.StartCoroutine(mChangeAnimation);
        }

        public void StopAnimation() {
            if (mChangeAnimation != null) {
                GM.PM.StopCoroutine(mChangeAnimation);
                mChangeAnimation = null;
            }
        }
    }
}
