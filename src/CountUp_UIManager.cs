/*
 * UI manager for the basic count-up game; it adds nothing beyond the base initialization.
 */
using UnityEngine;
using TeldaDor;

/// <summary>
/// カウントアップ系の素ののゲームのUI管理クラス
/// </summary>
public class CountUp_UIManager : UIManager
{
    public override void OnInitialize()
	{
        base.OnInitialize();
	}

}
