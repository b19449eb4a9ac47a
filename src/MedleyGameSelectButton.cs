/*
 * Clicking passes the inspector-set game name to the MedleyGameSelectButtonGrid it sits under,
 * which then starts that game.
 */
using UnityEngine;

public class MedleyGameSelectButton : MonoBehaviour
{
	public string _SelectGameName;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	public void OnClick()
	{
		GetComponentInParent<MedleyGameSelectButtonGrid>().SelectGame(_SelectGameName);
        Log.i("gamename"+_SelectGameName);
	}
}
