/*
 * Turns on the plus or minus effect object on request; nothing here turns either one back off.
 */
using UnityEngine;

public class ShowTresureEffect : MonoBehaviour
{
    /// <summary>
    /// プラス演出
    /// </summary>
    public GameObject _PulsAction;
    /// <summary>
    /// マイナス演出
    /// </summary>
    public GameObject _MinusAction;

    void Start()
    {

    }

    public void ShowPulsEffect()
    {
        _PulsAction.SetActive(true);
    }

    public void ShowMinusEffect()
    {
        _MinusAction.SetActive(true);
    }
}
