/*
 * A write-only property that passes a sprite name to the attached UISprite.
 */
using UnityEngine;

public class PlayerNumberSprite : MonoBehaviour
{
	public string spriteName
	{
		set
		{
			GetComponent<UISprite>().spriteName = value;
		}
	}
}
