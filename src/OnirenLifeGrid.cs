/*
 * Displays one player's lives as the children of a UIGrid. SetLife shows the first lifeCount
 * children, while GrayOut and Show tint and shrink, or restore, all of them. The child list is
 * read once in Awake, so children added to the grid later are not affected.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnirenLifeGrid : MonoBehaviour
{
	List<Transform> mChildList;

	void Awake ()
	{
		var grid = GetComponent<UIGrid> ();
		mChildList = grid.GetChildList ();
	}

	public void SetLife (int lifeCount)
	{
		// A lifeCount of zero or less hides every child; a count above the number of children
		// shows them all.
		for (int i=0; i < mChildList.Count; i++) {
			if (i < lifeCount) {
				mChildList [i].gameObject.SetActive (true);
			} else {
				mChildList [i].gameObject.SetActive (false);
			}
		}
	}

	public void GrayOut()
	{
		foreach(var child in mChildList) {
			var sprite = child.GetComponent<UISprite> ();
			sprite.color = Color.gray;
			PlayScaleDownAnimation (child.gameObject);
		}
	}
	public void Show()
	{
		foreach(var child in mChildList) {
			var sprite = child.GetComponent<UISprite> ();
			sprite.color = Color.white;
			PlayScaleUpAnimation (child.gameObject);
		}
	}

	private void PlayScaleDownAnimation (GameObject heartObject)
	{
		iTween.ScaleTo (heartObject, iTween.Hash ("scale", new Vector3 (0.8f, 0.8f, 0.8f), "time", 0.1f, "easetype", iTween.EaseType.linear));
	}

	private void PlayScaleUpAnimation (GameObject heartObject)
	{
		iTween.ScaleTo (heartObject, iTween.Hash ("scale", new Vector3 (1, 1, 1), "time", 0.1f, "easetype", iTween.EaseType.linear));
	}
}
