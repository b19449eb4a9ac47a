/*
 * Result screen manager whose Start clears GameEndFlag on the shared UIManager singleton.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TeldaDor;
using DRAVOVIA.Game;

public class Result_UIManager : UIManager
{
	public override void OnInitialize()
	{
		base.OnInitialize();
	}

	void Start()
	{
		MonoSingleton<UIManager>.instance.GameEndFlag = false;
	}
}
