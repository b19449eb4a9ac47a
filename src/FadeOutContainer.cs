/*
 * Tweens the child named "FadeOut" to full alpha over 0.5 s, or over the given duration, with no
 * delay. It then calls the supplied callback when the tween finishes.
 */
using UnityEngine;

using TeldaDor;

public class FadeOutContainer : MonoSingleton<FadeOutContainer> {

	public void StartFadeOut( EventDelegate.Callback del ) {
		GameObject fadeOut = transform.Find("FadeOut").gameObject;
		TweenAlpha tween_alpha = TweenAlpha.Begin(fadeOut, 0.5f, 1f, 0);
		tween_alpha.SetOnFinished( del );
	}
	public void StartFadeOut( EventDelegate.Callback del, float duration ) {
		GameObject fadeOut = transform.Find("FadeOut").gameObject;
		TweenAlpha tween_alpha = TweenAlpha.Begin(fadeOut, duration, 1f, 0);
		tween_alpha.SetOnFinished( del );
	}

}
