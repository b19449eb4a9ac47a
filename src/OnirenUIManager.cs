/*
 * Stores itself as the static instance in Start and starts the game with sound and LEDs. Each
 * effect method instantiates a prefab from effectPrefabArray under this object by a fixed index,
 * so the array needs at least five entries in this order: hit, miss, failed, clear, excellent.
 */
using UnityEngine;

public class OnirenUIManager : UIManager 
{
	public GameObject[] effectPrefabArray;

	private static OnirenUIManager sInstance;
	
	// Use this for initialization
	void Start () 
	{
		sInstance = this;

		UIManager.instance.GameStart();

		TeldaDor.GM.Sound.PlaySE(SE.Channel.GAME_START);

		TeldaDor.GM.LEDController.GameStart();
	}

	public static OnirenUIManager GetInstance
	{
		get
		{
			return sInstance;
		}
	}

	public override void ShowHowToPlayDialog()
	{
		HowToPlayDialog.instance.ShowOniren();
	}

	// ヒット
	public void PlayHitEffect()
	{
		NGUITools.AddChild(gameObject, effectPrefabArray[0]);

		TeldaDor.GM.Sound.PlaySE(SE.Channel.Hit);
	}

	// ミス
	public void PlayMissEffect()
	{
		NGUITools.AddChild(gameObject, effectPrefabArray[1]);

		TeldaDor.GM.Sound.PlaySE(SE.Channel.Miss);
	}

	// チャレンジ失敗
	public void PlayFailedEffect()
	{
		NGUITools.AddChild(gameObject, effectPrefabArray[2]);

		TeldaDor.GM.Sound.PlaySE(SE.Channel.Failed);

		TeldaDor.GM.LEDController.FailedAction();
	}

	// チャレンジ成功
	public void PlayClearEffect()
	{
		NGUITools.AddChild(gameObject, effectPrefabArray[3]);

		TeldaDor.GM.Sound.PlaySE(SE.Channel.Clear);

		TeldaDor.GM.LEDController.ClearAction();
	}

	// 全クリア
	public void PlayExcellentEffect()
	{
		NGUITools.AddChild(gameObject, effectPrefabArray[4]);

		TeldaDor.GM.Sound.PlaySE(SE.Channel.Excellent);

		TeldaDor.GM.LEDController.OneLineRainbowLoop();
	}
}
