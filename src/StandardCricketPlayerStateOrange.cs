/*
 * Each setter picks the triple, double, single or base cricket sprite and gives it one shared
 * tint, so all of this player's marks match.
 */
using UnityEngine;

public class StandardCricketPlayerStateOrange : StandardCricketPlayerState
{
	public void SetTripleSprite(UISprite sprite)
	{
		sprite.spriteName = "Cr_Triple";
		SetGreenColor(sprite);
	}
	public void SetDoubleSprite(UISprite sprite)
	{
		sprite.spriteName = "Cr_Double";
		SetGreenColor(sprite);
	}
	public void SetSingleSprite(UISprite sprite)
	{
		sprite.spriteName = "Cr_Single";
		SetGreenColor(sprite);
	}
	public void SetBackGround(UISprite sprite)
	{
		sprite.spriteName = "Cr_Base";
		SetGreenColor(sprite);
	}
	private void SetGreenColor(UISprite sprite)
	{
		// Channels are on Unity's 0..1 scale, here 40, 255 and 40 out of 255.
		sprite.color = new Color(40f / 255f, 1f, 40f / 255f);
	}
}
