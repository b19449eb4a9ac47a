/*
 * Fills one player's slot on the animal medley result screen, choosing the player from the slot's
 * position in its parent UIGrid (grid index 0 is player 1, since GetPlayer takes index + 1). Start
 * sets the rank badge, the name and the portrait in turn. The portrait comes from the player's
 * image path when one exists; otherwise it comes from defautPlayerSpriteArray. Both entries of
 * that array are first replaced by the animal's win or lose texture when the player has no image
 * and the nickname lacks the localized guest label.
 */
using TeldaDor.NGUI;
using TeldaDor;
using UnityEngine;
using System;
using DRAVOVIA.Game;

public class AnimalMedleyResultPlayerWindow : MonoBehaviour
{

    #region Var

    public Texture2D[] defautPlayerSpriteArray;
    public UILabel playerNameLabel;
    public UISprite rankSprite;
    public GameObject[] items;

    public URLTexture player_Sprite;

    #endregion


    void Start()
    {
        var grid = GetComponentInParent<UIGrid>();
        var index = grid.GetIndex(transform);

        SetRankLabel(GM.GJ.GetPlayer(index + 1).Rank);
        GBPlayer chenk = GM.GJ.GetPlayer(index + 1);
        // For the second slot, items[0] takes items[1]'s current world position before items[1]
        // moves to local x -76; swapping these two steps would put items[0] on the new spot.
        if (index == 1)
        {
            items[0].gameObject.transform.position = items[1].gameObject.transform.position;
            items[1].gameObject.transform.localPosition = new Vector3(-76.0f, 0, 0);
        }

        var animalId = GM.GJ.GetConfigur<int>("animal_id");
        Texture2D defaultPsrite = Resources.Load<Texture2D>("Sprite/AnimalButtleResult/animal_" + animalId + "_lose");
        if (chenk.Rank == 1)
        {
            defaultPsrite = Resources.Load<Texture2D>("Sprite/AnimalButtleResult/animal_" + animalId + "_win");
        }
        if (chenk.PlayerEntiy.imagePass.Equals(string.Empty) && !chenk.PlayerEntiy.nickname.Contains(GM.DBM.CheckLanguageData("GUESTPLAYER")))
        {
            defautPlayerSpriteArray[0] = defaultPsrite;
            defautPlayerSpriteArray[1] = defaultPsrite;
        }

        SetNameLabel(GM.GJ.GetPlayer(index + 1).PlayerEntiy.nickname);
        SetPlayerTexture(index);

    }

    void SetPlayerTexture(int index)
    {
        if (!string.IsNullOrEmpty(GM.GJ.GetPlayer(index + 1).PlayerEntiy.imagePass)){
            player_Sprite.LoadPic(GM.GJ.GetPlayer(index + 1).PlayerEntiy.imagePass);
        }else
        {
            // The grid index picks the default entry, so slot 0 reads entry 0 and slot 1 reads
            // entry 1.
            player_Sprite.LoadPic(defautPlayerSpriteArray[index]);
        }
    }
    void SetNameLabel(string name)
    {
        playerNameLabel.text = name;
    }

    void SetRankLabel(int rank)
    {
        // With a single player the badge is hidden whatever the rank.
        if (GBB.player_num == 1)
        {
            rankSprite.gameObject.SetActive(false);
            return;
        }

        switch (rank)
        {
            case 1:
                rankSprite.spriteName = "win";
                break;
            case 2:
                rankSprite.spriteName = "second";
                break;
            case 3:
                rankSprite.spriteName = "third";
                break;
            case 4:
                rankSprite.spriteName = "fourth";
                break;
            default:
                rankSprite.gameObject.SetActive(false);
                break;
        }

        // This also runs after the default case has hidden the sprite; for ranks 1 to 4 it resizes
        // the sprite to its native pixel size.
        rankSprite.MakePixelPerfect();
    }
}
