/*
 * Shows one player's name and picture, with a filter object visible whenever it is not that
 * player's turn.
 */
using UnityEngine;

public class MatchModePlayerImage : MonoBehaviour
{
	public Texture2D [] defaultPlayerSpriteArray;
	public UILabel nameLabel;
	public TeldaDor.NGUI.URLTexture playerSprite;
	public GameObject playerTurnFrame;
	public GameObject filterObject;

	void Awake()
	{
		playerTurnFrame.SetActive(false);
		filterObject.SetActive(false);
	}

	public bool PlayerTurn
	{
		set
		{
			if ( value )
			{
				filterObject.SetActive(false);
			}
			else
			{
				filterObject.SetActive(true);
			}
		}
	}

	public void CreateWindow(int index)
	{
		// Player slots start at 1, so CreateWindow(0) reads player 1, and entryPlayerId selects
		// the default texture.
		int entryPlayerId = TeldaDor.GM.GJ.GetPlayer(index + 1).PlayerEntiy.entryPlayerId;
		string name = TeldaDor.GM.GJ.GetPlayer(index + 1).PlayerEntiy.nickname ;

		nameLabel.text = name;

		playerSprite.LoadPic(defaultPlayerSpriteArray[entryPlayerId]);

		// 設定された顔画像がある場合はあり画像を優先
		if ( !string.IsNullOrEmpty( TeldaDor.GM.GJ.GetPlayer(index + 1).PlayerEntiy.imagePass ) )
		{
			// The custom image loads after the default one and replaces it whenever its path is
			// non-empty.
			playerSprite.LoadPic( TeldaDor.GM.GJ.GetPlayer(index + 1).PlayerEntiy.imagePass, false, -1 );
		}
	}
}
