/*
 * One round's cell in the score strip, with three mark sprites for the darts and one sprite for
 * the round result. Awake takes the first three children of the shot grid as the mark sprites, so
 * the prefab needs at least three children that carry a UISprite. SetTotalResultSprite replaces
 * the marks with the result image.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// オニレンのラウンド得点部の1つのセル
/// </summary>
public class OnirenRoundScoreCell : MonoBehaviour
{
    /// <summary>
    /// プレイヤー合計得点の勝敗セル
    /// </summary>
    public UISprite totalResultSprite;

    /// <summary>
    /// ○×スプライトが入るグリッド
    /// </summary>
    public UIGrid shotResultGrid;

    UISprite[] mShotResultSpriteArray;

    void Awake()
    {
        // 初期化
        mShotResultSpriteArray = new UISprite[3];

        List<Transform> childGridList = shotResultGrid.GetChildList();
        for (int i = 0; i < 3; i++) {
            mShotResultSpriteArray[i] = childGridList[i].GetComponent<UISprite>();
        }

        ClearAllSprite();
    }

    public void ClearAllSprite()
    {
        totalResultSprite.spriteName = string.Empty;

        foreach (var result in mShotResultSpriteArray) {
            result.spriteName = string.Empty;
        }
    }

    public void SetResultSprite(int index, Oniren.ShotResult shotResult)
    {
        // Index is 0 to 2 for darts 1 to 3. Values other than Success and Fail leave the sprite
        // unchanged.
        switch (shotResult)
        {
            case Oniren.ShotResult.Success:
                mShotResultSpriteArray[index].spriteName = "oniren_circle";
                break;

            case Oniren.ShotResult.Fail:
                mShotResultSpriteArray[index].spriteName = "oniren_cross";
                break;
        }
    }

    /// <summary>
    /// ラウンドの勝敗スプライトを表示する。
    /// </summary>
    public void SetTotalResultSprite(Oniren.TotalResult totalResult)
    {
        // ショット結果セルをクリアする
        foreach (var result in mShotResultSpriteArray) {
            result.spriteName = string.Empty;
        }

        // Only Clear and Miss have images. OnirenRoundScoreContainer turns Excellent into Clear
        // before calling, and any other value leaves the previous result sprite in place.
        switch (totalResult)
        {
            case Oniren.TotalResult.Clear:
                totalResultSprite.spriteName = "oniren_clear";
                break;

            case Oniren.TotalResult.Miss:
                totalResultSprite.spriteName = "oniren_miss";
                break;
        }

        totalResultSprite.MakePixelPerfect();
    }
}
