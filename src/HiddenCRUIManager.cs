/*
 * Runs the hidden cricket screen. Start covers all seven slot labels with their hidden images,
 * sets the game globals and starts the game. The target manager calls HideHiddenImage to reveal a
 * slot on its first hit and ShowHiddenImage to cover it again on a round reset. GameEnd runs its
 * steps once, guarded by GameEndFlag: it computes MPR when needed, triggers the award checks,
 * posts the results and delays the finish animation. The remaining members forward close lines,
 * animations and the overkill effect to other singletons.
 */
using UnityEngine;
using DRAVOVIA.Data;
using System.Collections.Generic;
using System;
public class HiddenCRUIManager : UIManager
{
    public GameObject overrKillEffectPrefab;
    public GameObject[] hiddenImage;
    public GameObject openPrefub;

    public UILabel[] targetLable;

    static HiddenCRUIManager sInstance;

    /// <summary>
    /// 初期化
    /// </summary>
    public override void OnInitialize()
    {

        base.OnInitialize();

        // sInstance is assigned only here, so GetInstance returns null until OnInitialize has run.
        sInstance = this;
    }

    public static HiddenCRUIManager GetInstance
    {
        get
        {
            return sInstance;
        }
    }


    #region 基本処理(Start)


    /// <summary>
    /// 開始処理
    /// </summary>
    void Start()
    {

        Log.i("ヒドゥンクリケット");

        // Every slot starts covered: the label font size is 0 and the hidden image is active.
        for (int i = 0; i < 7; i++)
        {
            ShowHiddenImage(i);
        }

        GameEndFlag = false;
        MonoSingleton<UIManager>.instance.StopFinishAnime = 0;
        GBB.game_id = 2; // ゲームIDセット
        GBB.match_md = 0;
        GBB.ble_pnt_dic["8.0@"] = 50;
        GBB.ble_pnt_dic["4.0@"] = 50;
        MonoSingleton<UIManager>.instance.GameStart();

        TeldaDor.GM.Sound.PlaySE(SE.Channel.GAME_START, true);
        TeldaDor.GM.LEDController.GameStart();
    }




    #endregion


    #region ゲーム終了
    /// <summary>
    /// ゲーム終了
    /// </summary>
    public void GameEnd()
    {
        //もし、ゲームが既に終了してたら
        if (GameEndFlag)
        {
            return;
        }
        Log.i("ゲーム終了");
        // MPR is computed only while MPRFlag is 0 or 1; the target manager's AllMark raises it
        // from 0 to 1 once six slots are fully marked.
        if (MonoSingleton<HiddenCRScoreManager>.instance.MPRFlag == 1 || MonoSingleton<HiddenCRScoreManager>.instance.MPRFlag == 0)
        {
            MonoSingleton<HiddenCRScoreManager>.instance.MPR80Persent();
        }
        // The flag is set before the award and result steps, so a second GameEnd call stops at the
        // guard above.
        GameEndFlag = true;
        if (MonoSingleton<HiddenCRScoreManager>.instance.countAwardFlag
            && !MonoSingleton<HiddenCRRoundManager>.instance.CountAnime
            && !MonoSingleton<StandardCRRoundReverseManager>.instance.IsPlayedAward)
        {
            MonoSingleton<HiddenCRRoundManager>.instance.PlayCountAnimation();
        }

        // BullCheck runs only while ThrewDartsCount is 3 or less.
        if (MonoSingleton<HiddenCRSceneManager>.instance.ThrewDartsCount <= 3)
        {
            MonoSingleton<StandardCRAwardManager>.instance.BullCheck();
        }


        HidePlayerChangeButton();
        MonoSingleton<HiddenCRScoreManager>.instance.SetResult();


        PostStandardCRResult(MonoSingleton<ResultManager>.instance.StandardCRResultArray);

        StopFinishAnime = 2;
        // StopFinishAnime is set to 2 before the coroutine, which waits for the award time.
        StartCoroutine(FinishAnimationStop(MonoSingleton<StandardCRAwardManager>.instance.AwardTime)); // 時間ちょい稼いどく


    }

    /// <summary>
    /// Posts one result per player with a non-empty dranetecId; players without one are skipped. Awards
    /// are sent as "id,count;" pairs with the trailing ';' removed, e.g. "3,2;7,1" becomes
    /// "3,2;7,1" without a final separator.
    /// </summary>
    public void PostStandardCRResult(StandardCRResult[] standardCRResultArray)
    {
        Log.i("length" + standardCRResultArray.Length);
        int score = 104;
        for (int i = 0; i < standardCRResultArray.Length; i++)
        {
            // Result i belongs to player i + 1, so GetPlayer is called with numbers starting at 1.
            string gameuid = TeldaDor.GM.GJ.GetPlayer(i + 1).PlayerEntiy.dranetecId;

            if (gameuid == string.Empty)
            {
                continue;
            }

            string awards = string.Empty;

            Dictionary<int, int> awardDictionary = CreateAwardDictionary(standardCRResultArray[i].AwardList);

            foreach (KeyValuePair<int, int> pair in awardDictionary)
            {
                string s = pair.Key.ToString() + "," + pair.Value.ToString() + ";";
                awards += s;
                Log.i("award id " + pair.Key);
                Log.i("award count " + pair.Value);
                Log.i("awards.Length:" + awards.Length);
            }

            if (awards != String.Empty)
            {
                awards = awards.Remove(awards.Length - 1, 1);
            }


            TeldaDor.GM.NM.GameNet.PrepareResult(0, gameuid, 204, GBB.player_num, score.ToString(), 0f.ToString(), 0f.ToString(), awards, "0", "0", "0", string.Empty);
        }
    }

    /// <summary>
    /// Counts how often each award appears; e.g. a list [A, B, A] gives {A: 2, B: 1}. An empty list
    /// gives an empty dictionary, so the awards string stays empty and no trailing character is
    /// removed.
    /// </summary>
    public Dictionary<int, int> CreateAwardDictionary(List<Award.Type> awardList)
    {
        Dictionary<int, int> awardDictionary = new Dictionary<int, int>();
        foreach (Award.Type awardId in awardList)
        {
            int awardInt = (int)awardId;
            if (awardDictionary.ContainsKey(awardInt))
            {
                awardDictionary[awardInt] = awardDictionary[awardInt] + 1;
            }
            else
            {
                awardDictionary.Add(awardInt, 1);
            }
        }
        return awardDictionary;
    }


    #endregion



    /// <summary>
    /// スタンダードクリケットアニメーション再生(シングルもData)
    /// </summary>
    /// <param name="playerNumber">Player number.</param>
    public void PlayStandardCricketAnimation(int playerNumber, StandardCricket.ScoreStyle firstScoreStyle, StandardCricket.ScoreStyle secondScoreStyle, StandardCricket.ScoreStyle thirdScoreStyle)
    {
        MonoSingleton<StandardCricketAnimationContainer>.instance.NewPlayAnimation(playerNumber, firstScoreStyle, secondScoreStyle, thirdScoreStyle);
    }



    /// <summary>
    /// クローズラインを表示する
    /// </summary>
    /// <param name="target">ターゲット.</param>
    public void ShowCloseLine(StandardCricket.Target target)
    {
        // Forwards the Target enum to the CloseLineGrid singleton, which picks the line.
        MonoSingleton<CloseLineGrid>.instance.ShowCloseLine(target);
    }

    /// <summary>
    /// クローズラインを非表示にする
    /// </summary>
    /// <param name="target">ターゲット.</param>
    public void HideCloseLine(StandardCricket.Target target)
    {
        MonoSingleton<CloseLineGrid>.instance.HideCloseLine(target);
    }

    public void PlayOverKillAnimation()
    {
        TeldaDor.GM.Sound.PlaySE(SE.Channel.OVER_KILL, true);
        // The overkill effect is spawned as a child of this UI object after the overkill sound
        // starts.
        NGUITools.AddChild(gameObject, overrKillEffectPrefab);

    }

    public void HideHiddenImage(int target)
    {
        TeldaDor.GM.Sound.PlaySE(SE.Channel.Hit, true);
        // The reveal plays the hit sound, spawns openPrefub under the label and hides the cover.
        // Raising the font size to 60 makes the label text visible; ShowHiddenImage sets it back
        // to 0.
        var open = NGUITools.AddChild(targetLable[target].gameObject, openPrefub);
        hiddenImage[target].SetActive(false);
        targetLable[target].fontSize = 60;
    }

    public void ShowHiddenImage(int target)
    {
        targetLable[target].fontSize = 0;
        hiddenImage[target].SetActive(true);
    }

    public override void ShowHowToPlayDialog()
    {
        MonoSingleton<HowToPlayDialog>.instance.ShowHiddenStandardCricket();
    }
}
