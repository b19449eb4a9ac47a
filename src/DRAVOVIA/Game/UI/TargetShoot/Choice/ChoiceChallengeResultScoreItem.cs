/*
 * Fills one row of the result grid. The row shows a round-clear or failed label, the area name,
 * the hit percentage, a combo count, award cells and a rank crown. The row's position in its
 * parent UIGrid, plus one, selects whose award counts are read, while hit and combo figures come
 * from the player passed to Init. AddAward stores names and counts in two 16-slot arrays indexed
 * by award code, and ShowAward then spawns one cell per filled slot in ascending code order.
 */
using static GBEntities;
using DRAVOVIA.Game.TargetShoot;
using UnityEngine;
using TeldaDor;


namespace DRAVOVIA.Game.UI.TargetShoot.Choice
{
    public class ChoiceChallengeResultScoreItem : BaseGameResultScoreItem
    {
        public UILabel roundCountLabel;
        public GameObject clearLabel;
        public GameObject failedLabel;

        public UIGrid awardGrid;
        public GameObject awardCellPrefab;

        /// <summary>
        /// Slot index is the award code; a null slot means no cell is created for that code.
        /// </summary>
        private string[] awardNameArray = new string[16];
        private string[] awardCountArray = new string[16];
        private static string[] awardNameType = 
    {
        "-","3 IN THE BLACK","TON80","3 IN A BED","WHITE HORSE","HAT TRICK","HIGH TON","LOW TON","D BULL","S BULL","9COUNT","8COUNT","7COUNT","6COUNT","5COUNT"
    };

        public GameObject crownObject;
        public UILabel hitAreaLabel;//ヒットエリア
        public UILabel[] hitPLabel = new UILabel[2];//ＨＩＴ％ , ＨＩＴ％の詳細

        void Start()
        {
        }

        public override void Init(GBPlayer player)
        {
            UIGrid resultgrid = GetComponentInParent<UIGrid>();

            int round = GM.GJ.CurrentRound;
            // Zero-based row position; index + 1 is used as the player number when reading award
            // counts.
            int index = resultgrid.GetIndex(this.transform);
            if (GM.GJ.GameCtl.GetComponent<TargetShoot_GameConctrollor>().AllClear)
            {
                // On a clear, only the round label text changes; the clear and failed objects keep
                // their scene state.
                roundCountLabel.text = round.ToString() + "R CLEAR";
                //結果表示の場合は 〇R Clearを表示させるので親のremovedを作動しないように
            }
            else
            {
                clearLabel.SetActive(false);
                failedLabel.SetActive(true);
            }

            hitAreaLabel.text = GM.DBM.AreaName; //エリアネームだけ表示させれば十分

            int total_count = player.GetThrowCount();
            int hit_count = player.GetKeyCount(GM.GJ.GetAreaName(GM.DBM.AreaKey));
            //％の算出方法はヒット÷投てき数＝ヒットした％
            float HitP = total_count > 0 ? (float)hit_count / (float)total_count * 100 : 0;

            //四捨五入する小数点一位まで
            HitP = Mathf.Round(HitP * 10) / 10;
            hitPLabel[0].text = HitP.ToString("#.0") + "%";

            //額が0の時を考慮
            if (HitP == 0)
            {
                // The "#.0" format prints zero as ".0", so the zero case is rewritten explicitly.
                hitPLabel[0].text = "0.0%";
            }

            // The displayed combo is the value from GetKeyComboCount plus one.
            int comboCount = player.GetKeyComboCount(GM.GJ.GetAreaName(GM.DBM.AreaKey)) + 1;



            hitPLabel[1].text = comboCount.ToString();

            foreach (var awardData in GM.GJ.GameCtl.GUI.Award.GetAllAwardCounts(index + 1))
            {
                AddAward(awardData.Key, awardData.Value);
            }

            Log.i("PLAERANK" + GM.GJ.CurrentPlayerIndex);
            // Shows the crown by rank only with more than one player.
            if (GM.GJ.PlayerCount > 1)
            {
                ShowCrown(player.Rank);
            }
            else
            {
                crownObject.SetActive(false);
            }

            ShowAward();

        }

        private void AddAward(int award, int count)
        {
            Log.i("award" + award + "count" + count);

            //0は出力させない
            if (award == 9 || award == 8 || count == 0)
            {
                return;
            }
            awardNameArray[award] = awardNameType[award];
            awardCountArray[award] = count.ToString();
        }

        private void ShowAward()
        {
            // Walking codes upward makes the award cells appear in code order.
            for (int i = 0; i < 16; i++)
            {
                if (awardNameArray[i] == null)
                {
                    continue;
                }
                GameObject awardObject = NGUITools.AddChild(awardGrid.gameObject, awardCellPrefab);
                ResultAwardCell awardCell = awardObject.GetComponent<ResultAwardCell>();
                Log.i("award" + awardNameArray[i] + "count" + awardCountArray[i]);
                awardCell.Title = awardNameArray[i];
                awardCell.Score = awardCountArray[i];
            }
        }

        private void ShowCrown(int result)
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
