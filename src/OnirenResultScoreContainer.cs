/*
 * Fills one player's panel on the result screen. Start takes this panel's position among the
 * children of the parent UIGrid and uses it as the index into both ResultManager's
 * OnirenResultArray and GBB.player_info, so the grid order must match the player order of those
 * arrays. The panel shows the score, a kept round count capped for display and labelled in
 * Japanese or English, a missed target list with duplicates removed, and a crown for the
 * first-ranked player when more than one played.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 得点の見方の各プレイヤーごとのクラス
/// </summary>
public class OnirenResultScoreContainer : MonoBehaviour
{
    public UILabel scoreLabel;                 // 得点
    public UILabel keepRoundCountLabel;        // 連続ラウンド数
    public UILabel failedTargetLabel;          // 失敗したターゲット一覧
    public GameObject crownObject;                      // 冠オブジェクト

    void Start()
    {
        UIGrid scoreWindowGrid = GetComponentInParent<UIGrid>();
        // Needs a UIGrid on an ancestor, and this transform must be one of that grid's children.
        int resultIndex = scoreWindowGrid.GetIndex(transform);

        OnirenResult result = MonoSingleton<ResultManager>.instance.OnirenResultArray[resultIndex];

        // 得点
        scoreLabel.text = result.Score.ToString();

        int keepRoundCount = result.KeepRoundCount;
        // Caps only the displayed number, so a count of 120 is shown as 99.
        if (keepRoundCount >= 100) {
            keepRoundCount = 99;
        }

        // 連続ラウンド数
        if (Application.systemLanguage == SystemLanguage.Japanese) {
            keepRoundCountLabel.text = "継続 ROUND 数 " + keepRoundCount;
        } else {
            keepRoundCountLabel.text = "KEEP ROUND COUNT " + keepRoundCount;
        }

        // ターゲットの重複をなくす
        List<string> deleteDuplicateFailedTargetList = new List<string>();
        // Keeps the order in which targets were first seen; for example S5, T20, S5 becomes S5,
        // T20.
        foreach (var target in result.FailedTargetList) {
            if (!deleteDuplicateFailedTargetList.Contains(target)) {
                deleteDuplicateFailedTargetList.Add(target);
            }
        }

        // 失敗したターゲット
        StringBuilder sb = new StringBuilder();
        sb.Append("MISS TARGET\n");

        // With five targets the text is the heading line, then "A.B.C." on one line and "D.E." on
        // the next. A count that is a multiple of three ends with a trailing newline.
        for (int i = 0; i < deleteDuplicateFailedTargetList.Count; i++) {
            var target = deleteDuplicateFailedTargetList[i];
            sb.Append(target);
            sb.Append(".");

            // 3個ごとに区切る
            if ((i + 1) % 3 == 0) {
                sb.Append("\n");
            }
        }

        failedTargetLabel.text = sb.ToString();

        Player_Info playerInfo = GBB.player_info[resultIndex];

        // 冠の表示
        if (GBB.player_num > 1) {
            ShowCrown(playerInfo);
        } else {
            // In a single-player game the crown is hidden regardless of the result order.
            crownObject.SetActive(false);
        }
    }

    void ShowCrown(Player_Info playerInfo)
    {
        if (playerInfo.result_order == 1) {
            crownObject.SetActive(true);
        } else {
            crownObject.SetActive(false);
        }
    }
}
