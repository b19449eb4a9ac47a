/*
 * UIManager subclass for the cut-throat scene; other classes reach it through the static
 * GetInstance, which OnInitialize sets. Start writes the game's global settings and both player
 * counts. GameEnd runs the end sequence only once, guarded by GameEndFlag, and PostCutThroatResult
 * turns each player's award list into a counted string for the network layer. The remaining
 * methods forward close lines, spoiler panels and the overkill effect to their components.
 */
using UnityEngine;
using System.Collections.Generic;

public class CutThroatUIManager : UIManager {
    public GameObject[] SpoilerObject;
    public GameObject overrKillEffectPrefab;

    /// <summary>
    /// Null until OnInitialize runs; GetInstance returns it without checking.
    /// </summary>
    private static CutThroatUIManager sInstance;
    public  int MatchModeType
    {
        get;
        set;
    }

    public int ScoreType
    {
        get;
        set;
    }
    //ラウンドでアクティブなプレイヤーの数
    public int ActivePlayer_Num
    {
        get;
        set;
    }
    //アクティブなプレイヤーの数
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
    public static CutThroatUIManager GetInstance
    {
        get { return sInstance; }
    }

    /// <summary>
    /// Sets game_id to 2 and match_md to 0, and sets the point value of two area keys in
    /// GBB.ble_pnt_dic to 50.
    /// </summary>
    void Start()
    {
        Log.i("カットスロート");

        GameEndFlag = false;

        MonoSingleton<UIManager>.instance.StopFinishAnime = 0;
        GBB.game_id = 2;
        ClosePlayer_Num = GBB.player_num;
        //马克使用数
        GBB.match_md = 0;
        GBB.ble_pnt_dic["8.0@"] = 50;
        GBB.ble_pnt_dic["4.0@"] = 50;
        ActivePlayer_Num = GBB.player_num;

        TeldaDor.GM.Sound.PlaySE(SE.Channel.GAME_START, true);
    }

    /// <summary>
    /// Returns at once after the first call. MPR80Persent runs only when MPRFlag is 0 or 1. The
    /// count animation runs only when the award flag is set and neither it nor a reverse award has
    /// played. BullCheck runs only when at most three darts were thrown. Results are then posted
    /// and the finish coroutine gets AwardTime.
    /// </summary>
    public void GameEnd()
    {
        if (GameEndFlag)
        {
            return;
        }

        Log.i("ゲーム終了");
        if (MonoSingleton<CutThroatScoreManager>.instance.MPRFlag == 1 || MonoSingleton<CutThroatScoreManager>.instance.MPRFlag == 0)
        {
            MonoSingleton<CutThroatScoreManager>.instance.MPR80Persent();
        }
        GameEndFlag = true;

        if (MonoSingleton<CutThroatScoreManager>.instance.countAwardFlag
            && !MonoSingleton<CutThroatRoundManager>.instance.CountAnime
            && !MonoSingleton<StandardCRRoundReverseManager>.instance.IsPlayedAward)
        {
                    MonoSingleton<CutThroatRoundManager>.instance.PlayCountAnimation();
		}

        //ブルチェック
        if (MonoSingleton<CutThroatSceneManager>.instance.ThrewDartsCount <= 3)
        {
            MonoSingleton<StandardCRAwardManager>.instance.BullCheck();
        }

        HidePlayerChangeButton();

        MonoSingleton<CutThroatScoreManager>.instance.SetResult();

        //成績を投げる

        PostCutThroatResult(MonoSingleton<ResultManager>.instance.StandardCRResultArray);

		StopFinishAnime = 2;
        StartCoroutine(FinishAnimationStop(MonoSingleton<StandardCRAwardManager>.instance.AwardTime));
    }
    /// <summary>
    /// Result index i maps to player i + 1, and players with an empty id are skipped. Awards become
    /// "id,count" entries joined by semicolons with the last semicolon removed; for example, ids 5,
    /// 5, 7 give entries 5,2 and 7,1.
    /// </summary>
    public void PostCutThroatResult(StandardCRResult[] cutThroatResultArray)
    {
		int sessionResult = 104;
        //得点すべきプレイヤーを識別してその人に納品する
        // 1 のインデックスは0 だが 1-3は他に渡っているので
        for (int i = 0; i < cutThroatResultArray.Length; i++)
        {
            string nickName = TeldaDor.GM.GJ.GetPlayer(i + 1).PlayerEntiy.nickname;
            string dranetecId = TeldaDor.GM.GJ.GetPlayer(i + 1).PlayerEntiy.dranetecId;

            if (dranetecId == string.Empty)
            {
                continue;
            }

            string awards = string.Empty;

            Dictionary<int, int> temp = CreateAwardDictionary(cutThroatResultArray[i].AwardList);

            foreach (KeyValuePair<int, int> pair in temp)
            {
                string awardEntry = pair.Key + "," + pair.Value + ";";
                awards += awardEntry;
                Log.i("award id " + pair.Key);
                Log.i("award count " + pair.Value);
                Log.i("awards.Length:" + awards.Length);
            }
            if (awards != string.Empty)
            {
                awards = awards.Remove(awards.Length - 1, 1);
            }

            TeldaDor.GM.NM.GameNet.PrepareResult(0, dranetecId,
                                                  203,
                                                  GBB.player_num,
                                                  sessionResult.ToString(),
                                                  "0", "0", awards, "0", "0", "0", string.Empty);

        }
    }

    
    /// <summary>
    /// Counts how many times each award occurs, keyed by the enum's integer value.
    /// </summary>
    public Dictionary<int, int> CreateAwardDictionary(List<Award.Type> awardList)
    {
        Dictionary<int, int> dictionary = new Dictionary<int, int>();
        foreach (Award.Type pair in awardList)
        {
            int id = (int)pair;

            if (dictionary.ContainsKey(id))
            {
                dictionary[id] += 1;
            }
            else
            {
                dictionary.Add(id, 1);
            }
        }
        return dictionary;
    }

	public void PlayStandardCricketAnimation (int playerNumber, 
	                                          StandardCricket.ScoreStyle firstScoreStyle,
	                                          StandardCricket.ScoreStyle secondScoreStyle,
	                                          StandardCricket.ScoreStyle thirdScoreStyle) {
        MonoSingleton<StandardCricketAnimationContainer>.instance.NewPlayAnimation(playerNumber, firstScoreStyle, 
                                                                                    secondScoreStyle, thirdScoreStyle);
	}
	
	public void ShowCloseLine (StandardCricket.Target target) {
        MonoSingleton<CloseLineGrid>.instance.ShowCloseLine(target);
	}
	
	public void HideCloseLine (StandardCricket.Target target) {
        MonoSingleton<CloseLineGrid>.instance.HideCloseLine(target);
	}

    /// <summary>
    /// The fill coroutine runs on this manager; HideSpoiler resets the fill before deactivating, so
    /// the next show starts from empty.
    /// </summary>
    public void ShowSpoiler(int target)
    {
        SpoilerObject[target].SetActive(true);
        StartCoroutine(SpoilerObject[target].gameObject.GetComponentInChildren<SpoilerAnimation>().ShowAnimation());

    }
    public void HideSpoiler(int target)
    {
        SpoilerObject[target].gameObject.GetComponentInChildren<SpoilerAnimation>().HideImage();
        SpoilerObject[target].SetActive(false);
    }
    public void PlayOverKillAnimation()
    {
        TeldaDor.GM.Sound.PlaySE(SE.Channel.OVER_KILL, true);
        // Adds a new instance of the effect prefab under this object on every call.
        NGUITools.AddChild(gameObject, overrKillEffectPrefab);
    }
    public override void ShowHowToPlayDialog()
    {
        MonoSingleton<HowToPlayDialog>.instance.ShowCutThroat();
    }
}
