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
			// Without an image, a last character from 1 upward picks the default sprite at index
			// digit-1; any other nickname uses the player's own number.
			string nickname = TeldaDor.GM.GJ.GetPlayer(id).PlayerEntiy.nickname;
			int number;
			if (string.IsNullOrEmpty(nickname) || !int.TryParse(nickname.Substring(nickname.Length - 1), out number) || number < 1 || number > defautPlayerSpriteArray.Length)
			{
				number = id;
			}
			playerSprite.LoadPic( defautPlayerSpriteArray[number - 1]);
		}
	}
}
