/*
 * Shows one selected-player frame. Its index in the parent UIGrid sets the "Flame" sprite and
 * "Player n" label. EntryPlayer shows a user from GBB.user_info and writes that user's index into
 * GBB.player_info at the frame's index, and CancelPlayer hides the portrait and puts back a
 * placeholder name.
 */
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;

/// <summary>
/// プレイヤー枠を管理するクラス
/// </summary>
public class MedleySelectedPlayerWindow : MonoBehaviour
{
    public Texture2D[] guestSpriteArray = null;
    public UILabel playerNameLabel = null;
	public URLTexture _Portrait = null;
    private int mIndex;

	private string mImg;
    void Start()
    {
		Refresh();
    }

    /// <summary>
    /// プレイヤー枠を初期の状態に戻すメソッド
    /// </summary>
    public void Refresh()
    {
        UIGrid grid = this.GetComponentInParent<UIGrid>();
        // mIndex is set only here, so EntryPlayer and CancelPlayer depend on Refresh having run.
        this.mIndex = grid.GetIndex(this.transform);

		this._Portrait.gameObject.SetActive (false);

        this.SetNumberSprite();
    }

    /// <summary>
    /// プレイヤー枠にプレイヤーを表示するメソッド
    /// </summary>
    public void EntryPlayer(int userId)
    {

        // userId is a player-select slot index; it indexes both GBB.user_info and
        // guestSpriteArray.
        User_Info userInfo = GBB.user_info[userId];

        // Global書き換え(GBB)
        GBB.player_info[this.mIndex].user_id = userId;
      
        if (!string.IsNullOrEmpty(userInfo.img))
        {
			// mImg remembers the last path loaded, so entering the same user again skips the
			// reload; the texture is cleared only when the path changes.
			if(!userInfo.img.Equals(this.mImg))
			{
				this._Portrait.Photo.mainTexture = null;
				if (userInfo.img.Contains("default.png"))
				{
					this._Portrait.LoadPic(GM.DBM.DefaultPortrait);
				}
				else
				{
					this._Portrait.LoadPic(userInfo.img);
				}
				this.mImg = userInfo.img;
			}

        }
        else
        {
            // A user with no image gets the guest sprite for its slot, and mImg is reset so a
            // later real path will load again.
            this._Portrait.LoadPic(this.guestSpriteArray[userId]);
            this.mImg = string.Empty;
        }

        this.playerNameLabel.text = userInfo.name;
		this._Portrait.gameObject.SetActive (true);
    }

    /// <summary>
    /// プレイヤー枠からプレイヤーを削除する
    /// </summary>
    public void CancelPlayer()
    {
		this._Portrait.gameObject.SetActive(false);
        this.playerNameLabel.text = "Player" + (this.mIndex + 1);
    }

    /// <summary>
    /// ナンバー画像の設定をする
    /// </summary>
    private void SetNumberSprite()
    {
        // One-based, so index 0 gives "Flame1" and "Player 1".
        int number = this.mIndex + 1;
        this.GetComponentInChildren<PlayerNumberSprite>().spriteName = "Flame" + number;
        this.GetComponentInChildren<UILabel>().text = "Player " + number;
    }
}
