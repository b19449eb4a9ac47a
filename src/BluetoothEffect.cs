/*
 * Moves the _Object panel into position over mPopTime seconds. Then, when a timer fires or Dismiss
 * is called earlier, it slides the panel up to local y 200 and destroys the object once that slide
 * ends.
 */
using UnityEngine;

public class BluetoothEffect : MonoBehaviour {

    public float lifeTime;


	public UILabel  	_Lab_Content;
	public UISprite 	_Icon;
    public GameObject   _Object;

	int mTime = 4;
	float mPopTime = 1;

    public BluetoothEffect() {}

    void Start() {
        // With mTime 4 and mPopTime 1, Dismiss fires 5 seconds after Start and the object is
        // destroyed a second later.
        Invoke("Dismiss", mTime + mPopTime);

		if (GetComponentInParent<UIRoot> ().manualWidth != 1334) {
			
			_Icon.gameObject.transform.localPosition = new Vector3(-484, -49, 0);
			_Lab_Content.width = 842;
			iTween.MoveTo(_Object, iTween.Hash("position", new Vector3(0, -44, 0), "islocal", true,  "time", mPopTime));
		} else {
			iTween.MoveTo(_Object, iTween.Hash("position", Vector3.zero, "islocal", true,  "time", mPopTime));
        }
    }

    public void Dismiss() {

        if (IsInvoking("Dismiss")) {
            CancelInvoke("Dismiss");
        }

		Invoke("DismissCompleted", mPopTime);
		iTween.MoveTo(_Object, iTween.Hash("y", 200f,"islocal", true, "time", mPopTime));

	}

	void DismissCompleted () {
		Destroy(gameObject);
	}
}
