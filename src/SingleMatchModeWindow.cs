using UnityEngine;
using TeldaDor.NGUI;

public class SingleMatchModeWindow : MonoBehaviour{

	public Texture2D[] defautPlayerSpriteArray;

	public URLTexture playerSprite;
	public UILabel playerNameLabel;

	public bool First;
	public bool BatFirst;

	/// <summary>
	/// Clears the name and shows only the portrait of the given player.
	/// </summary>
	public void CreateWindow(int playerId) {
		playerNameLabel.text = string.Empty;
		SetPlayerTexture (playerId);
	}

	void SetPlayerTexture( int id ){
		if( !string.IsNullOrEmpty( TeldaDor.GM.GJ.GetPlayer( id ).PlayerEntiy.imagePass ) )
		{
			playerSprite.LoadPic( TeldaDor.GM.GJ.GetPlayer( id ).PlayerEntiy.imagePass, false);
		}
		else
		{
			// Without an image, the sixth character of the nickname must be a digit from 1 upward;
			// it picks the default sprite at index digit-1.
			string target = TeldaDor.GM.GJ.GetPlayer(id).PlayerEntiy.nickname.Substring(5, 1);
			id = int.Parse(target);
			playerSprite.LoadPic( defautPlayerSpriteArray[id - 1]);
		}
	}
}
