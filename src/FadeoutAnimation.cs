/*
 * Each time the object is enabled, its widget is reset to fully opaque. After delay seconds, it
 * then fades to transparent over duration seconds.
 */
using UnityEngine;
using System.Collections;


public class FadeoutAnimation : MonoBehaviour
{
	//イージングの時間.
	public float duration;
	//フェードアウトの遅延時間.
	public float delay;
	
	void OnEnable(){
		
		var uiWidget = gameObject.GetComponent<UIWidget>();
		uiWidget.alpha = 1.0f;
		
		StartCoroutine(StartFadeout());
	}
	
	private IEnumerator StartFadeout(){
		
		yield return new WaitForSeconds(delay);
		
		TweenAlpha.Begin(gameObject,duration, 0f, 0f);
	}
}
