/*
 * Fills one list row from a ProkitForBeaconEntity: name and code labels, a logo shown only when
 * logined is 1, and a background color picked by index; clicking the row opens
 * Panel_Beacon_ProkitLogin with the same entity.
 */
using UnityEngine;
using TeldaDor;


public class BeaconProkitItem : MonoBehaviour {

    private ProkitForBeaconEntity mProkitForBeaconEntity;
	public UILabel _LabName;
	public UILabel _LabId;
	public Color[] _BgColor;
	public GameObject _LoginedLogo;
	void Start () {
	
	}


	public void Init(ProkitForBeaconEntity prokit,int colorIndex)
	{

		mProkitForBeaconEntity = prokit;

		_LabName.text = prokit.name;

		_LabId.text = prokit.code.ToString();

		if(prokit.logined == 1)
		{
			_LoginedLogo.SetActive(true);
		}
		else
		{ 
			_LoginedLogo.SetActive(false);
		}

		// Odd indices take _BgColor[0] and even ones take _BgColor[1], so _BgColor needs at least
		// two entries; the list starts counting at 1, so its first row gets _BgColor[0].
		if(colorIndex%2 == 1)
		{
			this.GetComponent<UISprite>().color = _BgColor[0];
		}
		else
		{
			this.GetComponent<UISprite>().color = _BgColor[1];
		}

	}

	public void OnItemClick()
	{
	    GM.PM.OpenPage<Panel_Beacon_ProkitLogin>(mProkitForBeaconEntity);
	}

}
