/*
 * Empty MonoBehaviour whose Awake does nothing.
 */
using UnityEngine;

public class AnimalWindow : MonoBehaviour {

	void Awake () {
	}
	
}
