/*
 * Runs the turn flow of the game scene. Each dart hit raises the per-turn count, passes darts 1 to
 * 3 to OnirenRoundManager, and on the third dart ends the turn and shows the player change button.
 * A player change judges an unfinished turn and picks the next active player through
 * OnirenLifeManager. When no further player remains in the round it also changes the round, and
 * then it updates the strip, cut-in, lamps and kept round count. Reverse steps back to the
 * previous player and passes the event on to OnirenRoundManager; Gameover stores the results,
 * submits them per player and loads the result scene.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// オニレンの管理クラス
/// </summary>
public class OnirenSceneManager : MonoSingleton<OnirenSceneManager>
{
    public static event Action reverseRoundEvent;

    /// <summary>
    /// Counts hits this turn, including any past the third. It is set to 0 on player change, reset
    /// and reverse.
    /// </summary>
    int mThrowDartsCount;
    public UILabel[] label;

    /// <summary>
    /// Copied once in Start from the selection flags: index 0 is single, 1 double and 2 triple.
    /// OnirenResultChecker reads them through GameModeFlags.
    /// </summary>
    readonly bool[] mGameModeFlags = new bool[3];
    
    void OnEnable()
    {
        TeldaDor.GM.GJ.hitDartsEvent += HitDartsEvent;
        DartsManager.changePlayerEvent += ChangePlayerEvent;
        OnirenRoundReverseManager.resetRoundEvent += ResetRoundEvent;
        OnirenRoundReverseManager.reverseRoundEvent += ReverseRound;
    }

    void OnDisable()
    {
        TeldaDor.GM.GJ.hitDartsEvent -= HitDartsEvent;
        DartsManager.changePlayerEvent -= ChangePlayerEvent;
        OnirenRoundReverseManager.resetRoundEvent -= ResetRoundEvent;
        OnirenRoundReverseManager.reverseRoundEvent -= ReverseRound;
    }

    void Start()
    {
        // 各モードのフラグを保持する
        var sb = new StringBuilder();
        // Each enabled mode appends its text, so single and triple both on give "ONI SHINGLE  ONI
        // TRIPLE", and no mode gives an empty label.
        for (int i = 0; i < mGameModeFlags.Length; i++) {
            mGameModeFlags[i] = GBB.sGameModeFlags[i];
            Log.i(i + "オニ:" + GBB.sGameModeFlags[i]);

            var isChecked = GBB.sGameModeFlags[i];
            switch (i) {
                case 0:
                    if (isChecked) {
                        sb.Append("ONI SHINGLE  ");
                    }
                    break;
                case 1:
                    if (isChecked) {
                        sb.Append("ONI DOUBLE  ");
                    }
                    break;
                case 2:
                    if (isChecked) {
                        sb.Append("ONI TRIPLE");
                    }
                    break;
            }
        }

        var displayText = sb.ToString();
        // Needs at least two labels, and both show the same text.
        label[0].text = displayText;
        label[1].text = displayText;

        // Player numbers are 0-based here and 1-based for display, so the first player is
        // SetActivePlayer(1). IncrementKeepRoundCount is called for that player, as
        // ChangePlayerEvent does for each later turn.
        if (GBB.player_num != 0) {
            MonoSingleton<PlayerScoreWindowGrid>.instance.SetActivePlayer(CurrentPlayerNumber + 1);
            MonoSingleton<OnirenScoreManager>.instance.IncrementKeepRoundCount(CurrentPlayerNumber);
        }
    }

    void ReverseRound()
    {
        mThrowDartsCount = 0;
        // CurrentPlayerNumber changes before reverseRoundEvent fires, so OnirenRoundManager
        // removes history from, and redraws for, the previous player.
        CurrentPlayerNumber = MonoSingleton<OnirenLifeManager>.instance.PreviousPlayerNumber(CurrentPlayerNumber);
        Log.i("プレイヤーナンバーを " + CurrentPlayerNumber + "に変更");
        MonoSingleton<PlayerScoreWindowGrid>.instance.SetActivePlayer(CurrentPlayerNumber + 1);
        // ラウンドリバースイベント通知
        if (reverseRoundEvent != null) {
            reverseRoundEvent();
        }

        MonoSingleton<PlayerChangeCutInAnimation>.instance.HideThrowDartsAnimation();
    }

    void ResetRoundEvent()
    {
        mThrowDartsCount = 0;
    }

    void ChangePlayerEvent()
    {
        // 3投する前にプレイヤーターンが変わった場合、現在のスコアを計算し直す
        if (ThrewDartsCount < 3) {
            // UpdateScore already judged a full turn on its third dart, so only shorter turns are
            // judged here. Under the normal rules, an empty list also counts as Miss.
            MonoSingleton<OnirenRoundManager>.instance.CheckTotalResultUntilNow();
        }

        // 1投もしていない場合は、獲得スコアを消しておく。
        if (ThrewDartsCount == 0) {
            // Points carried from an earlier turn are discarded when this turn had no dart.
            MonoSingleton<OnirenRoundReverseManager>.instance.ClearGotScore();
        }

        Log.i("ChangePlayerEvent");
        mThrowDartsCount = 0;

        var nextPlayerNumber = MonoSingleton<OnirenLifeManager>.instance.NextActivePlayerNumber(CurrentPlayerNumber);
        // A result of -1 stops the change here, after the dart count has already been reset.
        if (nextPlayerNumber == -1) {
            return;
        }

        // The next player becomes current either way. Only when no player remains in this round
        // are DartsManager.ChangeRound and the round change animation called, using
        // OnirenRoundManager's round count.
        if (MonoSingleton<OnirenLifeManager>.instance.HasNextPlayer(CurrentPlayerNumber)) {
            CurrentPlayerNumber = nextPlayerNumber;
        } else {
            CurrentPlayerNumber = nextPlayerNumber;

            // 全員投げ終えたのでラウンドを変更する
            MonoSingleton<DartsManager>.instance.ChangeRound();
            MonoSingleton<RoundChangeAnimation>.instance.Play(MonoSingleton<OnirenRoundManager>.instance.CurrentRoundCount, false);
        }

        Log.i("-------");
        // Runs after CurrentPlayerNumber is updated, so the strip is redrawn from the new player's
        // history.
        MonoSingleton<OnirenRoundManager>.instance.ChangePlayer();
        
        // プレイヤー交代演出
        var playerName = TeldaDor.GM.GJ.GetPlayer(CurrentPlayerNumber + 1).PlayerEntiy.nickname;
        MonoSingleton<PlayerChangeCutInAnimation>.instance.Play(playerName, false);

        MonoSingleton<OnirenLifeManager>.instance.ChangeActivePlayer();
        // GetPlayer, the score window and the lamps all take the 0-based player number plus one.
        MonoSingleton<PlayerScoreWindowGrid>.instance.SetActivePlayer(CurrentPlayerNumber + 1);

        MonoSingleton<OnirenScoreManager>.instance.IncrementKeepRoundCount(CurrentPlayerNumber);
        
        TeldaDor.GM.LEDController.ChanagePlayer(CurrentPlayerNumber + 1);
    }

    /// <summary>
    /// ダーツヒットイベント
    /// </summary>
    void HitDartsEvent(string areaKey)
    {
        // The count rises before the check, so a fourth dart makes it 4 and is ignored;
        // OnirenRoundReverseManager also ignores counts of 4 or more.
        mThrowDartsCount++;
        if (mThrowDartsCount > 3) {
            return;
        }

        MonoSingleton<OnirenRoundManager>.instance.UpdateScore(areaKey);

        // The third dart ends the turn here, and the next player starts only through a player
        // change.
        if (mThrowDartsCount == 3) {
            MonoSingleton<DartsManager>.instance.FinishPlayerTurn();
            OnirenUIManager.GetInstance.ShowPlayerChangeButton();
        }
    }

    /// <summary>
    /// ゲームオーバー
    /// </summary>
    public void Gameover()
    {
        Log.i("gameover");

        // SetResult runs first, so OnirenResultArray holds the final values before they are
        // submitted here and shown on the result screen.
        MonoSingleton<OnirenScoreManager>.instance.SetResult();
        PostOnirenResult(MonoSingleton<ResultManager>.instance.OnirenResultArray);
        MonoSingleton<UIManager>.instance.GameOver();
        TeldaDor.GM.PM.LoadScene(Conster.SceneName.Result, false);
    }

    /// <summary>
    /// オニレンのリザルト登録
    /// </summary>
    /// <param name="onirenResultArray"></param>
    public void PostOnirenResult(OnirenResult[] onirenResultArray)
    {
        Log.i("length" + onirenResultArray.Length);
        // Array index i is player number i, passed to GetPlayer as i + 1. Players with an empty id
        // are skipped.
        for (int i = 0; i < onirenResultArray.Length; i++) {
            string dranetecId = TeldaDor.GM.GJ.GetPlayer(i + 1).PlayerEntiy.dranetecId;
            string awards = string.Empty;

            if (dranetecId == string.Empty) {
                continue;
            }

            var dictionary = CreateAwardDictionary(onirenResultArray[i].AwardList);
            foreach (var pair in dictionary) {
                // Builds "id,count;" pairs in the dictionary's enumeration order and then drops
                // the final semicolon; for example, id 1 twice and id 3 once give "1,2;3,1".
                string pairDescriptionArray = pair.Key.ToString() + ',' + pair.Value.ToString() + ';';
                awards += pairDescriptionArray;

                Log.i("award id " + pair.Key);
                Log.i("award count " + pair.Value);
                Log.i("awards.Length:" + awards.Length);
            }

            if (awards != string.Empty) {
                awards = awards.Remove(awards.Length - 1, 1);
            }

            TeldaDor.GM.NM.GameNet.PrepareResult(
                0,
                dranetecId,
                404,
                GBB.player_num,
                "204",
                onirenResultArray[i].KeepRoundCount.ToString(),
                "0",
                awards,
                "0",
                "0",
                "0",
                string.Empty
            );
        }
    }

    public Dictionary<int, int> CreateAwardDictionary(List<Award.Type> awardList)
    {
        Dictionary<int, int> awardDictionary = new Dictionary<int, int>();

        foreach (var award in awardList) {
            // An award's id is its enum value plus one, so enum value 0 becomes id 1. Repeats
            // increase the count, so HatTrick twice gives one entry with count 2.
            int awardId = (int)(award) + 1;

            if (awardDictionary.ContainsKey(awardId)) {
                awardDictionary[awardId] = awardDictionary[awardId] + 1;
            } else {
                awardDictionary.Add(awardId, 1);
            }
        }

        return awardDictionary;
    }

    public int CurrentPlayerNumber { get; private set; }

    public int ThrewDartsCount {
        get { return mThrowDartsCount; }
    }

    /// <summary>
    /// Returns the array itself, so callers read the live flags rather than a copy.
    /// </summary>
    public bool[] GameModeFlags {
        get { return mGameModeFlags; }
    }
}
