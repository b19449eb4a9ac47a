/*
 * Shows one photo and sizes it by where the image came from. An in-memory texture is sized by its
 * vertical flag, and an image loaded from a path is sized by whether it is square after
 * MakePixelPerfect.
 */
using UnityEngine;
using TeldaDor.NGUI;

namespace DRAVOVIA.Account.UI
{
    public class PhotoItem : MonoBehaviour
    {
        public URLTexture _Tex_Img;

        public GBEntities.PhotoEntitiy PhotoEntity
        {
            get; set;
        }



        public void Init(GBEntities.PhotoEntitiy photo)
        {
            PhotoEntity = photo;
       
            if(PhotoEntity.nonEncodeImg != null)
            {
                _Tex_Img.GetComponent<UITexture>().mainTexture = PhotoEntity.nonEncodeImg;
                _Tex_Img.Photo.MakePixelPerfect();

                // A vertical image is shown at 419 by 744, and any other at 796 by 448.
                if (PhotoEntity.vertical)
                {
                    _Tex_Img.Photo.height = 744;
                    _Tex_Img.Photo.width = 419;
                }
                else
                {
                    _Tex_Img.Photo.width = 796;
                    _Tex_Img.Photo.height = 448;
                }
            }
            else
            {
                _Tex_Img.LoadPic(PhotoEntity.img, false);
                _Tex_Img.Photo.MakePixelPerfect();

                // A square result becomes 700 by 700, and any other shape 874 by 656.
                if (_Tex_Img.Photo.width == _Tex_Img.Photo.height)
                {
                    _Tex_Img.Photo.width = 700;
                    _Tex_Img.Photo.height = 700;
                }
                else
                {
                    _Tex_Img.Photo.width = 874;
                    _Tex_Img.Photo.height = 656;
                }
            }
            
        }


    }
}
