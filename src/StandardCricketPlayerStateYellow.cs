/*
 * Assigns the same cricket mark and base sprites as the other player states but tints each one
 * blue.
 */
using UnityEngine;

public class StandardCricketPlayerStateYellow : StandardCricketPlayerState
{
	public StandardCricketPlayerStateYellow ()
	{

	}

	public void SetTripleSprite (UISprite sprite)
	{
		sprite.spriteName = "Cr_Triple";
		SetBlueColor (sprite);
	}

	public void SetDoubleSprite (UISprite sprite)
	{
		sprite.spriteName = "Cr_Double";
		SetBlueColor (sprite);
	}

	public void SetSingleSprite (UISprite sprite)
	{
		sprite.spriteName = "Cr_Single";
		SetBlueColor (sprite);
	}

	public void SetBackGround (UISprite sprite)
	{
		sprite.spriteName = "Cr_Base";
		SetBlueColor (sprite);
	}

	private void SetBlueColor (UISprite sprite)
	{
		// Components are 0, about 0.549 and 1.0, which is RGB 0, 140, 255.
		sprite.color = new Color ((0.00f / 255f), (140.0f / 255f), (255.0f / 255f));
	}
}
