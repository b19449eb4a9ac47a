/*
 * Shows a row of hearts tinted for one player. Init hides them and reveals them one by one;
 * UpdateHeartCount then shows only the first N. GrayOut and Show shrink or restore every heart
 * while narrowing or widening the grid. A count set during the reveal is held until the reveal
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerHeartGrid : MonoBehaviour
{
	public UIGrid _HeartGrid;

	private List<Transform> childList;
	private int mCurrentHeartCount;
	private int mPlayerIndex;
	private bool OpeningPlaying;

	/// <summary>
	/// Picks the sprite "heart_" plus the player index and starts the count at 6. OpeningPlaying is
	/// set before the coroutine starts, so early updates only store their count.
	/// </summary>
	public void Init(int playerIndex)
	{
		this.mCurrentHeartCount = 6;
		this.childList = this._HeartGrid.GetChildList();
		this.mPlayerIndex = playerIndex;
		foreach (Transform child in this.childList)
		{
			UISprite sprite = child.GetComponent<UISprite>();
			sprite.spriteName = "heart_" + playerIndex;
			child.gameObject.SetActive(false);
		}
		this.OpeningPlaying = true;
		StartCoroutine("ShowHeartCoroutine");
	}

	public void UpdateHeartCount(int currentHeartCount)
	{
		foreach (Transform child in this.childList)
		{
			child.gameObject.SetActive(false);
		}
		this.mCurrentHeartCount = currentHeartCount;
		// While the opening reveal runs, only the count is stored; the coroutine shows this count
		// when it ends.
		if (this.OpeningPlaying)
			return;

		// The count must not exceed the grid's child count; 0 or less leaves every heart hidden.
		for (int i = 0; i < this.mCurrentHeartCount; i++)
		{
			this.childList[i].gameObject.SetActive(true);
		}
	}

	private IEnumerator ShowHeartCoroutine()
	{
		int index = 0;
		foreach (Transform child in this.childList)
		{
			child.gameObject.SetActive(false);
		}
		// Each heart appears 0.2 seconds after the previous one, so n hearts take n × 0.2 seconds.
		while (index < this.childList.Count)
		{
			yield return new WaitForSeconds(0.2f);
			GameObject childObject = this.childList[index].gameObject;
			childObject.SetActive(true);
			index++;
		}
		this.OpeningPlaying = false;
		UpdateHeartCount(this.mCurrentHeartCount);
	}

	public void GrayOut(float delay)
	{
		foreach (Transform child in this.childList)
		{
			UISprite sprite = child.GetComponent<UISprite>();
			sprite.color = Color.gray;
			this.PlayScaleDownAnimation(child.gameObject, delay);
		}
	}

	public void Show(float delay)
	{
		foreach (Transform child in this.childList)
		{
			UISprite sprite = child.GetComponent<UISprite>();
			sprite.color = Color.white;
			this.PlayScaleUpAnimation(child.gameObject, delay);
		}
	}

	/// <summary>
	/// Scale and spacing change together: hearts at 0.8 scale use 30-unit cells, and full-size
	/// hearts use 40.
	/// </summary>
	private void PlayScaleDownAnimation(GameObject heartObject, float delay)
	{
		iTween.ScaleTo(heartObject, iTween.Hash("scale", new Vector3(0.8f, 0.8f, 0.8f), "time", delay, "easetype", iTween.EaseType.linear));
		this._HeartGrid.cellWidth = 30f;
		this._HeartGrid.Reposition();
	}

	private void PlayScaleUpAnimation(GameObject heartObject, float delay)
	{
		iTween.ScaleTo(heartObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", delay, "easetype", iTween.EaseType.linear));
		this._HeartGrid.cellWidth = 40f;
		this._HeartGrid.Reposition();
	}
}
