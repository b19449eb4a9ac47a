/*
 * Shows a localized mission title and destroys its own object 3 s after Start.
 */
using UnityEngine;
using static TeldaDor.GM;

public class FunMissionPlate : MonoBehaviour {


    // Use this for initialization
    void Start() {
        Destroy(gameObject, 3f);
    }

    public void SetMission(string text) {
        GetComponentInChildren<UILocalize>().Localize(text);
    }
}
