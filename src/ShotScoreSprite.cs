/*
 * A singleton that draws a score string as one sprite per character on a grid. SetScore clears
 * every object tagged "number" and scales the display for the string length. It then clones the
 * sprite template once per character and repositions the grid.
 */
using UnityEngine;

public class ShotScoreSprite : MonoSingleton<ShotScoreSprite> {

	public GameObject scoreSprite;
	public GameObject scoreGrid;
	private int scoreLength;

	public void SetScore(string text)
	{
		Reroad(text.Length);
		
		UISprite[] itemArray  = new UISprite[text.Length];
		string[] textArray = new string[text.Length];
		for( int i =0 ;i < text.Length; i ++)
		{
			textArray[i]= text.Substring(i, 1);
			
			// Each element refers to the template's own UISprite. Its spriteName is set just
			// before AddChild clones the template, so clone i takes character i as its sprite
			// name.
			itemArray[i] = scoreSprite.GetComponent<UISprite>();
			itemArray[i].spriteName = textArray[i];
			itemArray[i].depth = 4;
			NGUITools.AddChild(scoreGrid,scoreSprite);
		}
		
		scoreLength = text.Length;
		
		UIGrid grid = scoreGrid.GetComponent<UIGrid>();
		grid.Reposition();
	}

	private void Reroad(int count)
	{
		// This search covers the whole scene, so the spawned clones must carry the "number" tag,
		// and anything else with that tag is destroyed too.
		GameObject[] array = GameObject.FindGameObjectsWithTag("number");
		foreach(GameObject item in array)
		{
			// Unity's Destroy takes effect at the end of the frame. Unparenting first takes the
			// clones out of the grid before the Reposition that follows.
			item.gameObject.transform.parent = null;
			NGUITools.Destroy(item);
		}

		UIGrid grid = scoreGrid.GetComponent<UIGrid>();
		grid.Reposition();
		switch (count)
		{
			// A four-character score shrinks to 0.85 and moves to local x -17 at once. Other
			// lengths restore scale 1, but the x position is not moved back.
			case 4:
			iTween.ScaleTo(gameObject, iTween.Hash("y", 0.85, "x", 0.85, "time", 0f));
			iTween.MoveTo(gameObject, iTween.Hash("x", -17, "time", 0f, "islocal", true, "easetype", iTween.EaseType.linear));
				break;
			default:
			iTween.ScaleTo(gameObject, iTween.Hash("y", 1, "x",1, "time", 0f));
				break;
		}
	}

	/// <summary>
	/// Holds the length of the last string passed to SetScore; it is 0 until SetScore runs.
	/// </summary>
	public int Length
	{
		get
		{
			return scoreLength;
		}

	}
}
