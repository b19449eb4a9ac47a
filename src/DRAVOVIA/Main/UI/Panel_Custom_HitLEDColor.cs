/*
 * Editor panel for six custom hit LED colors, each stored in PlayerPrefs under CustomHitLEDColor
 * plus its slot index as a six-digit hex RGB string without '#'. Open loads saved or default
 * colors into the six swatches and selects slot 0. ClickSelectColor moves the selection, and
 * ClickColorTable or ClickColorPicker write a new color into the selected swatch and its
 * PlayerPrefs key. TripleHit previews a pair of saved slots on the LED controller.
 */
namespace DRAVOVIA.Main.UI
{
    using TeldaDor;
    using System.Collections;
    using UnityEngine;
    public class Panel_Custom_HitLEDColor : AirPanel
    {
        public UITexture[] _CurrentImage;
        public UITexture _Selecter;
        private Camera _camera;
        /// <summary>
        /// Slot that color changes apply to; set by Open and ClickSelectColor, read by LEDCodeSet
        /// and the swatch updates.
        /// </summary>
        private int mCurrentIndex;
        public UIInput _Inputcode;

        /// <summary>
        /// Fallback hex codes, one per slot index, used whenever PlayerPrefs holds no value for
        /// that slot; the loops and the swatch array assume six entries.
        /// </summary>
        private string[] customColors = new string[]
        {
           "7D0000","7D3200","02E702","75FE1A", "00007D", "00CC7D"
        };

        public override void Open()
        {
            base.Open();
            //先讀取LED顏色數值
            _camera = Camera.main;
            for (int i = 0; i < customColors.Length; i++)
            {
                Color nowcolor;
                // Saved values carry no leading '#', so one is added before parsing; a string that
                // fails to parse leaves that swatch's color as it was.
                string code = PlayerPrefs.GetString("CustomHitLEDColor" + i.ToString(), customColors[i]);

                if (ColorUtility.TryParseHtmlString("#" + code, out nowcolor))
                {
                    _CurrentImage[i].color = nowcolor;
                }
            }

            //顯示畫面上的顏色選取
            //一開始把0開啟其他關閉

            mCurrentIndex = 0;
            // Only the selected swatch shows its highlight sprite (alpha 1); the other five are
            // hidden.
            for (int i = 0; i < 6; i++)
            {
                if (i == 0)
                {
                    mCurrentIndex = i;
                    _CurrentImage[i].GetComponentInChildren<UISprite>().alpha = 1;
                }
                else
                {
                    _CurrentImage[i].GetComponentInChildren<UISprite>().alpha = 0;
                }
            }

            _Selecter.gameObject.SetActive(false);

        }

        public void ClickSelectColor(GameObject obj)
        {
            for (int i = 0; i < 6; i++)
            {
                // The clicked object's name must be its slot number 0 to 5, since it is parsed as
                // an int and compared with each index.
                if (i == int.Parse(obj.name))
                {
                    //記錄哪一個背景是要顯示被點選的狀態
                    mCurrentIndex = i;
                    _CurrentImage[i].GetComponentInChildren<UISprite>().alpha = 1;
                }
                else
                {
                    _CurrentImage[i].GetComponentInChildren<UISprite>().alpha = 0;
                }
            }
            
            //打開或關閉選擇環圈上面
            _Selecter.gameObject.SetActive(false);
        }


        /// <summary>
        /// 選擇相對位置輸入顏色
        /// </summary>
        public void ClickColorPicker()
        {
            // The screen can only be sampled after the frame has finished rendering, so the pick
            // runs as a coroutine.
            StartCoroutine(Picker());

        }

        /// <summary>
        /// 直接選擇顏色表上的顏色
        /// </summary>
        /// <param name="image"></param>
        public void ClickColorTable(UITexture image)
        {
            Color nowcolor = image.color;
            _Selecter.gameObject.SetActive(false);
            LEDCodeSet(nowcolor);
            _CurrentImage[mCurrentIndex].color = nowcolor;
        }

        private IEnumerator Picker()
        {
            //被點選的位置
            Vector3 targetPos = Input.mousePosition;
            float X = targetPos.x;
            float Y = targetPos.y;
            Texture2D tex = null;
            tex = new Texture2D(1, 1, TextureFormat.RGB24, false);
            // ReadPixels copies from the current render target, which holds the finished frame
            // only after WaitForEndOfFrame.
            yield return new WaitForEndOfFrame();
            tex.ReadPixels(new Rect(X, Y, 1, 1), 0, 0);
            Color nowcolor = tex.GetPixel(1, 1);
            //選擇環的位置記錄
            Vector3 mouseWorldPos = _camera.ScreenToWorldPoint(Input.mousePosition);
            Vector3 selecterPos = transform.InverseTransformPoint(mouseWorldPos);
            _Selecter.transform.localPosition = new Vector2(selecterPos.x - 200, selecterPos.y);

            //被點到的顏色是黑色(color(0,0,0))的話選擇環消失
            if (ColorUtility.ToHtmlStringRGB(nowcolor).Equals("000000"))
            { 
                _Selecter.gameObject.SetActive(false);
                yield break;
            }
            else
            {
                _Selecter.gameObject.SetActive(true);
                //把顏色塞到對應顯示的色彩框上面
                _CurrentImage[mCurrentIndex].color = nowcolor;
            }
            
            LEDCodeSet(nowcolor);
        }

        private void LEDCodeSet(Color nowcolor)
        {
            //存入PlayerPrefs來記錄顏色
            PlayerPrefs.SetString("CustomHitLEDColor" + mCurrentIndex.ToString(), ColorUtility.ToHtmlStringRGB(nowcolor));
        }

        /// <summary>
        /// The object name picks the slot pair: containing '1' gives slots 2 and 3, else containing
        /// '2' gives 4 and 5, otherwise 0 and 1; a name with both digits takes the first branch.
        /// </summary>
        public void TripleHit(GameObject obj)
        {
            GM.Sound.PlaySE(SE.Channel.TRIPLE, true);
            string key = "3.4@";
            string mainIndex="0";
            string subIndex = "1";
            if (obj.name.Contains("1")) 
            {
                mainIndex = "2";
                subIndex = "3";
            }
            else if (obj.name.Contains("2"))
            {
                mainIndex = "4";
                subIndex = "5";
            }

            PreviewShot(key, mainIndex, subIndex);
        }

        private void PreviewShot(string key,string mainIndex,string subIndex)
        {
            string tempcolor = "";
            // Defaults come from customColors at the parsed index, so a slot that was never saved
            // still previews its default color.
            string tempcolor2 = customColors[int.Parse(mainIndex)];
            
            tempcolor = PlayerPrefs.GetString("CustomHitLEDColor"+mainIndex, tempcolor2);
            tempcolor2 = PlayerPrefs.GetString("CustomHitLEDColor" + subIndex, customColors[int.Parse(subIndex)]);

            GM.LEDController.TargetHit(key, tempcolor, tempcolor2,0);
        }

    }
}
