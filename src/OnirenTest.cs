/*
 * On-screen debug buttons that send player-change and round-reverse messages by method name to the
 * scene managers; the Start coroutine only waits in a loop.
 */
using UnityEngine;
using System.Collections;

public class OnirenTest : MonoBehaviour 
{

	// Use this for initialization
	IEnumerator Start () 
	{
		while(true)
		{
			yield return new WaitForSeconds(2);
		}
	}

	void OnGUI()
	{
		if (GUI.Button(new Rect(0, 0, 100, 30), "player change"))
		{
			OnirenSceneManager.instance.gameObject.SendMessage("OnPlayerChangeButtonPressed");
		}

		if (GUI.Button(new Rect(0, 50, 100, 30), "reverse round"))
		{
			OnirenRoundReverseManager.instance.gameObject.SendMessage("RoundReverseEvent");
		}
	}
}
