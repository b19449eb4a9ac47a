/*
 * Spawns a bull animation prefab: key "8.0@" adds sBullanimation under this object, "4.0@" adds
 * dBullanimation under dBullspawn, and other keys do nothing.
 */
using UnityEngine;
using TeldaDor;

public class HatBullAnimation : MonoBehaviour {
	public GameObject dBullspawn;
	public GameObject sBullanimation;
	public GameObject dBullanimation;

	public void Action(string key){

		if(key == "8.0@"){
			NGUITools.AddChild(this.gameObject, sBullanimation);
		}else if(key == "4.0@"){
			NGUITools.AddChild(dBullspawn, dBullanimation);
		}
	}
}
