/*
 * Each setter picks the triple, double, single or base cricket sprite and gives it one shared
 * tint, so all of this player's marks match.
 */
using UnityEngine;

public class StandardCricketPlayerStateGreen : StandardCricketPlayerState
{
	public void SetTripleSprite(UISprite sprite)
	{
		sprite.spriteName = "Cr_Triple";
		SetYellowColor(sprite);
	}
	public void SetDoubleSprite(UISprite sprite)
	{
		sprite.spriteName = "Cr_Double";
		SetYellowColor(sprite);
	}
	public void SetSingleSprite(UISprite sprite)
	{
		sprite.spriteName = "Cr_Single";
		SetYellowColor(sprite);
	}
	public void SetBackGround(UISprite sprite)
	{
		sprite.spriteName = "Cr_Base";
		SetYellowColor(sprite);
	}
	private void SetYellowColor(UISprite sprite)
	{
		// Channels are on Unity's 0..1 scale, here 255, 190 and 0 out of 255.
		sprite.color = new Color(1f, 190f / 255f, 0f);
	}
}
