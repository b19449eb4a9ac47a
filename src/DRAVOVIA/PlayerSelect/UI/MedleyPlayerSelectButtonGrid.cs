/*
 * Creates four player-select buttons from a Resources prefab on Awake. Refresh resets the global
 * player count to zero, then refreshes and deselects each of the first four children, and finally
 * lets the cork button recheck its state.
 */
using UnityEngine;

namespace DRAVOVIA.PlayerSelect.UI
{
    /// <summary>
    /// Medleyのプレイヤー全ボタンを管理するグリッドクラス
    /// </summary>
    public class MedleyPlayerSelectButtonGrid : MonoBehaviour
    {
        public int playerCount = 0;
        private void Awake()
        {
            GameObject buttonPrefab = Resources.Load<GameObject>("Prefabs/PlayerSelect/MedleyPlayerSelectButton");
            // Four buttons are created, matching the four children Refresh walks by index; fewer
            // children would make GetChild fail there.
            for (int i = 0; i < 4; i++)
            {
                NGUITools.AddChild(this.gameObject, buttonPrefab);
            }
        }

        /// <summary>
        /// グリッドの子オブジェクトのすべてを再表示する
        /// </summary>
        public void Refresh()
        {
            // Zeroed here because SelectReset removes selections from the list without
            // decrementing player_num.
            GBB.player_num = 0;

            for (int i = 0; i < 4; i++)
            {
                Transform buttonTransform = this.transform.GetChild(i);
                // 子供の一つ一つ。
                buttonTransform.gameObject.GetComponentInChildren<MedleyPlayerSelectButton>().Refresh();
                buttonTransform.gameObject.GetComponentInChildren<MedleyPlayerSelectButton>().SelectReset();
            }

            // Corkを表示するか判定
            MedleyCorkButton.instance.UpdateState();
        }

        /// <summary>
        /// プレイヤーを編隊に組み込むメソッド
        /// </summary>
        public void EntryPlayer(GameObject entryObject)
        {

        }

        /// <summary>
        /// 編隊からプレイヤーを除隊するメソッド
        /// </summary>
        public void CancelPlayer(GameObject cancelObject)
        {

        }
    }
}
