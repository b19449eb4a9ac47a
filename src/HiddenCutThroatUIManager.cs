/*
 * Drives the screen for this game: it reveals or hides the seven slot labels, draws close lines
 * and the spoiler and overkill effects, sets up the game globals on Start, and on GameEnd finishes
 * scoring, awards and result posting. The target manager reaches it through the static
 * GetInstance, which stays null until OnInitialize has run.
 */
using UnityEngine;
using System;

using TeldaDor;
using System.Collections.Generic;


public class HiddenCutThroatUIManager : UIManager
{
    private static HiddenCutThroatUIManager sInstance;
    public GameObject[] SpoilerObject;//プレイヤーの数に合わせてスポイラーのオブジェクトの数を増やせる
    public GameObject overrKillEffectPrefab;
    public GameObject[] hiddenImage;
    public GameObject openPrefub;
    public UILabel[] targetLable;

    /// <summary>
    /// Number of players the target manager scans when counting closes; set to GBB.player_num on
    /// Start.
    /// </summary>
    public int ActivePlayer_Num
    {
        get;
        set;
    }

    /// <summary>
    /// Number of players with 3 or more marks needed for a slot to close; also set to
    /// GBB.player_num on Start.
    /// </summary>
    public int ClosePlayer_Num
    {
        get;
        set;
    }

    public override void OnInitialize()
    {
        base.OnInitialize();
        sInstance = this;
    }

    public static HiddenCutThroatUIManager GetInstance
    {
        get { return sInstance; }
    }

    /// <summary>
    /// Starts with all seven slots hidden, marks the game as running, sets both listed hit keys to
    /// 50 points, and starts the game, the LEDs and the start sound.
    /// </summary>
    void Start()
    {
        Log.i("ヒドゥンカットスロート");
        for(int index=0;index<7;index++)
        {
            ShowHiddenImage(index);
        }

     
        GameEndFlag = false;
        MonoSingleton<UIManager>.instance.StopFinishAnime = 0;
        GBB.game_id = 2;
        ClosePlayer_Num = GBB.player_num;
        GBB.match_md = 0;
        GBB.ble_pnt_dic["8.0@"] = 50;
        GBB.ble_pnt_dic["4.0@"] = 50;
        ActivePlayer_Num = GBB.player_num;
        MonoSingleton<UIManager>.instance.GameStart();
       TeldaDor.GM.LEDController.GameStart();
        TeldaDor.GM.Sound.PlaySE(SE.Channel.GAME_START, true);
    }

    /// <summary>
    /// Runs once per game because of GameEndFlag; MPR80Persent is applied when MPRFlag is 0 or 1,
    /// the count animation plays only if the award is flagged and neither it nor an award has
    /// played, and BullCheck runs when 3 or fewer darts were thrown.
    /// </summary>
    public void GameEnd()
    {
        if(GameEndFlag)
        {
            return;
        }
        Log.i("ゲーム終了");
        if (MonoSingleton<HiddenCutThroatScoreManager>.instance.MPRFlag == 1 || MonoSingleton<HiddenCutThroatScoreManager>.instance.MPRFlag == 0)
        {
            MonoSingleton<HiddenCutThroatScoreManager>.instance.MPR80Persent();
        }
        GameEndFlag = true;

        if (MonoSingleton<HiddenCutThroatScoreManager>.instance.countAwardFlag == true && MonoSingleton<HiddenCutThroatRoundManager>.instance.CountAnime == false && MonoSingleton<StandardCRRoundReverseManager>.instance.IsPlayedAward == false)
        {
            MonoSingleton<HiddenCutThroatRoundManager>.instance.PlayCountAnimation();
        }

        if (MonoSingleton<HiddenCutThroatSceneManager>.instance.ThrewDartsCount <= 3)
        {
            MonoSingleton<StandardCRAwardManager>.instance.BullCheck();
        }
        HidePlayerChangeButton();
        MonoSingleton<HiddenCutThroatScoreManager>.instance.SetResult();

        PostCutThroatResult(MonoSingleton<ResultManager>.instance.StandardCRResultArray);
        StopFinishAnime = 2;
        StartCoroutine(FinishAnimationStop(MonoSingleton<StandardCRAwardManager>.instance.AwardTime));
    }

    /// <summary>
    /// Posts one result per entry, using player i+1 and skipping players with an empty id; awards
    /// become id,count pairs joined by semicolons, so two of award 5 and one of award 7 give
    /// 5,2;7,1, with pairs in the dictionary's enumeration order.
    /// </summary>
    public void PostCutThroatResult(StandardCRResult[] cutThroatResultArray)
    {
        int gameNo = 104;
        for (int i = 0; i < cutThroatResultArray.Length; ++i)
        {
            string gId = GM.GJ.GetPlayer(i + 1).PlayerEntiy.dranetecId;

            if (gId == string.Empty)
            {
                continue;
            }

            string awards = string.Empty;

            //ContanerのDictionaryからアワードの種類でカウントを行ったDictionaryに変換する。
            Dictionary<int, int> awardDictionary = CreateAwardDictionary(cutThroatResultArray[i].AwardList);

            foreach (KeyValuePair<int, int> item in awardDictionary)
            {
                string info = item.Key.ToString() + "," + item.Value.ToString() + ";";
                awards += info;
                Log.i("award id " + item.Key);
                Log.i("award count " + item.Value);
                Log.i("awards.Length:" + awards.Length);
            }

            if (awards != string.Empty)
            {
                //最後の「；」を除去
                awards = awards.Remove(awards.Length - 1, 1);
            }
            GM.NM.GameNet.PrepareResult(
                    0,
                    gId,
                    205,
                    GBB.player_num,
                    gameNo.ToString(),
                    "0",
                    "0",
                    awards,
                    "0",
                    "0",
                    "0",
                    string.Empty);
        }
    }

    /// <summary>
    /// Counts occurrences of each award type by its integer value; an empty list gives an empty
    /// dictionary.
    /// </summary>
    public Dictionary<int, int> CreateAwardDictionary(List<Award.Type> awardList)
    {
        Dictionary<int, int> targetDictionary = new Dictionary<int, int>();
        foreach (Award.Type item in awardList)
        {
            int awardKey = (int)item;

            if (targetDictionary.ContainsKey(awardKey))
            {
                targetDictionary[awardKey] = targetDictionary[awardKey] + 1;
            }
            else
            {
                targetDictionary.Add(awardKey, 1);
            }
        }

        return targetDictionary;
    }

    public void PlayStandardCricketAnimation(int playerNumber, StandardCricket.ScoreStyle firstScoreStyle, StandardCricket.ScoreStyle secondScoreStyle, StandardCricket.ScoreStyle thirdScoreStyle)
    {
        MonoSingleton<StandardCricketAnimationContainer>.instance.NewPlayAnimation(playerNumber, firstScoreStyle, secondScoreStyle, thirdScoreStyle);
    }

    public void ShowCloseLine(StandardCricket.Target target)
    {
        MonoSingleton<CloseLineGrid>.instance.ShowCloseLine(target);
    }

    public void HideCloseLine(StandardCricket.Target target)
    {
        MonoSingleton<CloseLineGrid>.instance.HideCloseLine(target);
    }

    /// <summary>
    /// Activates the spoiler object at this index and runs its show animation as a coroutine on
    /// this manager.
    /// </summary>
    public void ShowSpoiler(int target)
    {
        
        SpoilerObject[target].SetActive(true);
        StartCoroutine(SpoilerObject[target].GetComponentInChildren<SpoilerAnimation>().ShowAnimation());

    }

    public void HideSpoiler(int target)
    {

        SpoilerObject[target].GetComponentInChildren<SpoilerAnimation>().HideImage();
        SpoilerObject[target].SetActive(false);
    }

    public void PlayOverKillAnimation()
    {
        TeldaDor.GM.Sound.PlaySE(SE.Channel.OVER_KILL, true);
        NGUITools.AddChild(this.gameObject, overrKillEffectPrefab);
    
    }

    /// <summary>
    /// Reveals a slot: plays the hit sound, spawns the open effect under its label, hides the cover
    /// image and makes the label readable at font size 60; ShowHiddenImage shows the cover again
    /// and hides the text with size 0.
    /// </summary>
    public void HideHiddenImage(int target)
    {
        TeldaDor.GM.Sound.PlaySE(SE.Channel.Hit, true);
        NGUITools.AddChild(targetLable[target].gameObject, openPrefub);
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
        MonoSingleton<HowToPlayDialog>.instance.ShowHiddenCutThroat();
    }
}
