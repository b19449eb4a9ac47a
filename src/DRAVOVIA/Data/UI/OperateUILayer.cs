/*
 * Switches the operate screen among five detail screens: stats, award, score, ranking and
 * analysis. Start insets the parent rect when the device setting asks for it, and wires the five
 * buttons and the network failure callback. OnEnable opens the screen chosen by a saved jump
 * index. Each button handler frees memory, plays the select sound, destroys the clone held in
 * currentLayer and instantiates the matching prefab under this object's parent, so currentLayer is
 * the state all handlers share.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using static TeldaDor.GM;
using DRAVOVIA.Data.UI;

namespace DRAVOVIA.Data.UI
{
    //operate画面のUIレイヤー
    public class OperateUILayer : MonoBehaviour
    {
        //UIボタン：統計STATS
        public Button BtnStats = null;
        //統計(Stats)見る画面
        public GameObject StatsUILayer = null;

        //AWARD ボタン
        public Button BtnAward = null;
        //アワード(Award)見る画面
        public GameObject AwardUILayer = null;

        //SCORE ボタン
        public Button BtnScore = null;
        //スコア(Score)見る画面
        public GameObject ScoreUILayer = null;

        //ランキング ボタン
        public Button BtnRanking = null;
        //ランキング(Ranking)見る画面
        public GameObject RankingUILayer = null;

        //アナリシス(Analysis)ボタン
        public Button BtnAnalysis = null;
        //アナリシス(Analysis)見る画面
        public GameObject AnalysisUILayer = null;

        /// <summary>
        /// The clone shown now; each handler destroys it before creating the next one, then stores
        /// the new clone here.
        /// </summary>
        public GameObject currentLayer = null;

        public DialogUILayer DialogUILayer = null;

        /// <summary>
        /// Gates the jump in OnEnable; it is set back to false at the end of every OnEnable.
        /// </summary>
        private bool mOpen = false;

        public RectTransform _ParentRect;

        public int _JumPage = 1;
        /// <summary>
        /// Unity calls OnEnable before Start on the first activation, so the first screen is built
        /// before these listeners and the failure callback exist.
        /// </summary>
        void Start()
        {
            UnityEngine.Cursor.lockState = CursorLockMode.None;
            if (PrefsUtil.IphoneXSupported)
            {
                // Insets both edges by the same amount: with UI_RelativeOffset 43, offsetMin.x is
                // 30 and offsetMax.x is -30, shrinking the rect 30 units on each side.
                _ParentRect.offsetMin = new Vector3((Conster.AppSettings.UI_RelativeOffset-13) * 1f, 0);
                _ParentRect.offsetMax = new Vector3((Conster.AppSettings.UI_RelativeOffset -13) * -1f, 0);
            }
            BtnStats.onClick.AddListener(onBtnStatsClick);                              //STATSボタンクリック
            BtnAward.onClick.AddListener(onBtnAwardClick);                              //AWARDボタンクリック
            BtnScore.onClick.AddListener(onBtnScoreClick);                              //SCOREボタンクリック
            BtnRanking.onClick.AddListener(onBtnRankingClick);                          //RANKINGボタンクリック
            BtnAnalysis.onClick.AddListener(onBtnAnalysisClick);                        //ANALYSISボタンクリック
            // Plain assignment, so any failure handler set earlier on the shared NetHandle is
            // replaced by this screen's.
            NetHandle.Instance.FailCallback = onError;
        }

        private void OnEnable()
        {
            if (!mOpen)
            {
                // Defaults to 1 (stats) when the key is absent; 2 to 5 pick award, score, ranking
                // and analysis, and any other value opens nothing.
                switch (PlayerPrefs.GetInt("MyDataJumpIndex", 1))
                {
                    case 1:
                        onBtnStatsClick();
                        break;
                    case 2:
                        onBtnAwardClick();
                        break;
                    case 3:
                        onBtnScoreClick();
                        break;
                    case 4:
                        onBtnRankingClick();
                        break;
                    case 5:
                        onBtnAnalysisClick();
                        break;
                    default:
                        break;
                }

            }
            mOpen = false;
        }
        //STATS ボタン クリックイベント
        private void onBtnStatsClick()
        {
            // Forces a garbage collection, starts an asynchronous unload of unreferenced assets,
            // then clears the sprite cache of ImageManager; every handler begins with this
            // sequence.
            GC.Collect();
            Resources.UnloadUnusedAssets();
            //SE再生
            Sound.PlaySE(SE.Channel.Category_Select, true);

            ImageManager.Instance.clearCacheSprite();

            if (currentLayer)
            {
                // Destroy takes effect at the end of the frame, so the old clone is still among
                // the siblings when the new one is inserted.
                Destroy(currentLayer);
            }
            //レイヤーを複製する
            var layer = Instantiate(StatsUILayer);

            //複製レイヤーを有効にする
            layer.SetActive(true);

            // Passing false keeps the prefab's local RectTransform values, so the clone lays out
            // relative to the new parent.
            layer.transform.SetParent(transform.parent, false);
            // Index 0 puts the stats screen first, drawn behind every other child of the parent;
            // the other four screens use index 1.
            layer.transform.SetSiblingIndex(0);

            layer.name = "statsLayer";
            //StatsUILayerインスタンスを取得して
            var statsUILayer = layer.GetComponent<StatsUILayer>();
            // currentLayer moves to the clone only when it carries StatsUILayer; otherwise the
            // clone stays in the scene untracked and no later handler destroys it.
            if (statsUILayer != null)
            {
                //currentLayerリセット
                currentLayer = layer;
            }
        }

        //AWARD ボタン クリックイベント
        private void onBtnAwardClick()
        {
            GC.Collect();
            Resources.UnloadUnusedAssets();
            Sound.PlaySE(SE.Channel.Category_Select, true);
            ImageManager.Instance.clearCacheSprite();
            //一旦「でにおかれたレイヤー」削除する
            if (currentLayer)
            {
                Destroy(currentLayer);
            }
            //レイヤーを複製する
            var layer = Instantiate(AwardUILayer);

            //複製レイヤーを有効にする
            layer.SetActive(true);

            layer.transform.SetParent(transform.parent, false);
            // Index 1 places the clone just after whatever child sits at index 0.
            layer.transform.SetSiblingIndex(1);

            layer.name = "awardLayer";
            //AwardUILayerインスタンスを取得して
            var excellentUILayer = layer.GetComponent<AwardUILayer>();
            if (excellentUILayer != null)
            {
                //currentLayerリセット
                currentLayer = layer;

            }
        }

        //SCORE ボタン クリックイベント
        private void onBtnScoreClick()
        {
            GC.Collect();
            Resources.UnloadUnusedAssets();
            //SE再生
            Sound.PlaySE(SE.Channel.Category_Select, true);

            ImageManager.Instance.clearCacheSprite();

            if (currentLayer)
            {
                Destroy(currentLayer);
            }
            //レイヤーを複製する
            var layer = Instantiate(ScoreUILayer);

            //複製レイヤーを有効にする
            layer.SetActive(true);

            layer.transform.SetParent(transform.parent, false);
            layer.transform.SetSiblingIndex(1);

            layer.name = "scoreLayer";
            //ScoreUILayerインスタンスを取得して
            var scoreUILayer = layer.GetComponent<ScoreUILayer>();
            if (scoreUILayer != null)
            {
                //currentLayerリセット
                currentLayer = layer;
            }
        }

        //RANKING ボタン クリックイベント
        private void onBtnRankingClick()
        {
            GC.Collect();
            Resources.UnloadUnusedAssets();
            //SE再生
            Sound.PlaySE(SE.Channel.Category_Select, true);

            ImageManager.Instance.clearCacheSprite();
            if (currentLayer)
            {
                Destroy(currentLayer);
            }
            //レイヤーを複製する
            var layer = Instantiate(RankingUILayer);

            //複製レイヤーを有効にする
            layer.SetActive(true);

            layer.transform.SetParent(transform.parent, false);
            layer.transform.SetSiblingIndex(1);

            layer.name = "rankingLayer";
            //RankingUILayerインスタンスを取得して
            var rankingUILayer = layer.GetComponent<RankingUILayer>();
            if (rankingUILayer != null)
            {
                //currentLayerリセット
                currentLayer = layer;
            }
        }

        //ANALYSIS ボタン クリックイベント
        private void onBtnAnalysisClick()
        {
            GC.Collect();
            Resources.UnloadUnusedAssets();
            //SE再生
            Sound.PlaySE(SE.Channel.Category_Select, true);

            ImageManager.Instance.clearCacheSprite();
            if (currentLayer)
            {
                Destroy(currentLayer);
            }
            //レイヤーを複製する
            var layer = Instantiate(AnalysisUILayer);

            //複製レイヤーを有効にする
            layer.SetActive(true);

            layer.transform.SetParent(transform.parent, false);
            layer.transform.SetSiblingIndex(1);

            layer.name = "analysisLayer";
            //AnalysisUILayerインスタンスを取得して
            var analysisUILayer = layer.GetComponent<AnalysisUILayer>();
            if (analysisUILayer != null)
            {
                //currentLayerリセット
                currentLayer = layer;
            }
        }
        /// <summary>
        /// The url argument is ignored; only the message text reaches the dialog.
        /// </summary>
        private void onError(string url, string msg)
        {
            DialogUILayer.showMessage(msg);
        }
    }
}
