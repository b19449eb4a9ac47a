/*
 * Keeps a singleton list of selected player-select slot indices in the order they were chosen.
 * Each add or remove pushes the whole list to MedleySelectedPlayerWindowGrid, so the
 * selected-player frames show entries in that order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Medleのプレイヤー（プレイヤーリスト）を管理するクラス
/// </summary>
public class MedleyPlayerListContainer : MonoSingleton<MedleyPlayerListContainer>
{
    // Playerテーブル
    private List<int> mEntryUserIdList = null;

    /// <summary>
    /// 初期化
    /// </summary>
    public override void OnInitialize()
    {
        this.mEntryUserIdList = new List<int>();
    }

    /// <summary>
    /// プレイヤーを登録する
    /// </summary>
    /// <param name="item"></param>
    public void AddPlayer(int item)
    {
        // There is no duplicate check, so an index added twice appears twice.
        this.mEntryUserIdList.Add(item);

        // UIGridを更新
        MedleySelectedPlayerWindowGrid.instance.UpdateAllWindow(this.mEntryUserIdList);
    }

    public void RemovePlayer(int item)
    {
        // List.Remove drops only the first match and does nothing when the index is absent.
        this.mEntryUserIdList.Remove(item);

        // UIGridを更新
        MedleySelectedPlayerWindowGrid.instance.UpdateAllWindow(this.mEntryUserIdList);
    }

    /// <summary>
    /// 登録されているuser_id一覧を取得する
    /// </summary>
    /// <returns>登録されているuser_idのリスト</returns>
    public List<int> EntryUserIdList
    {
        get
        {
            // Returns the live list, so changes made by callers affect this container directly.
            return this.mEntryUserIdList;
        }
    }
}
