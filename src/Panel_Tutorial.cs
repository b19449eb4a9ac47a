/*
 * Fades a tutorial slide in and out with iTween and swaps its sprite and its localized text key.
 */
using UnityEngine;


public class Panel_Tutorial : MonoBehaviour
{
    public string[] spriteList;
    public bool _Usetextre = false;

    public float _ChangeTime = 1;
    public float _WaitTime = 3;

    private void Start()
    {
    }

    public void FirstText()
    {
        // Both tweens start together and call SetValue by name. The fade-in lasts _ChangeTime, and
        // the fade-out starts after _WaitTime. With the defaults, the slide is fully visible from
        // 1 s to 3 s and gone at 4 s.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", _ChangeTime,
            "onupdate", "SetValue"
            ));

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1f,
            "to", 0f,
            "delay", _WaitTime,
            "time", _ChangeTime,
            "onupdate", "SetValue"
            ));
    }

    public void SetTextandSprite(int number)
    {
        // Numbers of 5 and above wrap to 0, so 6 shows slide 0. spriteList must hold at least five
        // entries for indexes 0 to 4.
        if (number >= 5)
        {
            number = 0;
        }

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", _ChangeTime,
            "onupdate", "SetValue"
            ));

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1f,
            "to", 0f,
            "delay", _WaitTime,
            "time", _ChangeTime,
            "onupdate", "SetValue"
            ));


        GetComponentInChildren<UISprite>().spriteName = spriteList[number];
        // The text key is "MTutorial" followed by the sprite name.
        GetComponentInChildren<UILocalize>().key = "MTutorial" + spriteList[number];
    }

    private void SetValue(float alpha)
    {
        // The label always fades; _Usetextre chooses whether the child UISprite or the child
        // UITexture fades with it.
        GetComponentInChildren<UILabel>().color = new Color(1, 1, 1, alpha);

        if (!_Usetextre)
        {
            GetComponentInChildren<UISprite>().color = new Color(1, 1, 1, alpha);
        }
        else
        {
            GetComponentInChildren<UITexture>().color = new Color(1, 1, 1, alpha);
        }
    }
}
