/*
 * Moves the object to local position (0, 256, 0) on Awake, overriding its editor placement.
 */
using UnityEngine;
using TeldaDor;

public class SceneNameLabel : MonoBehaviour {

	void Awake() {
		transform.localPosition = new Vector3(0, 256, 0);
	}



}
