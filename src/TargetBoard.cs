/*
 * Dims every child sprite and brightens the one for a chosen area. Child order must follow
 * DartsAreaNames, since the enum value is used as the child index.
 */
using UnityEngine;
using static TeldaDor.GameJudge;

public class TargetBoard : MonoBehaviour
{

	// Use this for initialization
	void Awake()
	{
		HideAllChild();
	}
	public void ShowTargetArea(DartsAreaNames boardAreaName)
	{

		HideAllChild();
		int index = (int)boardAreaName;

		Transform child = transform.GetChild(index);

		child.GetComponent<UISprite>().alpha = 1;
	}

	public void HideAllChild()
	{
		foreach (Transform item in transform)
		{
			item.GetComponent<UISprite>().alpha = 0.1f;
		}
	}

	public void PushDisplayBoard(GameObject key)
	{

		Log.i(key.name);

		// The clicked object's name is passed on as the area key.
		GetComponentInParent<Panel_TargetSet>().HitDartsEvent(key.name);
	}

}
