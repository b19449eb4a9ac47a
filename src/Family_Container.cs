/*
 * Lays out the family slots on the player-select screen. All slots and titles start hidden, and
 * once logged in, one slot is filled for each of the user's players. This container and the guest
 * container then move to the positions for that count, and the matching title is shown. A short
 * delayed call then puts the first slot at x = -200.
 */
using UnityEngine;
using DRAVOVIA.PlayerSelect.UI;
using TeldaDor;

public class Family_Container : MonoBehaviour
{

	FamilyPlayerItem[] mFamilies;

	public Transform _GuestContainer;
	public Transform[] _FamilyContainerPositions;
	public Transform[] _GuestContainerPositions;
	public GameObject[] _FamilyTitle;

	void Start()
	{
		mFamilies = GetComponentsInChildren<FamilyPlayerItem>();
		RefreshFamilies();
	}

	void RefreshFamilies()
	{
		int familyCount = 0;
		foreach(FamilyPlayerItem f in mFamilies)
		{
			// Every slot starts transparent, and only the filled slots are made visible below.
			f.GetComponent<UIWidget>().alpha = 0;
		}

		foreach(GameObject g in _FamilyTitle)
		{
			g.SetActive(false);
		}

		if(!GM.DBM.Logined)
			return;

		foreach(PlayerEntity f in GM.DBM.UserEntity.Players)
		{
			// There must be at least as many slots as the user has players.
			mFamilies[familyCount].GetComponent<UIWidget>().alpha = 1;
			mFamilies[familyCount].Init(f,false);
			familyCount++;
		}
		// Uses the last filled index, so two players pick the second layout slot; with no players
		// no layout slot is picked.
		if(familyCount > 0)
			MoveContainer(familyCount - 1);
		
		Invoke("move",0.01f);
	}

	void MoveContainer(int index)
	{
		// Each position array needs one entry for each possible player count.
		gameObject.transform.localPosition = _FamilyContainerPositions[index].localPosition;
		_GuestContainer.localPosition = _GuestContainerPositions[index].localPosition;
		_FamilyTitle[index].SetActive(true);
	}

	private void move()
	{
		mFamilies[0].transform.localPosition = new Vector3(-200,0,0);
	}
}
