/*
 * Places the object at local x 400, y 180. After two seconds it fades the object to transparent
 * over one second and destroys it once the fade ends.
 */
using UnityEngine;
using System.Collections;

public class TwentyTripleAnimation : MonoBehaviour
{
    IEnumerator Start ()
    {
        this.transform.localPosition = new Vector3 (400f, 180f, 0f);

        //表示終了：2秒後
        yield return new WaitForSeconds (2f);

        TweenAlpha tweenAlpla = TweenAlpha.Begin (gameObject, 1f, 0f, 0f);
        tweenAlpla.AddOnFinished (new EventDelegate.Callback (FinishedTweenAlpla));
    }

    void FinishedTweenAlpla ()
    {
        Destroy (gameObject);
    }
}
