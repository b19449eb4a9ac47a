/*
 * A singleton over four selected-player frames. UpdateAllWindow fills frames in list order and
 * cancels the rest, then sets MedleyManager's team sizes from how many players are entered. In
 * doubles, frames 2 and 3 stay grey until more than two players are entered.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 選択されたプレイヤー4枠を管理するクラス
/// </summary>
public class MedleySelectedPlayerWindowGrid : MonoSingleton<MedleySelectedPlayerWindowGrid> {

    public GameObject[] _PlayerWindow = null;
    public bool _Doubles = false;

    /// <summary>
    /// Awake(初期化)処理
    /// Doublesグレー化
    /// </summary>
    public override void OnInitialize ()
    {
        // Doubles needs at least four entries in _PlayerWindow.
        if (this._Doubles)
        {
            this._PlayerWindow[2].GetComponentInChildren<UISprite>().color = Color.gray;
            this._PlayerWindow[3].GetComponentInChildren<UISprite>().color = Color.gray;
        }
	}

	/// <summary>
	/// 2人用：一人目２人目を再表示するメソッド
	/// </summary>
	public void Refresh () {
        // Only the first two frames are reset.
        this._PlayerWindow[0].GetComponentInChildren<MedleySelectedPlayerWindow>().Refresh();
        this._PlayerWindow[1].GetComponentInChildren<MedleySelectedPlayerWindow>().Refresh();
    }

    /// <summary>
    /// 選択されたプレイヤーを登録する
    /// </summary>
    /// <param name="entryPlayerList">プレイヤーのメインidのリスト</param>
    public void UpdateAllWindow(List<int> entryPlayerList)
    {
        for (int i = 0; i < this._PlayerWindow.Length; i++)
        {
            GameObject window = this._PlayerWindow[i];
            MedleySelectedPlayerWindow playerWindow = window.GetComponent<MedleySelectedPlayerWindow>();
            // Frame i shows the i-th entry, so removing a player shifts later entries into earlier
            // frames.
            if (i < entryPlayerList.Count)
            {
                // 登録されているのであれば表示する
                playerWindow.EntryPlayer(entryPlayerList[i]);
            }
            else
            {
                // 登録されていないのであれば削除する
                playerWindow.CancelPlayer();
            }
            // This block depends only on the list size, so every pass of the loop sets the same
            // values.
            if (entryPlayerList.Count > 2)
            {
                if (this._Doubles)
                {
                    this._PlayerWindow[2].GetComponentInChildren<UISprite>().color = Color.white;
                    this._PlayerWindow[3].GetComponentInChildren<UISprite>().color = Color.white;
                }
				MedleyManager.instance._TeamCount_A = 2;
				// Three players give team A 2 and team B 1; four give 2 and 2.
				if (entryPlayerList.Count == 3)
				{
					MedleyManager.instance._TeamCount_B = 1;
				}
				else
				{
					MedleyManager.instance._TeamCount_B = 2;
				}
            }
            else
            {
                if (this._Doubles)
                {
                    this._PlayerWindow[2].GetComponentInChildren<UISprite>().color = Color.gray;
                    this._PlayerWindow[3].GetComponentInChildren<UISprite>().color = Color.gray;
                }
				// Two or fewer players leave both team counts at 0.
				MedleyManager.instance._TeamCount_A = 0;
				MedleyManager.instance._TeamCount_B = 0;
            }
        } // for
    }
}
