/*
 * Shows one player's portrait and name in a game scene, with the side picked by align in Awake.
 * The right image appears only in two-player games and shows player 2. The left image appears only
 * with at most two players and shows player 1. Each side first sets positions by player count and
 * scene. It then shows either an animal texture with a localized name (animal scenes, nonzero
 * entry ID) or the player's nickname and portrait.
 */
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;


public class GamePlayerImage : MonoBehaviour {
	public enum Align {
		Right = 0,
		Left,
	}

	/// <summary>
	/// SetPlayerTexture indexes this directly by entry player ID, so it needs an element at every
	/// ID that reaches that path.
	/// </summary>
	public Texture2D[] defautPlayerSpriteArray;

	public Align align;
	public UILabel nameLabel;
	public URLTexture playerSprite;

	#region MonoBehaviour methods
	void Awake() {

		switch ( align ) {
			case Align.Right: AlignRight(); break;
			case Align.Left: AlignLeft(); break;
		}
	}
	#endregion

	void AlignRight() {
		if (GBB.player_num != 2) {
			gameObject.SetActive( false );
			return;
		};
		transform.localPosition = new Vector3( 400, -248, 0 );
		nameLabel.transform.localPosition = new Vector3( -171, -31, 0 );
		string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		// ZeroOne and StandardCricket use a lower, wider layout that overrides the position just
		// set.
		if(sceneName == CommonConstants.SceneName.ZeroOne.ToString() || sceneName == CommonConstants.SceneName.StandardCricket.ToString()) 
		{
			transform.localPosition = new Vector3( 494, -295, 0 );
			nameLabel.transform.localPosition = new Vector3( -200, -31, 0 );
		}
		nameLabel.alignment = NGUIText.Alignment.Right;
		int playerID = GM.GJ.GetPlayer(2).PlayerEntiy.entryPlayerId;
		if (IsAnimal(playerID))
		{
			
			// Animal IDs are 1-based: ID 1 uses ANIMAL_LOCALIZE_ARRAY[0] and the first texture
			// that SetAnimalTexture loads.
			GetComponentInChildren<UILocalize>().key = CommonConstants.ANIMAL_LOCALIZE_ARRAY[playerID-1].ToString();
			SetAnimalTexture(playerID);
		} 
		else
		{
			nameLabel.text = GM.GJ.GetPlayer(2).PlayerEntiy.nickname;
			SetPlayerTexture(playerID,2);
		}

	}

	void AlignLeft() {
		string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		if (GBB.player_num > 2) {
			gameObject.SetActive( false );
			return;
		};
		int playerID = GM.GJ.GetPlayer(1).PlayerEntiy.entryPlayerId;
		nameLabel.alignment = NGUIText.Alignment.Left;
		// Counts of three or more have already returned, so only 1 and 2 move the object; any
		// other value keeps the editor position.
		switch ( GBB.player_num ) {
		case 1:
			transform.localPosition = new Vector3( -190, -248, 0 );
			nameLabel.transform.localPosition = new Vector3( 142, -31, 0 );
			break;
		case 2:
			transform.localPosition = new Vector3( -400, -248, 0 );
			nameLabel.transform.localPosition = new Vector3( 143, -31, 0 );
			break;
		}
		if(sceneName == CommonConstants.SceneName.ZeroOne.ToString() || sceneName == CommonConstants.SceneName.StandardCricket.ToString()) 
		{
			switch ( GBB.player_num )
			{
				
			case 1:
				transform.localPosition = new Vector3( -225, -296, 0 );
				nameLabel.transform.localPosition = new Vector3( 166, -31, 0 );
				break;
			case 2:
				transform.localPosition = new Vector3( -468, -295, 0 );
				nameLabel.transform.localPosition = new Vector3( 167, -31, 0 );
				break;
			}
		}


		if (IsAnimal(playerID))
		{
			GetComponentInChildren<UILocalize>().key = CommonConstants.ANIMAL_LOCALIZE_ARRAY[playerID-1].ToString();
			SetAnimalTexture(playerID);
			
		} 
		else 
		{
			nameLabel.text = GM.GJ.GetPlayer(1).PlayerEntiy.nickname;
			SetPlayerTexture(playerID,1);
		}

	}
	/// <summary>
	/// Loads every texture under Resources/Sprite/AnimalButtle on each call and takes entry
	/// userId-1 of what LoadAll returns.
	/// </summary>
	void SetAnimalTexture(int userId)
	{
		Texture2D[] animalSpriteArray = Resources.LoadAll<Texture2D>("Sprite/AnimalButtle");
		playerSprite.LoadPic(animalSpriteArray[userId-1]);

	}
	/// <summary>
	/// True only in the two animal scenes and only for a nonzero ID; ID 0 there takes the normal
	/// nickname and portrait path.
	/// </summary>
	bool IsAnimal(int userId)
	{
		string nowScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		string zeroOneSceneName = CommonConstants.SceneName.AnimalZeroOne.ToString();
		string crSceneName = CommonConstants.SceneName.AnimalStandardCR.ToString();
		if(nowScene == zeroOneSceneName || nowScene == crSceneName)
		{		
			if( userId == 0 ) {
				return false;
			}
			return true;

		}
		else
		{
			return false;
		}

	}
	/// <summary>
	/// Shows the default sprite for the ID first, then may replace it. A path containing
	/// default.png swaps in the database default portrait. Any other non-empty path loads that
	/// image. index selects which player's image path is read.
	/// </summary>
	void SetPlayerTexture (int userId, int index) {
		string userPortraitPath = GM.GJ.GetPlayer (index).PlayerEntiy.imagePass;
		playerSprite.LoadPic (defautPlayerSpriteArray[userId]);
		if ( !string.IsNullOrEmpty( userPortraitPath ) )
		{
			if ( userPortraitPath.Contains("default.png") )
			{
				playerSprite.LoadPic( GM.DBM.DefaultPortrait );
			}
			else
			{
				playerSprite.LoadPic( userPortraitPath, false );
			}
		}
	}
}
