/*
 * Chooses and displays the area players must hit, updating the label, CurrentTargetName and the
 * board glow. A new random target is drawn at initialization and on every round change. On a
 * reverse that crossed a round, the target saved by OnirenRoundReverseManager is restored.
 * IsHitTarget compares a hit area against CurrentTargetName.
 */
using UnityEngine;

public class OnirenTargetManager : MonoSingleton<OnirenTargetManager>
{
	public BoardAreaName CurrentTargetName { get; private set; }

	public UILabel targetLabel;

	public OnirenBoard onirenBoard;
	
	public string CurrentTargetArea;

	private void OnEnable()
	{
		DartsManager.changeRoundEvent += ChangeRoundEvent;

		OnirenSceneManager.reverseRoundEvent += ReverseRoundEvent;
	}

	private void OnDisable()
	{
		DartsManager.changeRoundEvent -= ChangeRoundEvent;

		OnirenSceneManager.reverseRoundEvent -= ReverseRoundEvent;
	}

	public override void OnInitialize()
	{
		ChangeTarget();
	}

	void ChangeRoundEvent()
	{
		ChangeTarget();
	}

	private void ReverseRoundEvent()
	{
		if (OnirenRoundReverseManager.instance.IsChangedRound)
		{
			// Casting the enum to int and using it as a dictionary index relies on BoardAreaName
			// values lining up with the key order.
			string key = BoardAreaNameDictionary.GetKey((int)OnirenRoundReverseManager.instance.BeforeTarget);

			CurrentTargetName = BoardAreaNameDictionary.GetBoardAreaName(key);

			targetLabel.text = GBB.ble_nm_dic[key];

			// グロー表示
			onirenBoard.ShowTragetArea(CurrentTargetName);
		}
	}

	public bool IsHitTarget(string areaKey)
	{
		BoardAreaName boarAreaName = BoardAreaNameDictionary.GetBoardAreaName(areaKey);

		if (boarAreaName == CurrentTargetName)
			return true;
		else
			return false;
	}

	//完全ランダム
	public void ChangeTarget()
	{
		string key;

		while (true)
		{
			// Random.Range with int arguments excludes the upper bound, so indexes run from 0 to
			// Count - 3 and the last two entries are never drawn. Any area whose enum name
			// contains the character 1 is rejected and drawn again.
			int targetDictionaryIndex = UnityEngine.Random.Range(0, BoardAreaNameDictionary.Count - 2);
			key = BoardAreaNameDictionary.GetKey(targetDictionaryIndex);

			CurrentTargetName = BoardAreaNameDictionary.GetBoardAreaName(key);

			if (!(CurrentTargetName.ToString().Contains("1")))
			{
				break;
			}

		}

		string name = GBB.ble_nm_dic[key];
		targetLabel.text = name;
		// CurrentTargetArea is set only here; ReverseRoundEvent updates CurrentTargetName and the
		// label but not this field.
		CurrentTargetArea = name;

		// グロー表示
		onirenBoard.ShowTragetArea(CurrentTargetName);
	}

	public string CurrentTargetAreaName
	{
		get
		{
			// Derived from CurrentTargetName on each read, so it follows both new and restored
			// targets.
			string key = BoardAreaNameDictionary.GetKey((int)CurrentTargetName);

			string currentTargetName = GBB.ble_nm_dic[key];

			return currentTargetName;
		}
	}
}
