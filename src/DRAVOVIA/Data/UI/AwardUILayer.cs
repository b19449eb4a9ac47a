/*
 * Shows award counts per period as animated bars, with a list view as the alternative. Start wires
 * the four buttons and requests award data, and the callback opens the week view. Switching period
 * fills the totals, resets the bars and runs a 1.5 second iTween from 0 to 1 whose updates grow
 * each bar towards its own target. The list view is filled once from the same AwardDatas. The
 * disabled button marks the current view.
 */
using UnityEngine;
using UnityEngine.UI;
namespace DRAVOVIA.Data.UI
{
    public class AwardUILayer : TeldaDor.AirPanel
    {
        public Button BtnList;
        public Button BtnToday;
        public Button BtnWeek;
        public Button BtnMonth;
        public Sprite SpriteBtnSelectBg;
        public Sprite SpriteBtnSelectNormalBg;
        public Text[] TextValues;
        public Image[] ImageBars;
        public GameObject BarPanel;
        public RectTransform BarList;
        public GameObject ListPanel;
        public PlayerHeadLayer PlayerHeadLayer;

        private AwardTag currentTag;
        private bool initListed;

        public RectTransform _LeftListContainer;
        public RectTransform _RightListContainer;

        public Transform[] _AwardItem;


        void Start()
        {
            BtnToday.onClick.AddListener(onBtnTodayClick);
            BtnWeek.onClick.AddListener(onBtnWeekClick);
            BtnMonth.onClick.AddListener(onBtnMonthClick);
            BtnList.onClick.AddListener(onBtnListClick);

            showData();
        }

        public override void GoBack()
        {
            base.GoBack();
            TeldaDor.GM.PM.GetPage<Panel_MyData_Base>().GoBack();
        }
        public void showData()
        {
            this.PlayerHeadLayer.showData();
            if (PrefsUtil.IphoneXSupported)
            {
                BarList.offsetMax = new Vector2(0, 92);
            }
            PlayDataNetManager.Instance.requestAwardData(netDataCallback);
        }

        private void netDataCallback()
        {
            onBtnClick(AwardTag.WEEK);
        }

        private void onBtnTodayClick()
        {
            onBtnClick(AwardTag.TODAY);
        }
        private void onBtnWeekClick()
        {
            onBtnClick(AwardTag.WEEK);
        }
        private void onBtnMonthClick()
        {
            onBtnClick(AwardTag.MONTH);
        }

        private void onBtnClick(AwardTag tag)
        {
            // Re-enables the button of the view being left and disables the new one, so only the
            // current period's button can't be pressed.
            if (currentTag == AwardTag.TODAY)
            {
                BtnToday.interactable = true;
            }
            else if (currentTag == AwardTag.WEEK)
            {
                BtnWeek.interactable = true;
            }
            else if (currentTag == AwardTag.MONTH)
            {
                BtnMonth.interactable = true;
            }
            currentTag = tag;
            if (currentTag == AwardTag.TODAY)
            {
                BtnToday.interactable = false;
            }
            else if (currentTag == AwardTag.WEEK)
            {
                BtnWeek.interactable = false;
            }
            else if (currentTag == AwardTag.MONTH)
            {
                BtnMonth.interactable = false;
            }

            BarPanel.SetActive(true);
            ListPanel.SetActive(false);
            BtnList.interactable = true;

            // The loop runs over vals, so TextValues needs at least as many entries as
            // calAwardData returns.
            int[] vals = PlayDataNetManager.Instance.calAwardData(currentTag);
            for (int i = 0; i < vals.Length; i++)
            {
                TextValues[i].text = vals[i] + "";
            }

            // Bars restart empty and their labels sit 15 units above the bar base, so every switch
            // replays the growth from zero.
            for (int i = 0; i < ImageBars.Length; i++)
            {
                ImageBars[i].fillAmount = 0;
                ImageBars[i].GetComponentInChildren<Text>().text = string.Empty;
                ImageBars[i].GetComponentInChildren<Text>().rectTransform.anchoredPosition = new Vector2(0, 15);
            }

            // Stopping the running tween first keeps an earlier switch's tween from still calling
            // onUpdateBar with its own progress.
            iTween.Stop(gameObject);
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1.5f, "onupdate", "onUpdateBar"));
        }

        private void onUpdateBar(float value)
        {
            // Each bar follows the tween value only while the value is at most its uiY target for
            // this period, then stays where it was. With a target of 0.4, the bar stops at the
            // last frame's value that did not exceed 0.4. Its label rides at value times the bar
            // height plus 15. Null entries stay empty.
            int index = (int)currentTag;
            for (int i = 0; i < ImageBars.Length; i++)
            {
                AwardData data = PlayDataNetManager.Instance.AwardDatas[i];
                if (data != null && data.uiY[index] >= value)
                {
                    ImageBars[i].fillAmount = value;
                    ImageBars[i].GetComponentInChildren<Text>().rectTransform.anchoredPosition = new Vector2(0, value * ImageBars[i].rectTransform.rect.height + 15);
                }

                // The numbers appear only on the call where the tween reports exactly 1.
                if (value == 1 && data != null)
                {
                    ImageBars[i].GetComponentInChildren<Text>().text = data.value[index].ToString();
                }

            }
        }

        private void onBtnListClick()
        {
            BarPanel.SetActive(false);
            ListPanel.SetActive(true);
            BtnToday.interactable = true;
            BtnWeek.interactable = true;
            BtnMonth.interactable = true;
            BtnList.interactable = false;

            // The list is filled only once, when the awards have arrived; later clicks just switch
            // panels.
            if (initListed) return;
            // Returning before initListed is set lets a later click fill the list once the data
            // has arrived.
            if (PlayDataNetManager.Instance.AwardDatas == null)
            {
                return;
            }
            initListed = true;

            // Both grids get cells as wide as the left container and one seventh of its height,
            // which gives seven rows.
            float width = _LeftListContainer.rect.width;
            float height = _LeftListContainer.rect.height / 7;


            _LeftListContainer.GetComponent<GridLayoutGroup>().cellSize = new Vector2(width, height);


            _RightListContainer.GetComponent<GridLayoutGroup>().cellSize = new Vector2(width, height);

            // Items 0 to 13 each take the AwardDatas entry with the same index. The first three
            // Text children, in hierarchy order, receive value entries 2, 3 and 4, so both arrays
            // need at least 14 entries.
            AwardData data = PlayDataNetManager.Instance.AwardDatas[0];
            Text[] texts = _AwardItem[0].GetComponentsInChildren<Text>();
            texts[0].text = data.value[2] + "";
            texts[1].text = data.value[3] + "";
            texts[2].text = data.value[4] + "";

            data = PlayDataNetManager.Instance.AwardDatas[7];
            texts = _AwardItem[7].GetComponentsInChildren<Text>();
            texts[0].text = data.value[2] + "";
            texts[1].text = data.value[3] + "";
            texts[2].text = data.value[4] + "";

            for (int i = 1; i < 7; i++)
            {
                data = PlayDataNetManager.Instance.AwardDatas[i];
                texts = _AwardItem[i].GetComponentsInChildren<Text>();
                texts[0].text = data.value[2] + "";
                texts[1].text = data.value[3] + "";
                texts[2].text = data.value[4] + "";

                int index = i + 7;
                data = PlayDataNetManager.Instance.AwardDatas[index];
                texts = _AwardItem[index].GetComponentsInChildren<Text>();
                texts[0].text = data.value[2] + "";
                texts[1].text = data.value[3] + "";
                texts[2].text = data.value[4] + "";
            }
        }

        private void createText(Text clone, int index, string name, string val)
        {
            // Clones the given label under ListPanel. Passing false to SetParent keeps the clone's
            // local position, which is then moved down by 51.3 per index; index 2 sits 102.6 units
            // lower.
            GameObject go = GameObject.Instantiate(clone.gameObject);
            go.transform.SetParent(ListPanel.transform, false);
            go.name = name + index;
            Vector3 pos = go.transform.localPosition;
            pos.y -= 51.3f * index;
            go.transform.localPosition = pos;

            Text text = go.GetComponent<Text>();
            text.text = val;

        }
    }
}
