/*
 * Keeps the round count for Hidden Cut Throat and each player's per-dart results, which feed the
 * round score chart. totalRoundScore holds three lists per player, one per throw slot, and a
 * finished round appends one entry to each. UpdateScore runs once per dart and collects the
 * round's results, committing them on the third dart. CheckTotalResultUntilNow commits shorter
 * rounds padded with Miss. ChangePlayer redraws the chart for the incoming player, and ResetRound
 * undoes the round in progress. The round count moves on through DartsManager.changeRoundEvent,
 * subscribed only while the component is enabled.
 */
using TeldaDor;
using static TeldaDor.GM;
using System.Collections.Generic;
using UnityEngine;

public class HiddenCutThroatRoundManager : MonoSingleton<HiddenCutThroatRoundManager>
{
    public int CurrentRoundCount { get; private set; }
    public bool CountAnime { get; set; }

    public StandardCricketRoundScoreContainer roundScoreContainer;
    /// <summary>
    /// Indexed as [player, throw slot] and sized from GBB.player_num; PlayCountAnimation reads
    /// index CurrentRoundCount - 1 of each list as the current round.
    /// </summary>
    List<StandardCricket.ScoreStyle>[,] totalRoundScore;   //各プレイヤーのラウンドごとのスコアスタイル
    int shotRoundScore;     //何点入ったか
    int threwDartsCount;    //投矢数
    int GotScore;           //取得したスコア
    List<StandardCricket.ScoreStyle> roundMark = new List<StandardCricket.ScoreStyle>();

    #region interface
    /// <summary>
    /// Each round change raised by DartsManager increments CurrentRoundCount through
    /// ChangeRoundEvent.
    /// </summary>
    private void OnEnable()
    {
        DartsManager.changeRoundEvent += ChangeRoundEvent;
    }
    private void OnDisable()
    {
        DartsManager.changeRoundEvent -= ChangeRoundEvent;
    }
    #endregion
    public override void OnInitialize()
    {
        // The array must be allocated first, because its elements start as null and the loop below
        // fills them.
        ResetRoundScore();
        CountAnime = false;
        roundMark = new List<StandardCricket.ScoreStyle>();
        for(int p = 0; p < GBB.player_num; p++)
        {
            for(int i = 0; i < 3; i++)
            {
                totalRoundScore[p, i] = new List<StandardCricket.ScoreStyle>();
            }
        }
        CurrentRoundCount = 1;
        SetRoundNum();
    }

    /// <summary>
    /// Round/Round(int/int)を表示
    /// </summary>
    public void SetRoundNum()
    {
        MonoSingleton<UIManager>.instance.SetRoundCountText(CurrentRoundCount.ToString() + "/" + GBB.round_num.ToString());
    }

    public void UpdateScore(string areaKey, StandardCricket.ScoreStyle Style)
    {
        int roundCount = CurrentRoundCount;
        threwDartsCount = MonoSingleton<HiddenCutThroatSceneManager>.instance.ThrewDartsCount;
        int currentPlayer = MonoSingleton<HiddenCutThroatSceneManager>.instance.CurrentPlayerNumber;

        // The chart has eight rows, so any dart from round 9 on is drawn in row 8; for example,
        // round 10 writes row 8.
        if(CurrentRoundCount > 8) { roundCount = 8; }
        roundScoreContainer.NewSetRoundScore(roundCount, threwDartsCount, Style);     //スコア図に格納する
        Log.i("投矢数" + threwDartsCount + " areaKey Round->" + areaKey + " Style->" + Style);

        MonoSingleton<UIManager>.instance.SetResultScoreText(threwDartsCount, areaKey, GBB.sel_s_color(areaKey));  //リザルト文字表示

        roundMark.Add(Style);

        // The first two darts are only collected. The third copies roundMark[0..2] into the three
        // slot lists, which relies on roundMark being emptied at each player change or reset.
        if (threwDartsCount < 3)
        {
            return;
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                totalRoundScore[currentPlayer, i].Add(roundMark[i]);   //いつ使うかわからないのでとりあえず
            }
        }

        Log.i("マークアニメーション再生判定マーク数" + MonoSingleton<HiddenCutThroatTargetManager>.instance.RoundMarkCount);

        //マークアニメーション再生回数判定
        if (MonoSingleton<HiddenCutThroatScoreManager>.instance.countAwardFlag && 
            !MonoSingleton<StandardCRRoundReverseManager>.instance.IsPlayedAward)
        {
            CountAnime = true;
            Log.i(roundMark[0].ToString() + "1投目" + roundMark[1].ToString() + "2投目" + roundMark[2].ToString() + "3投目");

            HiddenCutThroatUIManager.GetInstance.PlayStandardCricketAnimation(currentPlayer,
                                                                              roundMark[0],
                                                                              roundMark[1],
                                                                              roundMark[2]);
        }
        
        // currentPlayer is 0-based, so the match is the last active player in the final round.
        // Calling ChangeRoundEvent here pushes the count past round_num and ends the game: with
        // round_num 8 and two players, player index 1 in round 8 makes the count 9, and GameEnd
        // runs.
        if(CurrentRoundCount == GBB.round_num && (currentPlayer+1) == HiddenCutThroatUIManager.GetInstance.ActivePlayer_Num)
        {
            MonoSingleton<HiddenCutThroatScoreManager>.instance.GameSetFlag = true;
            ChangeRoundEvent();
        }        
    }

    /// <summary>
    /// ラウンドチェンジタイミングでラウンドが変わった回数データをインクリメント
    /// </summary>
    private void ChangeRoundEvent()
    {
        // The count is incremented before the check, so the round after the last one ends the game
        // and is never shown.
        CurrentRoundCount++;

        /* ゲーム終了状態ならここを通さない */
        if (CurrentRoundCount > GBB.round_num)
        {
            HiddenCutThroatUIManager.GetInstance.GameEnd();
        }
        else
        {
            SetRoundNum();
        }
    }

    public void ChangePlayer(int currentPlayerNumber)
    {
        // Clears the per-turn state before the incoming player's history is drawn.
        GotScore = 0;                   //取得したスコアをクリア
        roundMark = new List<StandardCricket.ScoreStyle>();    //マークしたかどうか
        CountAnime = false;               //点滅処理2重掛け防止
        MonoSingleton<HiddenCutThroatTargetManager>.instance.RoundMarkCount = 0;    //3投で0.3秒点滅させるためにマーク再生回数用のカウントを初期化
        //スコア図をクリア
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                roundScoreContainer.NewSetRoundScore(i + 1, j + 1, StandardCricket.ScoreStyle.None);
            }
        }   

        //それまでの全プレイヤーのラウンド結果をスコア図に表示
        if(CurrentRoundCount < 9)
        {
            // Up to round 8, entry j of slot list i is drawn in row j + 1, column i + 1.
            for (int i = 0; i < 3; i++)
            {
                //1人目の1～3投目…2p目の1～3投目…
                for (int j = 0; j < totalRoundScore[currentPlayerNumber, i].Count; j++)
                {
                    roundScoreContainer.NewSetRoundScore(j + 1, i + 1, totalRoundScore[currentPlayerNumber, i][j]);
                }
            }
        }
        else
        {
            Log.i("9ラウンド以降");
            for (int i = 0; i < 3; i++)
            {
                // From round 9 on, only the last seven entries are drawn into rows 1 to 7; with 10
                // entries, indexes 3 to 9 fill rows 1 to 7.
                int loopEndIndex = totalRoundScore[currentPlayerNumber, i].Count - 7;   //スコアボードからあふれた分を切り捨てる
                int roundCount = 1;
                for(int j = loopEndIndex; j < totalRoundScore[currentPlayerNumber,i].Count; j++)
                {
                    roundScoreContainer.NewSetRoundScore(roundCount, i + 1, totalRoundScore[currentPlayerNumber, i][j]);
                    roundCount++;               
                }
                //8R目3投目にスコアが残ってしまうのでクリア
                roundScoreContainer.NewSetRoundScore(CurrentRoundCount, i + 1, StandardCricket.ScoreStyle.None);
            }
        }

        shotRoundScore = 0;     //取得スコアをクリア
    }

    /// <summary>
    /// マーク済みエリアにマークし直した時にラウンドをリセットする
    /// </summary>
    public void ResetRound()
    {
        CountAnime = false;
        int currentPlayerNumber = MonoSingleton<HiddenCutThroatSceneManager>.instance.CurrentPlayerNumber;

        //リセット時、マークアニメーションが必要な投矢数だったらroundScoreからroundMarkを消す
        if(threwDartsCount >= 3)  
        {
            // Entries are removed only when three darts were thrown, because only then did
            // UpdateScore commit them. The last index of slot list 0 is used for all three lists,
            // so their lengths must match.
            int currentIndex = totalRoundScore[currentPlayerNumber, 0].Count;
            for(int i = 0; i < 3; i++)
            {
                totalRoundScore[currentPlayerNumber, i].RemoveAt(currentIndex - 1);
            }
        }

        shotRoundScore -= GotScore;

        //スコア表を一つ前の状態に戻す
        if (CurrentRoundCount > 8)
        {
            for (int i = 0; i < 3; i++)
            {
                roundScoreContainer.NewSetRoundScore(8, i + 1, StandardCricket.ScoreStyle.None);
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                roundScoreContainer.NewSetRoundScore(CurrentRoundCount, i + 1, StandardCricket.ScoreStyle.None);
            }
        }
        MonoSingleton<RoundResultContainer>.instance.ClearAllTest();        //今回のラウンドでマークした文字列を消す。
        roundMark = new List<StandardCricket.ScoreStyle>();
        GotScore = 0;
    }

    private void ResetRoundScore()
    {
        totalRoundScore = new List<StandardCricket.ScoreStyle>[GBB.player_num, 3];
    }

    /// <summary>
    /// Commits a round that ended with fewer than three darts, filling the unthrown slots with
    /// Miss: after two darts, slots 0 and 1 get roundMark and slot 2 gets Miss. With three darts
    /// nothing is added, because UpdateScore already committed them.
    /// </summary>
    public void CheckTotalResultUntilNow(int currentPlayerNumber, int threwDartsCount)
    {
        Log.i("投矢数" + threwDartsCount);
        switch (threwDartsCount)
        {
            case 0:
                for (int i = 0; i < 3; i++)
                {
                    totalRoundScore[currentPlayerNumber, i].Add(StandardCricket.ScoreStyle.Miss);
                }
                break;
            case 1:
                totalRoundScore[currentPlayerNumber, 0].Add(roundMark[0]);
                for (int i = 1; i < 3; i++)
                {
                    totalRoundScore[currentPlayerNumber, i].Add(StandardCricket.ScoreStyle.Miss);
                }
                break;
            case 2:
                for (int i = 0; i < 2; i++)
                {
                    totalRoundScore[currentPlayerNumber, i].Add(roundMark[i]);
                }
                totalRoundScore[currentPlayerNumber, 2].Add(StandardCricket.ScoreStyle.Miss);
                break;
        }

        if (MonoSingleton<HiddenCutThroatScoreManager>.instance.countAwardFlag && CountAnime == false)
        {
            CountAnime = true;
            PlayCountAnimation();
        }
    }

    public void PlayCountAnimation()
    {
        // The animation is skipped once the game has ended, but CountAward below still runs.
        if (!MonoSingleton<UIManager>.instance.GameEndFlag)   //ゲーム終了後はアニメしない=Falseの時入る 
        {
            // Reads entry CurrentRoundCount - 1 of each slot list, so the current round must
            // already be committed.
            HiddenCutThroatUIManager.GetInstance.PlayStandardCricketAnimation(MonoSingleton<HiddenCutThroatSceneManager>.instance.CurrentPlayerNumber,
                                                                              totalRoundScore[MonoSingleton<HiddenCutThroatSceneManager>.instance.CurrentPlayerNumber, 0][CurrentRoundCount - 1],
                                                                              totalRoundScore[MonoSingleton<HiddenCutThroatSceneManager>.instance.CurrentPlayerNumber, 1][CurrentRoundCount - 1],
                                                                              totalRoundScore[MonoSingleton<HiddenCutThroatSceneManager>.instance.CurrentPlayerNumber, 2][CurrentRoundCount - 1]);
        }

        int currentPlayer = MonoSingleton<HiddenCutThroatSceneManager>.instance.CurrentPlayerNumber;
        MonoSingleton<HiddenCutThroatScoreManager>.instance.CountAward(currentPlayer, MonoSingleton<HiddenCutThroatTargetManager>.instance.RoundMarkCount);
    }

}
