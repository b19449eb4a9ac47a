/*
 * Marks one target area on the treasure board. Init stores its item type and name and shows the
 * sprite, HitArea flags it as hit and hides the sprite, and ReverseHitArea undoes that.
 */
using UnityEngine;

public class TresureHuntHitAreaItem : MonoBehaviour {

	public TreasureHuntHitArea _Itemtype;
	public bool _Hit = false;
	public string HitareaName = string.Empty;

	void Start () {
	}
	public void Init(TreasureHuntHitArea type, string areaname)
    {
		_Hit = false;
		_Itemtype = type;
		HitareaName = areaname;
		GetComponent<UISprite>().alpha = 1f;
		TestItemColorChange();
	}

	public void HitArea()
    {
		_Hit = true;
		GetComponent<UISprite>().alpha = 0f;
    }

	public void ReverseHitArea()
    {
		_Hit = false;
		GetComponent<UISprite>().alpha = 1f;
	}

	void TestItemColorChange()
    {
	}

}
