/*
 * Keeps per-turn flags that decide whether the round reverse dialog resets the current turn or
 * reverses to the previous player. A player change arms both the reverse option and a pending
 * clear. The next counted dart then clears every flag, which disarms reverse again. So reverse is
 * possible only between a player change and the next dart, and at any other time the dialog resets
 * the turn. It also adds the points of target hits into GotScore.
 */
using System;

/// <summary>
/// オニレンのラウンドリバース、リセットパラメータ
/// </summary>
public class OnirenRoundReverseManager : MonoSingleton<OnirenRoundReverseManager>
{
    public static event Action resetRoundEvent;         // ラウンドリセット通知
    public static event Action reverseRoundEvent;       // ラウンドリバース通知

    public bool IsPlayedAward {                         // アワード演出を再生したか
        get;
        private set;
    }

    public bool IsMissTaken {                           // ミスのペナルティを取得したか？
        get;
        private set;
    }

    public bool IsDecreasedLife {                       // ライフを減らしたか？
        get;
        private set;
    }

    public bool IsPlayerTurnFinished {                  // プレイヤーターンが終了したか
        get;
        private set;
    }

    public bool IsChangedRound {                        // ラウンド数を変えたか
        get;
        private set;
    }

    public int GotScore {                               // もらったスコア数
        get;
        private set;
    }

    public BoardAreaName BeforeTarget {                 // 前回のターゲット
        get;
        private set;
    }

    /// <summary>
    /// True only between a player change and the next counted dart, and it decides reverse versus
    /// reset.
    /// </summary>
    bool mCanReverseRound;
    /// <summary>
    /// Starts true so the first dart of the game clears the state; each player change sets it
    /// again.
    /// </summary>
    bool mClearFlag = true;

    void OnEnable()
    {
        TeldaDor.GM.GJ.hitDartsEvent += HitDartsEvent;
        RoundReverseDialog.roundReverseEvent += RoundReverseEvent;
        DartsManager.changePlayerEvent += ChangePlayerEvent;
        DartsManager.finishPlayerTurnEvent += FinishedPlayerTurnEvent;
        DartsManager.changeRoundEvent += ChangeRoundEvent;
    }

    void OnDisable()
    {
        TeldaDor.GM.GJ.hitDartsEvent -= HitDartsEvent;
        RoundReverseDialog.roundReverseEvent -= RoundReverseEvent;
        DartsManager.changePlayerEvent -= ChangePlayerEvent;
        DartsManager.finishPlayerTurnEvent -= FinishedPlayerTurnEvent;
        DartsManager.changeRoundEvent -= ChangeRoundEvent;
    }

    /// <summary>
    /// ラウンドリバースダイアログからの通知
    /// </summary>
    void RoundReverseEvent()
    {
        // Reverse hands control back to the previous player, while reset only clears the current
        // turn.
        if (mCanReverseRound) {
            Log.i("ラウンドリバース開始");
            NotifyReverseRoundEvent();
        } else {
            Log.i("ラウンドリセット開始");
            NotifyResetRoundEvent();
        }
    }

    void FinishedPlayerTurnEvent()
    {
        IsPlayerTurnFinished = true;
    }

    void ChangePlayerEvent()
    {
        mClearFlag = true;
        mCanReverseRound = true;
    }

    void ChangeRoundEvent()
    {
        IsChangedRound = true;
    }

    /// <summary>
    /// ダーツが当たった時の処理
    /// </summary>
    /// <param name="areaKey"></param>
    void HitDartsEvent(string areaKey)
    {
        // Ignores darts once four or more have been counted for the turn.
        if (MonoSingleton<OnirenSceneManager>.instance.ThrewDartsCount >= 4) {
            return;
        }

        if (mClearFlag) {
            ClearParams();
        }

        // Only target hits add points, taken from the per-area point dictionary; for example,
        // three hits worth 20 each leave GotScore at 60.
        if (!MonoSingleton<OnirenTargetManager>.instance.IsHitTarget(areaKey)) {
            return;
        }

        int score = GBB.ble_pnt_dic[areaKey];
        GotScore += score;
    }

    /// <summary>
    /// アワード演出を再生した
    /// </summary>
    public void PlayedAward()
    {
        IsPlayedAward = true;
    }

    /// <summary>
    /// ミスのペナルティを取得
    /// </summary>
    public void MissTake()
    {
        IsMissTaken = true;
    }

    /// <summary>
    /// ライフを減らしたか？
    /// </summary>
    public void DecreaseLife()
    {
        IsDecreasedLife = true;
    }

    /// <summary>
    /// スコアをクリア
    /// </summary>
    public void ClearGotScore()
    {
        GotScore = 0;
    }

    /// <summary>
    /// ラウンドをリセットする
    /// </summary>
    void NotifyResetRoundEvent()
    {
        // Subscribers run before ClearParams, so OnirenRoundManager still sees
        // IsPlayerTurnFinished from the turn being undone.
        if (resetRoundEvent != null) {
            resetRoundEvent();
        }
        OnirenUIManager.GetInstance.HidePlayerChangeButton();
        ClearParams();
    }

    /// <summary>
    /// ラウンドをリバースする
    /// </summary>
    void NotifyReverseRoundEvent()
    {
        // The same ordering as reset: through OnirenSceneManager.ReverseRound, OnirenRoundManager
        // reads IsChangedRound before it is cleared here.
        if (reverseRoundEvent != null) {
            reverseRoundEvent();
        }
        OnirenUIManager.GetInstance.HidePlayerChangeButton();
        ClearParams();
    }

    void ClearParams()
    {
        GotScore = 0;
        // Snapshots the target that is current when the turn's state is cleared.
        BeforeTarget = MonoSingleton<OnirenTargetManager>.instance.CurrentTargetName;

        // Because mCanReverseRound is cleared here, any clear, including the one on the first dart
        // of a turn, disables reverse until the next player change.
        mClearFlag = false;
        IsPlayedAward = false;
        IsMissTaken = false;
        IsDecreasedLife = false;
        IsPlayerTurnFinished = false;
        mCanReverseRound = false;
        IsChangedRound = false;
    }
}
