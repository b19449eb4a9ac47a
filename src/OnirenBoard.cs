/*
 * Shows one target area and slides the board toward it. The area's child index equals its
 * BoardAreaName value, so the child order must follow the enum order.
 */
using UnityEngine;

public class OnirenBoard : MonoBehaviour
{

	void Awake ()
	{
		HideAllChild ();
	}

	public void ShowTragetArea (BoardAreaName boardAreaName)
	{
		HideAllChild ();
		
		int index = (int)boardAreaName;
		
		Transform areaView = transform.GetChild (index);
		areaView.gameObject.SetActive (true);
		iTween.MoveAdd (gameObject, iTween.Hash ("x", -areaView.position.x, "y", -areaView.position.y, "time", 2, "easetype", iTween.EaseType.easeOutBack));
	}
	
	private void HideAllChild ()
	{
		foreach (Transform child in transform) {
			child.gameObject.SetActive (false);
		}
	}
}
