/*
 * Fills one player's row on the HalfIt result screen. SetScore takes the row's position in the
 * parent UIGrid, adds one to get the player number, and uses that number for the award counts and
 * the rank. Award names and counts are stored in two 16-slot arrays indexed by award id. ShowAward
 * then spawns one cell for each filled slot, and the award grid is repositioned. The crown is
 * shown only for rank 1, and only when there is more than one player.
 */
using UnityEngine;
using static TeldaDor.GM;
using DRAVOVIA.Game.HalfIt;

namespace DRAVOVIA.Game.UI.HalfIt
{
    public class HalfItResultScoreItem : BaseGameResultScoreItem
    {
        public UILabel scoreLabel;
        public UILabel pprLabel;
        public UIGrid awardGrid;
        public GameObject awardCellPrefab;
        public GameObject crownObject;

        /// <summary>
        /// Both arrays are indexed by award id; a null name slot means that award is not shown.
        /// </summary>
        string[] awardNameArray = new string[16];
        string[] awardCountArray = new string[16];

        /// <summary>
        /// Maps award id to its display text; index 0 holds "-".
        /// </summary>
        static string[] awardNameType = { "-", "3 IN THE BLACK", "TON80", "3 IN A BED", "WHITE HORSE", "HAT TRICK", "HIGH TON", "LOW TON", "D BULL", "S BULL", "9COUNT", "8COUNT", "7COUNT", "6COUNT", "5COUNT" };
        
        void Start()
        {
        }
        public override void Init(GBPlayer player)
        {

        }


        public void SetScore(HalfItGBPlayer player)
        {
            //Grid 第几个

            UIGrid grid = GetComponentInParent<UIGrid>();
            // The row's sibling index in the grid stands in for the player, so grid order must
            // match player order: row 0 is player 1.
            int gridIndex = grid.GetIndex(this.transform);

            scoreLabel.text = player.Score.ToString();
            // The "F" format gives two decimals, but a NaN value formats as the text "NaN", which
            // the next check replaces with "0.00".
            pprLabel.text = player.MPRPersent.ToString("F");

            //トリッキーなコードですが、小数第二位まで表示されるので
            //暫定的な処置です
            if (pprLabel.text == "NaN")
            {
                pprLabel.text = "0.00";
            }

            // The controller's award counts are keyed by award id and passed through AddAward,
            // which fills the slot arrays.
            var shotCounts = GJ.GameCtl.GUI.Award.GetAllAwardCounts(gridIndex + 1);
            foreach (var item in shotCounts)
            {
                AddAward(item.Key, item.Value);
            }
            ShowAward();
            awardGrid.Reposition();



            // With one player the crown is always hidden, whatever the rank.
            if (GJ.PlayerCount == 1)
            {
                crownObject.SetActive(false);
            }
            else
            {
                ShowCrown(GJ.GetPlayer(gridIndex + 1).GBResult.Rank);
            }

        }

        void AddAward(int award, int count)
        {
            Log.i("award" + award + "count" + count);

            // Award ids 8 and 9 and any zero count are skipped, which leaves their slots null so
            // ShowAward passes over them.
            if (award == 9 || award == 8 || count == 0)
            {
                return;
            }
            this.awardNameArray[award] = awardNameType[award].ToString();

            this.awardCountArray[award] = count.ToString();
        }

        void ShowAward()
        {
            // Walks the slots in id order, so cells appear sorted by award id rather than in the
            // order the dictionary returned them.
            for (int i = 0; i < 16; i++)
            {
                if (awardNameArray[i] == null)
                {
                    continue;
                }
                GameObject obj = NGUITools.AddChild(awardGrid.gameObject, awardCellPrefab);
                ResultAwardCell cell = obj.GetComponent<ResultAwardCell>();
                Log.i("award" + awardNameArray[i] + "count" + awardCountArray[i]);
                cell.Title = awardNameArray[i];
                cell.Score = awardCountArray[i];
            }
        }

        void ShowCrown(int result)
        {
            if (result == 1)
            {
                crownObject.SetActive(true);
            }
            else
            {
                crownObject.SetActive(false);
            }
            
        }

    }
}
