/*
 * Fills the result panel for one doubles team. The panel's grid index picks the first player
 * through GetPlayer(index+1) and the partner through GetPlayer(index+3) when the player count
 * reaches that number. Start sets the rank sprite from the first player's rank, writes both names,
 * hides the animal sprite and loads portraits from the image path or the shared default portrait.
 * SetPlayerTexture then runs last and issues another load for the first portrait.
 */
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;

/// <summary>
/// Medleyのリザルトで使用するプレイヤーウィンドウを管理するクラス
/// </summary>
public class MedleyDoublesResultPlayerwindow : MonoBehaviour
{
	public Texture2D[] defautPlayerSpriteArray;
    public UILabel[] playerNameLabel = null;
    public UI2DSprite animalsprite = null;
    public UISprite rankSprite = null;
    public GameObject[] items = null;
    public URLTexture[] player_Sprite = null;
    private void Start()
    {
        // チーム判定
        UIGrid parentGrid = this.GetComponentInParent<UIGrid>();
        // The grid index serves as both the team index and the player index. Names come from
        // GetPlayer(index+1) and GetPlayer(index+3), so index 1 shows players 2 and 4; with three
        // players the second team has no partner.
        int playerId = parentGrid.GetIndex(this.transform);
        Player_Info playerInfo = GBB.player_info[playerId];

        // rank表示
        this.SetRankLabel(GM.GJ.GetPlayer(playerId + 1).Rank);
        // For the second panel, item 0 is moved to item 1's world position and item 1 to a local x
        // of -76.
        if (playerId == 1)
        {
            // プレイヤーの画像をプレイヤー1の位置に移動
            items[0].gameObject.transform.position = items[1].gameObject.transform.position;
            // プレイヤー2を中央に移す
            items[1].gameObject.transform.localPosition = new Vector3(-76.0f,0.0f,0.0f);
        }
        // With three players, index 0 gives 3 <= 3 so it has a partner, and index 1 gives 4 <= 3
        // so the partner name is empty and its portrait is left unloaded.
        bool hasPartner = playerId + 3 <= GM.GJ.PlayerCount;
        this.SetNameLabel(GM.GJ.GetPlayer(playerId + 1).PlayerEntiy.nickname, hasPartner ? GM.GJ.GetPlayer(playerId + 3).PlayerEntiy.nickname : string.Empty);

        // 動物の画像を非表示にする
        this.animalsprite.gameObject.SetActive(false);

        // プレイヤー名を設定する
        this.GetComponentInChildren<UILabel>().text = GM.GJ.GetPlayer(playerId + 1).PlayerEntiy.nickname;

		// プレイヤー画像
        // URLの場合に画像が取れない場合があるため、チェックを行います。
        if (GM.GJ.GetPlayer(playerId + 1).PlayerEntiy.imagePass.Contains("default.png"))
        {
            // DefaultImageを取る。
            this.player_Sprite[0].LoadPic(GM.DBM.DefaultPortrait);
            // The default check looks only at the first player's path, yet both portrait slots get
            // the default image.
            this.player_Sprite[1].LoadPic(GM.DBM.DefaultPortrait);
        }
        else
        {
            // Webから取る。
            this.player_Sprite[0].LoadPic(GM.GJ.GetPlayer(playerId + 1).PlayerEntiy.imagePass);
            if (hasPartner)
            {
                this.player_Sprite[1].LoadPic(GM.GJ.GetPlayer(playerId + 3).PlayerEntiy.imagePass);
            }
        }
		this.SetPlayerTexture(playerId);
	}

    /// <summary>
    /// プレイヤーの画像を設定する
    /// </summary>
    /// <param name="index">プレイヤーの位置</param>
    private void SetPlayerTexture(int index)
    {
        // An empty path falls back to defautPlayerSpriteArray at the panel index, so the array
        // needs an entry for each panel index used.
        if (!string.IsNullOrEmpty(GM.GJ.GetPlayer(index + 1).PlayerEntiy.imagePass))
        {
            this.player_Sprite[0].LoadPic(GM.GJ.GetPlayer(index + 1).PlayerEntiy.imagePass);
        }
        else
        {
            this.player_Sprite[0].LoadPic(this.defautPlayerSpriteArray[index]);
        }
    }

    /// <summary>
    /// プレイヤーの名前を設定する
    /// </summary>
    /// <param name="name1">プレイヤー名1</param>
    /// <param name="name2">プレイヤー名2</param>
    private void SetNameLabel(string name1, string name2)
    {
        this.playerNameLabel[0].text = name1;
        this.playerNameLabel[1].text = name2;
    }

    /// <summary>
    /// プレイヤーの順位を設定する
    /// </summary>
    private void SetRankLabel(int rank)
    {
        // CounterPlayer
        if (GBB.player_num == 1)
        {
            // With one player the rank sprite is hidden and no sprite name is set.
            this.rankSprite.gameObject.SetActive(false);
            return;
        }

        // Ranks 1 to 4 map to the four sprite names; any other rank, such as 0, hides the sprite.
        switch (rank)
        {
            case 1:
                this.rankSprite.spriteName = "win";
                break;
            case 2:
                this.rankSprite.spriteName = "second";
                break;
            case 3:
                this.rankSprite.spriteName = "third";
                break;
            case 4:
                this.rankSprite.spriteName = "fourth";
                break;
            default:
                this.rankSprite.gameObject.SetActive(false);
                break;
        }
        // Resizes the sprite to the native size of the chosen sprite name.
        this.rankSprite.MakePixelPerfect();
    }
}
