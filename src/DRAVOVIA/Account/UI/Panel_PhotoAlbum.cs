/*
 * Shows a set of photos in a grid with next and previous buttons. The caller fills _PhotoList and
 * _OpenPageId before OpenWith, which creates one PhotoItem per photo and then starts CenterPhoto
 * to center the requested photo and set the buttons. mCurrentIndex tracks the centered child and
 * mPhotoCount the number of items created. The click handlers move the index by one and center the
 * grid on that child.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using TeldaDor;

namespace DRAVOVIA.Account.UI
{
    public class Panel_PhotoAlbum : AirPanel
    {

        public GameObject _Pre_Photo;
        public GameObject _Pre_Dots;

        public UIGrid _PhotoGrid;

        public GameObject _Btn_Next;
        public GameObject _Btn_Pre;

        private int mCurrentIndex = 0;
        private int mPhotoCount = 0;

        /// <summary>
        /// Id of the photo to center on when opening. -1 centers the first photo.
        /// </summary>
        public int _OpenPageId { get; set; }

        public List<GBEntities.PhotoEntitiy> _PhotoList = new List<GBEntities.PhotoEntitiy>();

        public override void OpenWith(object info)
        {
            base.OpenWith(info);

            _Btn_Pre.SetActive(false);
            _Btn_Next.SetActive(false);

            // A null list closes the panel at once. An empty list is closed after the loop.
            if (_PhotoList == null)
            {
                Close();
                return;
            }

            mCurrentIndex = 0;
            mPhotoCount = 0;
            foreach (GBEntities.PhotoEntitiy photo in _PhotoList)
            {
                PhotoItem item = NGUITools.AddChild(_PhotoGrid.gameObject, _Pre_Photo).GetComponent<PhotoItem>();
                item.Init(photo);
                mPhotoCount++;
            }

            // More than one photo shows Next and centers on the first child. Exactly one photo
            // leaves both buttons hidden.
            if (mPhotoCount > 1)
            {
                _Btn_Next.SetActive(true);

                _PhotoGrid.repositionNow = true;
                _PhotoGrid.GetComponent<UICenterOnChild>().CenterOn(_PhotoGrid.GetChild(mCurrentIndex));
            }
            else if (mPhotoCount == 1)
            {
            }
            else
            {
                Close();
            }

            // CenterPhoto later recomputes mCurrentIndex and the button states set above.
            StartCoroutine(CenterPhoto(_OpenPageId));
        }

        public void OnNextClick()
        {
            mCurrentIndex++;

            // For example, with 3 photos, moving to index 2 hides Next.
            if (mCurrentIndex >= mPhotoCount - 1)
            {
                _Btn_Next.SetActive(false);
            }
            _Btn_Pre.SetActive(true);
            _PhotoGrid.GetComponent<UICenterOnChild>().CenterOn(_PhotoGrid.GetChild(mCurrentIndex));
        }

        public void OnPreClick()
        {
            mCurrentIndex--;

            if (mCurrentIndex <= 0)
            {
                _Btn_Pre.SetActive(false);
            }
            _Btn_Next.SetActive(true);
            _PhotoGrid.GetComponent<UICenterOnChild>().CenterOn(_PhotoGrid.GetChild(mCurrentIndex));
        }

        /// <summary>
        /// After a 0.1 second delay, centers on the photo whose id matches, counting its position
        /// into mCurrentIndex, then sets the buttons from that index. If no child matches, the
        /// index ends at the child count. For example, an id matching the third of four photos
        /// gives index 2, and both buttons stay shown.
        /// </summary>
        public IEnumerator CenterPhoto(int id)
        {
            yield return new WaitForSeconds(0.1f);
            _Btn_Pre.SetActive(true);
            _Btn_Next.SetActive(true);

            mCurrentIndex = 0;
            if (id != -1)
            {
                foreach (Transform tff in _PhotoGrid.GetChildList())
                {
                    if (tff.GetComponent<PhotoItem>().PhotoEntity.id == id)
                    {
                        _PhotoGrid.GetComponent<UICenterOnChild>().CenterOn(tff);
                        break;
                    }
                    ++mCurrentIndex;
                }
            }
            else
            {
                _PhotoGrid.GetComponent<UICenterOnChild>().CenterOn(_PhotoGrid.GetChildList()[0]);
            }

            if (mCurrentIndex <= 0)
            {
                _Btn_Pre.SetActive(false);
                _Btn_Next.SetActive(true);
            }

            // A single photo hides both buttons whatever the index.
            if (mPhotoCount - 1 == 0)
            {
                _Btn_Pre.SetActive(false);
                _Btn_Next.SetActive(false);
            }
            else if (mCurrentIndex >= mPhotoCount - 1)
            {
                _Btn_Next.SetActive(false);
                _Btn_Pre.SetActive(true);
            }
        }
    }
}
