/*
 * Shows a target label with an overlay sprite hidden until Hit, where exactly "ok" shows the
 * correct sprite and any other string the incorrect one.
 */
using UnityEngine;

public class TargetItem : MonoBehaviour
{
    public UILabel _Label;
    public UISprite _Result;
    void Start()
    {

    }

    public void SetItem(string position)
    {
        _Result.alpha = 0;
        _Label.text = position;
    }

    public void Hit(string result)
    {
        _Result.alpha = 1;

        if (result == "ok")
        {
            _Result.spriteName = "CorrectAnswer";
        }
        else
        {
            _Result.spriteName = "IncorrectAnswer";
        }
    }
}
