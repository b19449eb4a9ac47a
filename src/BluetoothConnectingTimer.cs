/*
 * When opened, the panel shows a localized status title and slides _Object to its final local
 * position over mPopTime seconds with iTween.
 */
using UnityEngine;
using TeldaDor;
public class BluetoothConnectingTimer : AirPanel {

    public UILabel _statsLabel;
    public GameObject _Object;
	void Start () {

	}

    float mPopTime = 1f;
    public override void Open()
    {
        base.Open();

        // The title key falls back to "SearchingJaldaNix" when nothing is stored.
        var titlekey = PlayerPrefs.GetString("CONNECTING_TIMER_TITLE", "SearchingJaldaNix");
        _statsLabel.text = TeldaDor.GM.DBM.CheckLanguageData(titlekey);

        // A UIRoot manual width of exactly 1334 moves the object to the local origin; any other
        // width places it 44 units lower.
        if (GetComponentInParent<UIRoot>().manualWidth != 1334)
        {
            iTween.MoveTo(_Object, iTween.Hash("position", new Vector3(0f, -44f, 0f), "islocal", true, "time", mPopTime));
        }
        else
        {
            iTween.MoveTo(_Object, iTween.Hash("position", Vector3.zero, "islocal", true, "time", mPopTime));
        }
    }
}
