/*
 * Destroys its own game object two seconds after it starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fireattack : MonoBehaviour {
	
	IEnumerator Start () 
	{
		yield return new WaitForSeconds(2);
		Destroy(gameObject);
	}

	
}
