/*
 * Horse hit board holding six animation prefabs and six grey images, one pair per recognised key.
 * Action spawns the matching animation and shows its grey image only when flag is true and the key
 * equals one of six literal keys. Clear hides all grey images.
 */
using UnityEngine;

public class HorseHitAnimation : MonoBehaviour {
	public GameObject[] _horseAnimation = new GameObject[6];
	public GameObject[] grayImage = new GameObject[6];

	public void Clear ()
	{
		for (int i = 0; i < grayImage.Length; i++) {
			grayImage [i].SetActive (false);
		}
	}

	public void Action (string key, bool flag)
	{
		// The horse controller passes its first-hit result as flag, so repeated hits do nothing
		// here.
		if (!flag) {
			return;
		}
		switch (key) {
		case "3.1@":
			NGUITools.AddChild (gameObject, _horseAnimation [0]);
			grayImage [0].SetActive (true);
			break;
		case "11.3@":
			NGUITools.AddChild (gameObject, _horseAnimation [1]);
			grayImage [1].SetActive (true);
			break;
		case "10.0@":
			NGUITools.AddChild (gameObject, _horseAnimation [2]);
			grayImage [2].SetActive (true);
			break;
		case "1.4@":
			NGUITools.AddChild (gameObject, _horseAnimation [3]);
			grayImage [3].SetActive (true);
			break;
		case "6.0@":
			NGUITools.AddChild (gameObject, _horseAnimation [4]);
			grayImage [4].SetActive (true);
			break;
		case "3.4@":
			NGUITools.AddChild (gameObject, _horseAnimation [5]);
			grayImage [5].SetActive (true);
			break;
		}
	}
}
