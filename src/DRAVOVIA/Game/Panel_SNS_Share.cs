/*
 * Captures the current screen into two textures when the panel opens and passes them, with a
 * localized message, to the share calls behind three buttons. Open unlocks orientation and starts
 * a coroutine on GM.Me, which later reads the frame into a square texture and a screen-sized one,
 * shows the screen-sized one in _Tex_Share and only then calls base.Open. Close locks landscape
 * orientation again and destroys both textures. Each share click shows a loading overlay that a
 * timer hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Game {
    /** GAME中的分享面板 */
    public class Panel_SNS_Share : AirPanel {
        public UITexture _Tex_Share;
        public string _ShareMessageKey;
        Texture2D mMainTexture;

        //要分享到instagram的texture的寬、高要相同，否則分享區顯示不出來，為了避免與其他平台衝突，另外使用一份分享texture給instagram
        Texture2D mMainTextureForInstagram;
        public UIPanel _Loading;
        /// <summary>
        /// WaitForEndOfFrame matters because ReadPixels copies from the active render target, which
        /// holds the finished frame only after rendering completes.
        /// </summary>
        IEnumerator CutScreenshot() {
            yield return new WaitForSeconds(0.4f);
            yield return new WaitForEndOfFrame();//等畫面畫完
            int width = Screen.width; //螢幕截取之成品圖片寬度
            // height takes Screen.width, so the first texture is a width-by-width square while
            // orHeight keeps the real height: a 1920x1080 screen gives a 1920x1920 square and a
            // 1920x1080 copy.
            int height = Screen.width;  //螢幕截取之成品圖片高度
            int orHeight = Screen.height; //螢幕截取之成品圖片高度

            mMainTextureForInstagram = new Texture2D(width, height, TextureFormat.ARGB32, false);
            // Reads the whole screen area and places it vertically at (width-height)/2. With
            // 1920x1080 this is an offset of 420, which centres the screen area within the square.
            mMainTextureForInstagram.ReadPixels(new Rect(0,0, width, orHeight), 0, (height-orHeight)/2);
            mMainTextureForInstagram.Apply();

            // The screen-sized texture is the one previewed in _Tex_Share and passed to all three
            // share calls.
            mMainTexture = new Texture2D(width, orHeight, TextureFormat.ARGB32, false);
            mMainTexture.ReadPixels(new Rect(0,0, width, orHeight), 0,0);
            mMainTexture.Apply();
            _Tex_Share.mainTexture = mMainTexture;
            // base.Open is called here rather than in Open, so the panel appears only after both
            // textures have been filled.
            base.Open();
        }

        public override void Open() {
            GM.Me.StartCoroutine(CutScreenshot());
            // Orientation changes as soon as the coroutine starts; the capture itself follows the
            // 0.4 s wait.
            Screen.orientation = ScreenOrientation.AutoRotation;
        }
        
        public override void Close() {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            base.Close();
            // Destroy frees each texture's native memory, and nulling the fields makes a second
            // Close skip the Destroy calls.
            if (mMainTexture != null) Destroy(mMainTexture);
            if (mMainTextureForInstagram != null) Destroy(mMainTextureForInstagram);
            mMainTexture = null;
            mMainTextureForInstagram = null;
        }

        /// <summary>
        /// The overlay hides itself after 3 s on Android and 2 s on iOS; on any other platform
        /// nothing here schedules DismissLoading.
        /// </summary>
        void ShowLoading() {
            NGUITools.SetActive(_Loading.gameObject,true);
            if(MoMoUtils.AndroidPlatform){
                Invoke("DismissLoading",3);
            }else if(MoMoUtils.iOSPlatform){
                Invoke("DismissLoading",2);
            }
        }
        void DismissLoading() {
            NGUITools.SetActive(_Loading.gameObject,false);
        }
        public void OnFacebookClick() {
            ShowLoading();
            GM.DBM.FacebookShare(GM.DBM.CheckLanguageData(_ShareMessageKey), mMainTexture);
        }
        public void OnTwitterClick() {
            ShowLoading();
            GM.DBM.TwitterShare(GM.DBM.CheckLanguageData(_ShareMessageKey), mMainTexture);
        }
        public void OnInstagramClick() {
            ShowLoading();
            // Instagram is the only target that receives the square texture as well as the
            // screen-sized one.
            GM.DBM.InstagramShare(GM.DBM.CheckLanguageData(_ShareMessageKey), mMainTexture, mMainTextureForInstagram);
        }
    }
}
