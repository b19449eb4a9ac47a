/*
 * Shows a two-column table of score items. Start requests score data with netDataCallback as its
 * handler. The callback refreshes the player header, sizes the grid to the number of scores,
 * removes old rows and clones the template once per score.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldaDor;

namespace DRAVOVIA.Data.UI
{
    public class ScoreUILayer : AirPanel
    {
        public GameObject TableContent;
        public GameObject TemplateItemLayer;
        public PlayerHeadLayer PlayerHeadLayer;

        public RectTransform PanelList;

        public ScoreUILayer() { }
        void Start()
        {
            showData();
        }

        public override void GoBack()
        {
            // Unlike the ranking layer, this does not call base.GoBack and only backs out of the
            // hosting MyData page.
            GM.PM.GetPage<Panel_MyData_Base>().GoBack();
        }

        public void showData()
        {
            PlayDataNetManager.Instance.requestScoreData(netDataCallback);
        }

        private void netDataCallback()
        {
            PlayerHeadLayer.showData();
            // Two cells per row at 60 units each; an odd last item gets its own row, so 5
            // scores give (5 + 1) / 2 * 60 = 180.
            int midHeight = (PlayDataNetManager.Instance.ScoreData.Scores.Count + 1) / 2 * 60;

            RectTransform table = TableContent.GetComponent<RectTransform>();

            var gridLayoutGroup = TableContent.GetComponent<UnityEngine.UI.GridLayoutGroup>();
            // Dividing the width by 2.05 fits two cells per row with a small gap: a 410-wide table
            // gives 200-wide cells.
            gridLayoutGroup.cellSize = new Vector2(table.rect.width / 2.05f, 57);
            if (table != null)
            {
                table.sizeDelta = new Vector2(0, midHeight);
            }

            // Destroy takes effect at the end of the frame, so childCount stays fixed and indexing
            // reaches every old row while the new clones are added beside them.
            for (int i = 0; i < TableContent.transform.childCount; i++)
            {
                GameObject tempObj = TableContent.transform.GetChild(i).gameObject;
                Destroy(tempObj);
            }
            foreach (ScoreFormatData scoreData in PlayDataNetManager.Instance.ScoreData.Scores)
            {
                GameObject itemObj = Instantiate(TemplateItemLayer);
                itemObj.transform.SetParent(TableContent.transform, false);
                itemObj.name = "item" + scoreData.scoreType;
                ScoreItemLayer itemLayer = itemObj.GetComponent<ScoreItemLayer>();
                if(itemLayer)
                {
                    itemLayer.showData(scoreData);
                }
            }
        }
    }
}
