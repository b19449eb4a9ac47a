using UnityEngine;

/// <summary>
/// Tip shown in Arrange Practice when the score reached zero on a dart the out rule forbids:
/// type 1 a triple and type 2 a single under double out (hard mode), type 3 a single under master
/// out. With the result screen off the next question starts by itself, so the tip then closes
/// after a second; otherwise it waits for its close button.
/// </summary>
public class ArrangeMissTip : MonoBehaviour
{
    public GameObject[] _Tips;

    public void Init()
    {
        Close();
    }

    public void ShowMissTips(int type, bool statu)
    {
        CancelInvoke("Close");
        for (int i = 0; i < _Tips.Length; i++)
        {
            _Tips[i].SetActive(i == type - 1);
        }
        if (!statu)
        {
            Invoke("Close", 1f);
        }
    }

    public void Close()
    {
        CancelInvoke("Close");
        foreach (GameObject tip in _Tips)
        {
            tip.SetActive(false);
        }
    }
}
