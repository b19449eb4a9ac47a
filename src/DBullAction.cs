/*
 * Keeps the object visible for two seconds, then fades it to transparent over one second and
 * destroys it when the fade finishes.
 */
using UnityEngine;
using System.Collections;

public class DBullAction : MonoBehaviour {

    IEnumerator Start ()
    {
        yield return new WaitForSeconds (2f);

        TweenAlpha tweenAlpla = TweenAlpha.Begin (gameObject, 1f, 0f, 0f);
        tweenAlpla.AddOnFinished (new EventDelegate.Callback (FinishedTweenAlpla));
    }

    void FinishedTweenAlpla ()
    {
        Destroy (gameObject);
    }
}
