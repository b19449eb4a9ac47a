/*
 * Drives one game category button: pressing squashes it, applies the selected look and plays a
 * sound, and releasing scales it back. The selected look is applied by ChangeButtonColor, which
 * also tells Panel_GameSelect to reset its mask and select this item. RefreshSize restores the
 * unselected look, unless pushflag shows the button is still held.
 */
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;

namespace DRAVOVIA.Main.UI
{
    public class GameCatogryItem : ResizebleUnit
    {
        public int _CatogryNum;
        public UILabel label;
        public UISprite bg;
        public string _DefaultSpriteName;
        public string _SelectSpriteName;
        //今押しているか
        bool pushflag;
        /// <summary>
        /// 選択時のラベル色
        /// </summary>
        public Color LabelColor = new Color(0.94117647f, 0.60392156f, 0.16470588f);// 240 / 255f, 154 / 255f, 42 / 255f, 255 / 255f);
        void Start()
        {
            pushflag = false;
        }
        /// <summary>
        /// The tint is chosen by the argument's _CatogryNum, not by this item's own number, and
        /// numbers outside 1 to 7 keep the current bg color. Each tint has alpha 70/255, about 27
        /// percent.
        /// </summary>
        public void RefreshSize(GameCatogryItem catogry)
        {
            if (!pushflag)
            {
                label.color = Color.white;
                bg.spriteName = _DefaultSpriteName;
                switch (catogry._CatogryNum)
                {
                    case 1:
                        bg.color = new Color(255f / 255, 129f / 255, 132f / 255, 70f / 255);
                        break;
                    case 2:
                        bg.color = new Color(198f / 255, 225f / 255, 233f / 255, 70f / 255);
                        break;
                    case 3:
                        bg.color = new Color(255f / 255, 225f / 255, 215f / 255, 70f / 255);
                        break;
                    case 4:
                        bg.color = new Color(166f / 255, 142f / 255, 255f / 255, 70f / 255);
                        break;
                    case 5:
                        bg.color = new Color(255f / 255, 190f / 255, 215f / 255, 70f / 255);
                        break;
                    case 6:
                        bg.color = new Color(170f / 255, 145f / 255, 235f / 255, 70f / 255);
                        break;
                    case 7:
                        bg.color = new Color(255f / 255, 195f / 255, 197f / 255, 70f / 255);
                        break;
                }
                // A zero time makes the scale reset immediate.
                iTween.ScaleTo(gameObject, iTween.Hash("y", 1.0, "x", 1.0, "time", 0f));
            }
        }

        // 押された状態
        void OnPress(bool pressed)
        {
            pushflag = pressed;
            if (pressed)
            {
                // Only y shrinks to 0.9 while pressed, so the button flattens without narrowing.
                iTween.ScaleTo(
                gameObject,
                iTween.Hash(
                    "y", 0.9,
                    "x", 1,
                    "time", 0f
                    ));
                ChangeButtonColor();
                GM.Sound.PlaySE(SE.Channel.Category_Select, true);
            }
            else
            {
                iTween.ScaleTo(
                gameObject,
                iTween.Hash(
                    "y", 1.0,
                    "x", 1.0,
                    "time", 0.8f,
                    "delay", 0f
                    ));
                // The zero-length tween from 1 to 0.85 feeds ColorAnimation, which sets the
                // background to white and changes only its alpha.
                iTween.ValueTo(gameObject, iTween.Hash(
                    "from", 1f,
                    "to", 0.85f,
                    "time", 0f,
                    "delay", 0f,
                    "onupdate", "ColorAnimation"
                    ));
            }
        }
        public void DefaltSelect()
        {
            // The 0.1 second delay calls ChangeButtonColor through Invoke by name, so that method
            // must keep its name.
            Invoke("ChangeButtonColor", 0.1f);
        }

        public void ChangeButtonColor()
        {
            GM.PM.GetPage<Panel_GameSelect>().ResetMask();
            GM.PM.GetPage<Panel_GameSelect>().OnLevel1Selected(this);
            label.color = LabelColor;
            bg.spriteName = _SelectSpriteName;
            // The selected background is white at alpha 217/255, about 85 percent.
            bg.color = new Color(255f / 255, 255f / 255, 255f / 255, 217f / 255);
        }
        void ColorAnimation(float value)
        {
            bg.color = new Color(1, 1, 1, value);
        }
    }
}
