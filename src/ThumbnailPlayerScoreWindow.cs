/*
 * Fills in a player's name and picture from the window's position in its parent grid, where grid
 * index 0 shows player 1.
 */
using TeldaDor;
using UnityEngine;

public class ThumbnailPlayerScoreWindow : PlayerScoreWindowBase
{
    public UILabel playerNameLabel;
    public TeldaDor.NGUI.URLTexture playerSprite;

    public Texture2D[] defaultSpriteArray;

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        SetBackGround();

        UIGrid individuaScoreGrid = GetComponentInParent<UIGrid>();
        int   gridIndex = individuaScoreGrid.GetIndex( this.transform );
        PlayerEntity entity = GM.GJ.GetPlayer( gridIndex + 1 ).PlayerEntiy;
        playerNameLabel.text = entity.nickname;
        // A default texture chosen by entryPlayerId is loaded first, then replaced by the stored
        // image when imagePass is set.
        playerSprite.LoadPic( defaultSpriteArray[ entity.entryPlayerId ] );
        if( !string.IsNullOrEmpty( entity.imagePass ) )
        {
            playerSprite.LoadPic( entity.imagePass, false, -1 );
        }
    }

}
