// Stand-in for NGUI's UILocalize: puts the localized text of `key` on the object's label when it starts, when
// it is enabled again, on the OnLocalize message and on Localize(key).
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;

    bool mStarted;

    void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    void OnEnable()
    {
        if (mStarted)
        {
            OnLocalize();
        }
    }

    void OnLocalize()
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        UILabel label = GetComponent<UILabel>();
        if (label != null)
        {
            label.text = Localization.Get(key);
        }
    }

    public void Localize(string key)
    {
        this.key = key;
        OnLocalize();
    }
}
