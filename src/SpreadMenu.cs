/*
 * Folding button menu. Button 0 is the toggle and stays at _Positions[0]. Each other button moves
 * out to the position with the same index while fading in. When folding, the buttons move back to
 * _Positions[0], fade out, and are deactivated when their move ends. Start folds the menu so it
 * begins closed. _Positions needs at least as many entries as _MenuButtons.
 */
using TeldaDor;
using UnityEngine;

public class SpreadMenu : MonoBehaviour
{
    public Transform[] _Positions;
    /// <summary>
    /// 首頁右方的菜單按鈕集合
    /// </summary>
    public Transform[] _MenuButtons;
    #region SpeadMenu

    /// <summary>
    /// True while the menu is open; ToggleMenu reads it to choose the direction.
    /// </summary>
    public bool mSpeaded = false;

    public Color _SpreadInColor;
    public Color _SpreadOutColor;
    void Start()
    {
        SpreadIn();//初始折疊
    }

    /// <summary>
    /// 按鈕展開
    /// </summary>
    public void SpreadOut()
    {
        mSpeaded = true;

        _MenuButtons[0].GetComponent<UISprite>().color = _SpreadOutColor;

        for (int i = 1; i < _MenuButtons.Length; i++)
        {
            //移動菜單按鈕展開
            _MenuButtons[i].gameObject.SetActive(true);
            _MenuButtons[i].GetComponent<UISprite>().color = _SpreadOutColor;
            // Buttons are activated before moving so they are visible during the 0.2-second move
            // and the alpha fade from 0 to 1.
            iTween.MoveTo(_MenuButtons[i].gameObject, _Positions[i].position, 0.2f);
            TweenAlpha.Begin(_MenuButtons[i].gameObject, 0.1f, 1, 0);
        }
    }

    /// <summary>
    /// 按鈕折疊
    /// </summary>
    public void SpreadIn()
    {
        mSpeaded = false;
        // The toggle button snaps to the home position instead of moving there.
        _MenuButtons[0].transform.position = _Positions[0].position;
        _MenuButtons[0].GetComponent<UISprite>().color = _SpreadInColor;
        for (int i = 1; i < _MenuButtons.Length; i++)
        {
            _MenuButtons[i].GetComponent<UISprite>().color = _SpreadInColor;
            // Each button returns to the toggle's position. iTween then calls SpreadInCompleted on
            // this object with that button, which deactivates it.
            iTween.MoveTo(_MenuButtons[i].gameObject, iTween.Hash("position", _Positions[0].position, "time", 0.2f,
                "oncomplete", "SpreadInCompleted", "oncompletetarget", gameObject, "oncompleteparams", _MenuButtons[i].gameObject));
            TweenAlpha.Begin(_MenuButtons[i].gameObject, 0.1f, 0, 0);
        }
    }

    /// <summary>
    /// 關鍵功能按鈕切換
    /// </summary>
    public void ToggleMenu()
    {
        GM.Sound.PlaySE(SE.Channel.OPTION_BUTTON, true);
        if (mSpeaded)
            SpreadIn();
        else
            SpreadOut();
    }

    /// <summary>
    /// Called by name from iTween when a folding move ends.
    /// </summary>
    void SpreadInCompleted(GameObject button)
    {
        NGUITools.SetActive(button, false);
    }

    #endregion
}
