/*
 * Hides its game object DissmissTime seconds after every enable, so each showing restarts the
 * wait.
 */
using System.Collections;
using UnityEngine;

public class AutoDissmissAnimation : MonoBehaviour
{
	public float DissmissTime = 1f;

	private void OnEnable()
	{
		StartCoroutine(this.DisActive());
	}

	private IEnumerator DisActive()
	{
		yield return new WaitForSeconds(this.DissmissTime);
		this.gameObject.SetActive(false);
	}
}
