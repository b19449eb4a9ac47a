/*
 * Player style that assigns the cricket mark and base sprites and tints each one red.
 */
using UnityEngine;

public class StandardCricketPlayerStateRed : StandardCricketPlayerState
{
	public StandardCricketPlayerStateRed ()
	{

	}

	public void SetTripleSprite (UISprite sprite)
	{
		sprite.spriteName = "Cr_Triple";
		SetRedColor (sprite);
	}

	public void SetDoubleSprite (UISprite sprite)
	{
		sprite.spriteName = "Cr_Double";
		SetRedColor (sprite);
	}

	public void SetSingleSprite (UISprite sprite)
	{
		sprite.spriteName = "Cr_Single";
		SetRedColor (sprite);
	}

	public void SetBackGround (UISprite sprite)
	{
		sprite.spriteName = "Cr_Base";
		SetRedColor (sprite);
	}

	private void SetRedColor (UISprite sprite)
	{
		// Components are 1.0, about 0.118 and about 0.118, which is RGB 255, 30, 30.
		sprite.color = new Color (1.0f, (30.0f / 255f), (30.0f / 255f)); 
	}
}
