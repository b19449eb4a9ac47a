/*
 * Owns the eight-cell round score strip shown during play. Awake places the strip, builds eight
 * cells from the prefab under the grid, and slides the strip in from x -700. Callers address cells
 * with 1-based round numbers from 1 to 8 and 1-based dart numbers from 1 to 3, which are turned
 * into array indexes here. Each draw also updates the round label grid with OnirenRoundManager's
 * current round.
 */
using UnityEngine;

/// <summary>
/// オニレンのラウンド得点部クラス
/// </summary>
public class OnirenRoundScoreContainer : MonoBehaviour
{
    public GameObject onirenRoundScoreCellPrefab;   // 1ラウンドの得点部
    public UIGrid roundScoreGrid;                   // ラウンド得点部の管理

    OnirenRoundScoreCell[] mScoreCellArray;         // 個々のスコアセル管理
    RoundLabelGrid mRoundLabelGrid;                 // ラウンド数の表示配置管理

    /// <summary>
    /// Both slides last 0.2 seconds, use local x -700 as their far end, and move linearly.
    /// </summary>
    const float FrameInDuration = 0.2f;
    const float FrameOutDuration = 0.2f;
    const int FrameInPositionX = -700;
    const int FrameOutPositionX = -700;

    void Awake()
    {
        // FrameIn animates from x -700 to this x, so the position must be set before it runs.
        transform.localPosition = new Vector3(-420, 70, 0);
        mRoundLabelGrid = GetComponentInChildren<RoundLabelGrid>();

        CreateScoreGrid();
        FrameIn();
    }

    /// <summary>
    /// ラウンド得点部を消す演出
    /// </summary>
    public void PlayFrameOutAnimation()
    {
        iTween.MoveTo(
            gameObject, iTween.Hash(
                "x", FrameOutPositionX,
                "time", FrameOutDuration, 
                "islocal", true, 
                "easetype", iTween.EaseType.linear
            )
        );
    }

    /// <summary>
    /// 全てのラウンドのスプライトをクリアする
    /// </summary>
    public void ClearAllSprite()
    {
        foreach (var cell in mScoreCellArray) {
            cell.ClearAllSprite();
        }
    }

    /// <summary>
    /// 現在のラウンド結果をクリアする
    /// </summary>
    public void ClearSprite(int roundCount)
    {
        // roundCount is 1-based, and callers pass the round capped at 8. A value of 0 or above 8
        // falls outside the array.
        mScoreCellArray[roundCount - 1].ClearAllSprite();
    }

    public string RoundCountText {
        set {
            // Looks up the RoundCountLabel child on every assignment. The property can only be
            // written.
            GetComponentInChildren<RoundCountLabel>().RoundCountText = value;
        }
    }

    /// <summary>
    /// 1投ずつの得点結果を設定する
    /// </summary>
    /// <param name='round'>何ラウンド目か</param>
    /// <param name='throwNumber'>何投目か</param>
    /// <param name='shotResult'>ショットの得点</param>
    public void SetShotScore(int round, int throwNumber, Oniren.ShotResult shotResult)
    {
        mRoundLabelGrid.UpdateRoundCount(MonoSingleton<OnirenRoundManager>.instance.CurrentRoundCount);

        // Round 3, dart 2 goes to cell index 2, mark index 1.
        int cellIndex = round - 1;
        int throwDartsIndex = throwNumber - 1;
        mScoreCellArray[cellIndex].SetResultSprite(throwDartsIndex, shotResult);
    }

    /// <summary>
    /// ラウンドの勝敗を確定する
    /// </summary>
    public void SetTotalResult(int round, Oniren.TotalResult totalResult)
    {
        // Excellent has no image of its own, so the strip shows it as Clear; OnirenRoundManager's
        // history still keeps Excellent.
        if (totalResult == Oniren.TotalResult.Excellent)
        {
            totalResult = Oniren.TotalResult.Clear;
        }

        mRoundLabelGrid.UpdateRoundCount(MonoSingleton<OnirenRoundManager>.instance.CurrentRoundCount);

        int cellIndex = round - 1;
        mScoreCellArray[cellIndex].SetTotalResultSprite(totalResult);
    }

    void CreateScoreGrid()
    {
        mScoreCellArray = new OnirenRoundScoreCell[8];

        for (int i = 0; i < 8; i++) {
            // Cells are added in order under roundScoreGrid, so array index 0 is round 1.
            GameObject cellObject = NGUITools.AddChild(roundScoreGrid.gameObject, onirenRoundScoreCellPrefab);
            mScoreCellArray[i] = cellObject.GetComponent<OnirenRoundScoreCell>();
        }
    }

    void FrameIn()
    {
        iTween.MoveFrom(
            gameObject, iTween.Hash(
                "x", FrameInPositionX,
                "time", FrameInDuration,
                "islocal", true,
                "easetype", iTween.EaseType.linear
            )
        );
    }
}
