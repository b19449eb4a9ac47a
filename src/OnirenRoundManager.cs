/*
 * Tracks the current round: each dart's hit or miss for the active player, every player's history
 * of round results, and the round counter. OnirenSceneManager passes each counted dart to
 * UpdateScore, which compares the hit area with the current target and draws a mark. After the
 * third dart it judges the round through OnirenResultChecker, records the result, and takes a life
 * on Miss. ChangePlayer redraws the strip from the new player's history, and round change, reset
 * and reverse events adjust the counter and undo the newest recorded result. The strip has eight
 * cells, so all rounds past 8 draw into the last cell.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// オニレンのラウンドを管理する
/// </summary>
public class OnirenRoundManager : MonoSingleton<OnirenRoundManager>
{
    public OnirenRoundScoreContainer roundScoreContainer;

    /// <summary>
    /// Holds the current turn's hits and misses. It is replaced with a new list at initialization,
    /// on player change, on reset and on reverse.
    /// </summary>
    List<Oniren.ShotResult> mShotResultList;
    /// <summary>
    /// Indexed by player number and sized from player_num in OnInitialize. Each finished turn adds
    /// one TotalResult, and a reset or reverse removes the newest one.
    /// </summary>
    List<Oniren.TotalResult>[] mTotalResultArray;    // 各プレイヤーの変遷記録を残す

    public int CurrentRoundCount { get; private set; }    // 現在何ラウンド目か

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a disabled manager from being called
    /// by these events.
    /// </summary>
    void OnEnable()
    {
        DartsManager.changeRoundEvent += ChangeRoundEvent;
        OnirenRoundReverseManager.resetRoundEvent += ResetRoundEvent;
        OnirenSceneManager.reverseRoundEvent += ReverseRoundEvent;
    }

    void OnDisable()
    {
        DartsManager.changeRoundEvent -= ChangeRoundEvent;
        OnirenRoundReverseManager.resetRoundEvent -= ResetRoundEvent;
        OnirenSceneManager.reverseRoundEvent -= ReverseRoundEvent;
    }

    public override void OnInitialize()
    {
        InitShotResultList();

        // Must be built before any UpdateScore or ChangePlayer, which index this array by the
        // current player.
        mTotalResultArray = new List<Oniren.TotalResult>[GBB.player_num];
        for (int i = 0; i < mTotalResultArray.Length; i++) {
            mTotalResultArray[i] = new List<Oniren.TotalResult>();
        }

        CurrentRoundCount = 1;

        // The label always shows the round out of 99. Going past round 99 in ChangeRoundEvent ends
        // the game.
        roundScoreContainer.RoundCountText = CurrentRoundCount + "/99";

        // Cancelling first leaves only one ShowTarget pending; the target lamp lights 1.5 seconds
        // after initialization.
        if (IsInvoking("ShowTarget")) {
            CancelInvoke("ShowTarget");
        }

        Invoke("ShowTarget", 1.5f);
    }

    /// <summary>
    /// ラウンドのリセットイベント
    /// </summary>
    void ResetRoundEvent()
    {
        // プレイヤーターン終了後にリセットした場合
        if (MonoSingleton<OnirenRoundReverseManager>.instance.IsPlayerTurnFinished) {
            // A TotalResult was recorded only if the turn had already finished, so only then is
            // the newest entry removed. A reset in the middle of a turn leaves the history
            // untouched.
            int currentPlayerNumber = MonoSingleton<OnirenSceneManager>.instance.CurrentPlayerNumber;
            int count = mTotalResultArray[currentPlayerNumber].Count;
            mTotalResultArray[currentPlayerNumber].RemoveAt(count - 1);
        }

        // Clears the current turn's marks. The cell cleared is the round number capped at 8, which
        // is the same cell UpdateScore drew into.
        InitShotResultList();

        // 現在のラウンド結果をクリアする
        roundScoreContainer.ClearSprite(Mathf.Min(CurrentRoundCount, 8));

        // オレンジランプをクリアする
        MonoSingleton<RoundResultContainer>.instance.ClearAllTest();
    }

    /// <summary>
    /// ラウンドをリバースするイベント
    /// </summary>
    void ReverseRoundEvent()
    {
        // ラウンドをチェンジしていた場合
        if (MonoSingleton<OnirenRoundReverseManager>.instance.IsChangedRound) {
            // Steps back a round only if the undone turn had crossed into a new round, so the
            // counter matches the player being restored.
            CurrentRoundCount--;
        }

        // 現在のプレイヤーの履歴を取消す
        int currentPlayerNumber = MonoSingleton<OnirenSceneManager>.instance.CurrentPlayerNumber;
        // OnirenSceneManager.ReverseRound switches CurrentPlayerNumber back before it raises this
        // event, so this removes the newest entry of the previous player. Unlike a reset, this
        // removal happens in every case.
        int count = mTotalResultArray[currentPlayerNumber].Count;
        mTotalResultArray[currentPlayerNumber].RemoveAt(count - 1);

        InitShotResultList();

        // 現在のラウンド結果をクリアする
        roundScoreContainer.ClearSprite(Mathf.Min(CurrentRoundCount, 8));

        // オレンジランプをクリアする
        MonoSingleton<RoundResultContainer>.instance.ClearAllTest();

        // The label is updated after the possible decrement. ChangePlayer then redraws the strip
        // from the restored player's history and schedules the target lamp.
        roundScoreContainer.RoundCountText = CurrentRoundCount + "/99";

        // 前のプレイヤーにする
        ChangePlayer();
    }

    /// <summary>
    /// ダーツが当たった時の処理を行う
    /// </summary>
    /// <param name="areaKey"></param>
    public void UpdateScore(string areaKey)
    {
        BoardAreaName boardAreaName = BoardAreaNameDictionary.GetBoardAreaName(areaKey);

        // Already includes this dart, because OnirenSceneManager increments it before calling, so
        // it is 1 to 3 here.
        int throwDartsCount = MonoSingleton<OnirenSceneManager>.instance.ThrewDartsCount;

        int roundCountMin = 0;
        // Rounds 1 to 8 use their own cell; from round 9 on everything draws into cell 8, so round
        // 12 uses cell 8.
        if (CurrentRoundCount < 9)  {
            roundCountMin = CurrentRoundCount;
        } else {
            roundCountMin = 8;
        }

        // 当たり
        if (boardAreaName == MonoSingleton<OnirenTargetManager>.instance.CurrentTargetName) {
            // A hit is an exact match between the board area looked up from the key and the
            // current target name.
            mShotResultList.Add(Oniren.ShotResult.Success);
            roundScoreContainer.SetShotScore(roundCountMin, throwDartsCount, Oniren.ShotResult.Success);

            // The lamp and effect play only for the first two darts. The third dart's feedback
            // comes from the round result effects further down.
            if (throwDartsCount < 3) {
                // ランプ演出
                TeldaDor.GM.LEDController.TargetHit(
                    areaKey,
                    PlayerPrefs.GetString("CustomHitLEDColor4", "00007D"),
                    PlayerPrefs.GetString("CustomHitLEDColor5", "00CC7D"),
                    MonoSingleton<OnirenSceneManager>.instance.CurrentPlayerNumber + 1
                );

                // ヒットエフェクト
                OnirenUIManager.GetInstance.PlayHitEffect();
            }

        // はずれ
        } else {
            mShotResultList.Add(Oniren.ShotResult.Fail);
            roundScoreContainer.SetShotScore(roundCountMin, throwDartsCount, Oniren.ShotResult.Fail);

            if (throwDartsCount < 3) {
                // ランプ演出
                TeldaDor.GM.LEDController.TargetHit(
                    "MISS@",
                    PlayerPrefs.GetString("CustomHitLEDColor4", "00007D"),
                    PlayerPrefs.GetString("CustomHitLEDColor5", "00CC7D"),
                    MonoSingleton<OnirenSceneManager>.instance.CurrentPlayerNumber + 1
                );

                // ミスエフェクト
                OnirenUIManager.GetInstance.PlayMissEffect();
            }
        }

        // Runs for every dart, including the third.
        MonoSingleton<RoundResultContainer>.instance.SetResultScore(throwDartsCount, areaKey);

        // The first two darts end here, and only the third dart judges the round.
        if (throwDartsCount < 3) {
            return;
        }

        if (IsInvoking("ShowTarget")) {
            CancelInvoke("ShowTarget");
        }

        Invoke("ShowTarget", 1.5f);

        // Judges all the marks collected this turn. The same result is drawn in the round cell,
        // where Excellent appears as Clear, and is stored in the player's history.
        Oniren.TotalResult totalResult = OnirenResultChecker.CheckResult(mShotResultList);
        roundScoreContainer.SetTotalResult(roundCountMin, totalResult);

        // リストに結果を登録
        mTotalResultArray[MonoSingleton<OnirenSceneManager>.instance.CurrentPlayerNumber].Add(totalResult);

        switch (totalResult) {
            // A Miss costs one life and tells OnirenRoundReverseManager that the penalty was
            // taken.
            case Oniren.TotalResult.Miss:
                MonoSingleton<OnirenLifeManager>.instance.DecrementLife();
                OnirenUIManager.GetInstance.PlayFailedEffect();
                MonoSingleton<OnirenRoundReverseManager>.instance.MissTake();
                break;

            case Oniren.TotalResult.Clear:
                OnirenUIManager.GetInstance.PlayClearEffect();
                break;

            case Oniren.TotalResult.Excellent:
                OnirenUIManager.GetInstance.PlayExcellentEffect();
                break;
        }
    }

    /// <summary>
    /// プレイヤーを変更する
    /// </summary>
    public void ChangePlayer()
    {
        roundScoreContainer.ClearAllSprite();

        // Redraws the strip from the current player's history. With fewer than 8 entries, entry i
        // goes into cell i + 1 starting from cell 1.
        var currentPlayerResult = mTotalResultArray[MonoSingleton<OnirenSceneManager>.instance.CurrentPlayerNumber];

        if (currentPlayerResult.Count < 8)     {
            for (int i = 0; i < currentPlayerResult.Count; i++) {
                var result = currentPlayerResult[i];
                var cell = i + 1;
                roundScoreContainer.SetTotalResult(cell, result);
            }
        } else {
            // With 8 or more entries, the newest seven fill cells 7 down to 1 and cell 8 stays
            // empty for the round being played. For example, with 10 entries, entries 9 down to 3
            // fill cells 7 down to 1.
            var index = currentPlayerResult.Count - 1;
            for (int cell = 7; cell > 0; cell--) {
                var result = currentPlayerResult[index];
                roundScoreContainer.SetTotalResult(cell, result);
                index--;
            }
        }

        // オレンジランプをクリアする
        MonoSingleton<RoundResultContainer>.instance.ClearAllTest();

        InitShotResultList();

        // ターゲットエリア番号を表示する
        if (IsInvoking("ShowTarget")) {
            CancelInvoke("ShowTarget");
        }

        // Uses a 3 second delay instead of 1.5, and cancelling first leaves only one call pending.
        Invoke("ShowTarget", 3f);
    }

    void ChangeRoundEvent()
    {
        CurrentRoundCount++;

        roundScoreContainer.RoundCountText = CurrentRoundCount + "/99";

        // Counting past 99 ends the game: the increment to 100 calls FinishAllRound and then
        // Gameover.
        if (CurrentRoundCount > 99) {
            MonoSingleton<OnirenLifeManager>.instance.FinishAllRound();
            MonoSingleton<OnirenSceneManager>.instance.Gameover();
        }
    }

    /// <summary>
    /// Judges a turn that a player change cut short before three darts. Darts not thrown count as
    /// nothing, so under the normal rules one hit on a single target gives Miss and costs a life.
    /// Unlike UpdateScore, it draws nothing and plays no effect.
    /// </summary>
    public void CheckTotalResultUntilNow()
    {
        Oniren.TotalResult totalResult = OnirenResultChecker.CheckResult(mShotResultList);
        mTotalResultArray[MonoSingleton<OnirenSceneManager>.instance.CurrentPlayerNumber].Add(totalResult);

        if (totalResult == Oniren.TotalResult.Miss) {
            MonoSingleton<OnirenLifeManager>.instance.DecrementLife();
            MonoSingleton<OnirenRoundReverseManager>.instance.MissTake();
        }
    }

    void InitShotResultList()
    {
        mShotResultList = new List<Oniren.ShotResult>();
    }

    void ShowTarget()
    {
        // Builds the lamp pattern. A target containing B gives forty zeros; any other target gives
        // two characters for each number from 1 to 20 in order, "05" at the target number and "00"
        // everywhere else.
        string targetAreaNumberLedFormat = string.Empty;

        // 有効なエリア番号1から20をLED発光フォーマットに変換
        string target = MonoSingleton<OnirenTargetManager>.instance.CurrentTargetArea;

        if (target.Contains("B")) {
            targetAreaNumberLedFormat = "0000000000000000000000000000000000000000";
        } else {
            // Drops the first character, so "T17" becomes "17" and the seventeenth pair becomes
            // "05". The rest must parse as an integer.
            target = target.Remove(0, 1);

            for (int i = 1; i <= 20; i++) {
                string format = "00";

                if (int.Parse(target) == i) {
                    format = "05";
                }

                targetAreaNumberLedFormat += format;
            }
        }

        // エリアを表示する
        TeldaDor.GM.LEDController.LightUpTarget(targetAreaNumberLedFormat);
    }
}
