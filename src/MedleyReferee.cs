/*
 * A singleton that runs the cork roulette deciding who throws first. Start shows the cork label
 * and, after 1.2 seconds, plays a sound and asks the mode grid to pick a first player.
 * FinishedRoulette marks the roulette done and swaps the labels, and windows check
 * IsFinishedRoulette before accepting clicks. Setting FirstPlayerId stores the choice and either
 * shows the start button and hides the game-select grid, or, when Choice is set, hands over to the
 * grid's choice selection.
 */
using UnityEngine;
using System.Collections;
using TeldaDor;

/// <summary>
/// Medleyの進行を管理するオブジェクト
/// </summary>
public class MedleyReferee : MonoSingleton<MedleyReferee>
{
    public MedleyModeGrid matchModeGrid = null;
    public MedleyGameStartButton _GameStartButon = null;
    public MedleyGameSelectButtonGrid _GameSelectButtonGrid=null;
    public bool Choice = false;
    public GameObject CorkLabel;
    public GameObject FirstLabel;

    /// <summary>
    /// 先攻判定が終了したか否か
    /// </summary>
    private bool mIsFinishedRoulette = false;

    /// <summary>
    /// 先攻のuser_id。
    /// 未定の場合は負の値をとる
    /// </summary>
    private int mFirstPlayerId = -1;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        // The coroutine's first step is a wait, so the label changes below take effect before the
        // roulette starts.
        StartCoroutine(StartRoulette());
        CorkLabel.SetActive(true);
        FirstLabel.SetActive(false);
    }

    /// <summary>
    /// ルーレットを開始する
    /// </summary>
    /// <returns>IEnumerator</returns>
    public IEnumerator StartRoulette()
    {
        yield return new WaitForSeconds(1.2f);
        GM.Sound.PlaySE(SE.Channel.CORK_BUTTON);
        matchModeGrid.SelectFirst();
    }

	
	/// <summary>
	/// ルーレットシステムを終了する
	/// </summary>
	public void FinishedRoulette() {
		mIsFinishedRoulette = true;
		CorkLabel.SetActive (false);
		FirstLabel.SetActive (true);
	}

    /// <summary>
    /// 先攻判定が終了したか否かを返す。
    /// </summary>
    public bool IsFinishedRoulette
    {
        get
        {
            return this.mIsFinishedRoulette;
        }
    }

    /// <summary>
    /// 先攻のユーザーのuser_idを登録する
    /// </summary>
    public int FirstPlayerId
    {
        get
        {
            return mFirstPlayerId;
        }

        set
        {
            // The value is stored before the UI is switched, so handlers reached from here already
            // see the new ID.
            mFirstPlayerId = value;
			if(!Choice)
			{
				_GameStartButon.Show();
				_GameSelectButtonGrid.Hide();
			}
			else
			{
				_GameSelectButtonGrid.ChoiceSelect();
			}
        }
    }
}
