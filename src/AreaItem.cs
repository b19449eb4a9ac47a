/*
 * Shows a numbered circle: SetItem fills the label and the circle width and resets the sprite to
 * "Circle", and HitArea swaps the sprite to "Circle2".
 */
using static TeldaDor.GameJudge;
using UnityEngine;

public class AreaItem : MonoBehaviour
{
    public int _Number;
    public UILabel _Label;
    public UISprite _Itembg;


    public AreaItem()
    {
    }
    public void SetItem(int number, int fontsize, int bgsize)
    {
        _Itembg.spriteName = "Circle";
        _Number = number;
        _Label.text = number.ToString();
        _Label.fontSize = fontsize;
        _Itembg.width = bgsize;
    }

    public void HitArea()
    {
        _Itembg.spriteName = "Circle2";
    }


}
