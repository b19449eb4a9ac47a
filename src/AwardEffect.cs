/*
 * After lifeTime seconds, fades the child UITexture to zero alpha over one second and destroys the
 * object when that tween finishes, or destroys it at once if there is no UITexture.
 */
using UnityEngine;
using System.Collections;

public class AwardEffect : MonoBehaviour {

    public float lifeTime;

    public AwardEffect() {}

    IEnumerator Start() {

        yield return new WaitForSeconds(lifeTime);
        UITexture texture = this.GetComponentInChildren<UITexture>();
        
        if (texture != null) {
            TweenAlpha alpha = TweenAlpha.Begin(texture.gameObject, 1f, 0f, 0f);
            alpha.AddOnFinished(new EventDelegate.Callback(this.FinishedFadeOut));
        } else {
            Destroy(gameObject);
        }
    }

    private void FinishedFadeOut() {
        Destroy(gameObject);
    }
}
