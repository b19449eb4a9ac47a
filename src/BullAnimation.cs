/*
 * Moves the object to a fixed local position of x 400, y 180 when it starts.
 */
using UnityEngine;
using System.Collections;

public class BullAnimation : MonoBehaviour
{
    IEnumerator Start ()
    {
        this.transform.localPosition = new Vector3 (400f, 180f, 0f);

        //表示終了：1.3秒後
        yield return new WaitForSeconds (1.3f);

        TweenAlpha tweenAlpla = TweenAlpha.Begin (gameObject, 1f, 0f, 0f);
        tweenAlpla.AddOnFinished (new EventDelegate.Callback (FinishedTweenAlpla));
    }

    void FinishedTweenAlpla ()
    {
        Destroy (gameObject);
    }
}
