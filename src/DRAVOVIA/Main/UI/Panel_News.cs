/*
 * Shows the server's news as a paged carousel with one dot per item and previous/next buttons.
 * OpenWith builds the items and dots, then starts CenterNews, which after a short delay centres on
 * the item whose id matches _OpenPageId and sets the dots and buttons. OnNextClick and OnPreClick
 * then move mCurrentIndex one step and keep the focused dot, the centred item and the date label
 * in step with it.
 */
using DRAVOVIA.Main.UI;
using TeldaDor;
using UnityEngine;
using DRAVOVIA.NET;
using System.Collections.Generic;
using System.Collections;
using LitJson;

namespace DRAVOVIA.Main.UI
{
    public class Panel_News : AirPanel
    {


        public GameObject _Pre_News;

        public GameObject _Pre_Dots;

        public UIGrid _NewsGrid;

        public UIGrid _DotsGrid;

        public GameObject _Btn_Next;

        public GameObject _Btn_Pre;

        /// <summary>
        /// Position of the centred item among the grid's children, and also the index of the
        /// focused dot.
        /// </summary>
        int mCurrentIndex = 0;

        int mNewsCount = 0;

        public UILabel _Lab_Date;

        /// <summary>
        /// Id of the news item to centre on when the panel opens; -1 centres on the first item.
        /// </summary>
        public int _OpenPageId {
            get;
            set;
        }

        /// <summary>
        /// When info is false, only push == 1 items are shown. Paging reads the date label from
        /// the shown item at the current position.
        /// </summary>
        public override void OpenWith(object info) {
            base.OpenWith(info);

            bool isOpen = (bool)info;

            _Btn_Pre.SetActive(false);
            _Btn_Next.SetActive(false);

            // Missing or empty news shows a toast and leaves the panel open with no items.
            if (GM.NM.NewsNet.News == null || GM.NM.NewsNet.News.Length==0) {
                GM.PM.Toast("No_News_Server");
                return;
            }

            mCurrentIndex = 0;
            mNewsCount = 0;

            foreach (GBEntities.NewsEntity news in GM.NM.NewsNet.News) {
                if(!isOpen && news.push != 1) { continue  ; }
                NewsItem ni = NGUITools.AddChild(_NewsGrid.gameObject, _Pre_News).GetComponent<NewsItem>();
                ni.Init(news);
                // Dots are added in the same order as items, so a dot and its item share an index.
                NGUITools.AddChild(_DotsGrid.gameObject, _Pre_Dots);
                mNewsCount++;
            }

            // If the filter drops every item, the panel closes itself.
            if (mNewsCount == 0) {
                Close();
                return;
            }

            if (mNewsCount > 1) {
                _Btn_Next.SetActive(true);
                _NewsGrid.repositionNow = true;
                _DotsGrid.repositionNow = true;

                _NewsGrid.GetComponent<UICenterOnChild>().CenterOn(_NewsGrid.GetChild(mCurrentIndex));
                _Lab_Date.text = _NewsGrid.GetChild(0).GetComponent<NewsItem>().NewsEntity.date.ToString();
            } else if (mNewsCount == 1) {
                _Lab_Date.text = _NewsGrid.GetChild(0).GetComponent<NewsItem>().NewsEntity.date.ToString();
            }

            // Runs 0.1 s later and overrides the button states and focus set above.
            StartCoroutine(CenterNews(_OpenPageId));
        }

        public void OnNextClick() {
           
            _DotsGrid.GetChild(mCurrentIndex).GetComponent<NewsDotItem>().Focus(false);
            mCurrentIndex++;
            // Next hides on reaching the last item: with 3 items, moving from 1 to 2 gives 2 >= 2.
            // The handler is only reachable while Next is visible, which keeps the index in range.
            if (mCurrentIndex >= mNewsCount - 1) {
                _Btn_Next.SetActive(false);
            }
            _Lab_Date.text = _NewsGrid.GetChild(mCurrentIndex).GetComponent<NewsItem>().NewsEntity.date.ToString();
            _Btn_Pre.SetActive(true);

            _DotsGrid.GetChild(mCurrentIndex).GetComponent<NewsDotItem>().Focus(true);
            _NewsGrid.GetComponent<UICenterOnChild>().CenterOn(_NewsGrid.GetChild(mCurrentIndex));
        }

        public void OnPreClick(){
           
            _DotsGrid.GetChild(mCurrentIndex).GetComponent<NewsDotItem>().Focus(false);
            
            mCurrentIndex--;

            // Pre hides on returning to the first item, mirroring OnNextClick.
            if (mCurrentIndex <= 0) {
                _Btn_Pre.SetActive(false);
            }

            _Lab_Date.text = _NewsGrid.GetChild(mCurrentIndex).GetComponent<NewsItem>().NewsEntity.date.ToString();
            _Btn_Next.SetActive(true);

            _DotsGrid.GetChild(mCurrentIndex).GetComponent<NewsDotItem>().Focus(true);
            _NewsGrid.GetComponent<UICenterOnChild>().CenterOn(_NewsGrid.GetChild(mCurrentIndex));
        }

        public IEnumerator CenterNews(int id){
            yield return new WaitForSeconds(0.1f);
            _Btn_Pre.SetActive(true);
            _Btn_Next.SetActive(true);

            mCurrentIndex = 0;
            // When no item matches the id, mCurrentIndex falls back to the first item and no
            // dot is focused.
            if (id != -1) {
                // mCurrentIndex counts the children passed before the match, so it ends as the
                // matching item's position.
                foreach(Transform t in _NewsGrid.GetChildList()) {
                    if (t.GetComponent<NewsItem>().NewsEntity.id == id) {
                        _DotsGrid.GetChild(mCurrentIndex).GetComponent<NewsDotItem>().Focus(true);
                        _NewsGrid.GetComponent<UICenterOnChild>().CenterOn(t);
                        _Lab_Date.text = t.GetComponent<NewsItem>().NewsEntity.date.ToString();
                        break;
                    } else {
                        mCurrentIndex++;
                    }
                }
                if (mCurrentIndex >= mNewsCount) {
                    mCurrentIndex = 0;
                }
            } else {
                _DotsGrid.GetChild(0).GetComponent<NewsDotItem>().Focus(true);
                _NewsGrid.GetComponent<UICenterOnChild>().CenterOn(_NewsGrid.GetChildList()[0]);
            }

            // Button states for a 3-item list: index 0 shows only Next, index 2 shows only Pre,
            // and index 1 keeps both shown from above. A single item hides both.
            if (mCurrentIndex <= 0) {
                _Btn_Pre.SetActive(false);
                _Btn_Next.SetActive(true);
            }

            if (mNewsCount - 1 == 0) {
                _Btn_Pre.SetActive(false);
                _Btn_Next.SetActive(false);
            } else if (mCurrentIndex >= mNewsCount - 1) {
                _Btn_Next.SetActive(false);
                _Btn_Pre.SetActive(true);
            }
        }

       
    }
}
