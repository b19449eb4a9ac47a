/*
 * Fills a single match-up panel for a one-based player ID with that player's nickname and
 * portrait. SetPlayerTexture first loads the default sprite indexed by entryPlayerId and then, if
 * the player has an image path, loads that path. CreateEmptyWindow blanks the name and clears
 * Photo.
 */
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;

/// <summary>
/// Medleyのシングル時のマッチアップに表示するウィンドウを管理するクラス
/// </summary>
public class MedleySingleMatchUpWindow : MonoBehaviour
{
    public Texture2D[] defautPlayerSpriteArray = null;
    public URLTexture playerSprite = null;
    public UILabel playerNameLabel = null;

    /// <summary>
    /// ウィンドウを作成する。
    /// </summary>
    /// <param name="playerId">PlayerID</param>
    public void CreateWindow(int playerId)
    {
        int userId = GM.GJ.GetPlayer(playerId).PlayerEntiy.entryPlayerId;
        this.playerNameLabel.text = GM.GJ.GetPlayer(playerId).PlayerEntiy.nickname;
        this.SetPlayerTexture(userId, playerId);
    }

    /// <summary>
    /// 空のウィンドウを作る
    /// </summary>
    public void CreateEmptyWindow()
    {
        this.playerNameLabel.text = string.Empty;
        this.playerSprite.Photo = null;
    }

    /// <summary>
    /// プレイヤーの画像を設定する
    /// </summary>
    /// <param name="userId">プレイヤーのUserテーブルのID</param>
    private void SetPlayerTexture(int userId, int playerId)
    {
        // entryPlayerId indexes the array directly, so it has to be in range even when an image
        // path exists.
        this.playerSprite.LoadPic(this.defautPlayerSpriteArray[userId]);
        if (!string.IsNullOrEmpty(GM.GJ.GetPlayer(playerId).PlayerEntiy.imagePass))
        {
            this.playerSprite.LoadPic(GM.GJ.GetPlayer(playerId).PlayerEntiy.imagePass);
        }
    }
}
