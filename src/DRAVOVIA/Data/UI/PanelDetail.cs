/*
 * Tints this object's Image according to the title text shown on the linked StatsUILayer.
 */
using UnityEngine;
using UnityEngine.UI;
using DRAVOVIA.Data.UI;
using DRAVOVIA.Data;

namespace DRAVOVIA.Data.UI
{
    //戦績明細パネル
    public class PanelDetail : MonoBehaviour
    {
        public StatsUILayer _StatsUILayer;

        public void ListBgChange()
        {
            Log.i(_StatsUILayer._TxtTitle.text + "タイトル");
            // Exact text match: "100% STATS" gives the blue tint (69, 73, 255), any other title
            // gives (180, 116, 223).
            if (_StatsUILayer._TxtTitle.text == "100% STATS")
            {
                GetComponent<Image>().color = new Color(69/255f, 73/255f, 1/1f);
            }
            else
            {
                GetComponent<Image>().color = new Color(180 / 255f, 116 / 255f, 223 / 255f);
            }


        }
    }
}
