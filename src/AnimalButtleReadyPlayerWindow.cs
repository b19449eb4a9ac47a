/*
 * Shows the human player's name and picture on the animal battle ready screen, and lets the ready
 * manager mark this player as throwing first.
 */
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;

public class AnimalButtleReadyPlayerWindow : MonoSingleton<AnimalButtleReadyPlayerWindow> {

	public GameObject batFirstLabelObject;
	public GameObject activeFrameObject;
	public Texture2D defautPlayerSpriteArray;

	public UILabel playerNameLabel;
	public URLTexture playerSprite;


	/// <summary>
	/// Starts with both first-throw markers hidden. If player 1's nickname equals the localized
	/// name of the configured animal (animal_id indexes the localize array from 1), the players
	/// list is reversed so the human is shown. An empty nickname shows as Guest. The default
	/// texture loads first and is replaced only when an image path is set.
	/// </summary>
	void Awake(){
		batFirstLabelObject.SetActive (false);
		activeFrameObject.SetActive (false);

		PlayerEntity initPlayer = new PlayerEntity(string.Empty, string.Empty, string.Empty);
		PlayerEntity mainPlayer = GM.GJ.GetPlayer (1).PlayerEntiy;

        int animalId = GM.GJ.GetConfigur<int>("animal_id");
        string animalKey = CommonConstants.ANIMAL_LOCALIZE_ARRAY[animalId-1];
        string animalName = GM.DBM.CheckLanguageData(animalKey);

        string mainPlayerNickname = mainPlayer.nickname;
        if(mainPlayerNickname.Equals(animalName)) {
            GM.GJ.PlayersList.Reverse();
            mainPlayer = GM.GJ.GetPlayer(1).PlayerEntiy;
        }

        playerNameLabel.text = mainPlayer.nickname;


        if (mainPlayer.nickname.Equals (string.Empty)) {
            playerNameLabel.text = "Guest";
        }

        playerSprite.LoadPic (defautPlayerSpriteArray);

		if (!string.IsNullOrEmpty (mainPlayer.imagePass)) {
			playerSprite.LoadPic (mainPlayer.imagePass);
		}

	}

	/// <summary>
	/// Write-only; the label and the frame are always shown or hidden together.
	/// </summary>
	public bool First{
		set {
			batFirstLabelObject.SetActive (value);
			activeFrameObject.SetActive (value);
		}
	}
}
