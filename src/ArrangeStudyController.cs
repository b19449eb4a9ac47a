/*
 * Runs a ten-key pad that builds a number of up to three digits and raises an event with it. Start
 * builds the keys. StartGame must run before any key press so that the digit buffer exists. The
 * watch and exit buttons hand off through events.
 */
using UnityEngine;
using System.Text;
using System;

public class ArrangeStudyController : MonoBehaviour
{
    public GameObject keyboardButtonPrefab;
    public GameObject pushButtonAnimation;
    public UIGrid keyboardGrid;
    public UILabel numberLabel;
    public static event Action exitEvent;
    public event Action<int> showDescriptionEvent;
    StringBuilder mStringBuilder;

    // Use this for initialization
    void Start()
    {
        // Keys 1 to 9 show their own digit, and the tenth key shows 0.
        for (int i = 1; i <= 10; i++)
        {
            GameObject button = NGUITools.AddChild(keyboardGrid.gameObject, keyboardButtonPrefab);
            button.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            UIButton uiButton = button.GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, OnButtonClick);
            UILabel label = button.GetComponentInChildren<UILabel>();
            if (i == 10)
            {
                label.text = "0";
            }
            else
            {
                label.text = i.ToString();
            }
        }
        keyboardGrid.Reposition();
    }

    void OnButtonClick()
    {
        // A fourth press starts over: after "123", pressing 4 leaves "4".
        if (mStringBuilder.Length >= 3)
        {
            mStringBuilder = new StringBuilder();
        }
        UIButton button = UIButton.current;
        UILabel label = button.GetComponentInChildren<UILabel>();
        NGUITools.AddChild(button.gameObject, pushButtonAnimation, (Vector2)label.transform.localPosition);
        mStringBuilder.Append(label.text);
        numberLabel.text = mStringBuilder.ToString();
    }

    public void OnWatchClicked()
    {
        if (mStringBuilder.ToString().Length == 0)
        {
            return;
        }
        // Leading zeros drop out, so "007" sends 7.
        int score = int.Parse(mStringBuilder.ToString());

        showDescriptionEvent(score);
    }
    public void StartGame()
    {
        gameObject.SetActive(true);
        mStringBuilder = new StringBuilder();
        numberLabel.text = string.Empty;
    }

    public void OnExitClicked()
    {
        exitEvent();
    }
}
