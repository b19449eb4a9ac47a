#if UNITY_IPHONE
#endif

using UnityEngine;
using System.Collections;
using TeldaDor;

public struct iBeaconEntity
{
    public string UUID;
    public string Name;
    public int Major;
    public int Minor;

    public iBeaconEntity(string name,string uUID,int major, int minor)
    {
        UUID = uUID;
        Name = name;
        Major = major;
        Minor = minor;
    }
}

public class BeaconCore : MonoSingleton<BeaconCore> {

    public iBeaconEntity Shop {
        get {
            return mBeaconEntity;
        }
       
    }

    public bool IsBeaconFound{
        get{
            return mBeacons.Count>0;
        }
    }

    private ArrayList mBeacons = new ArrayList();

    public delegate void Del_OnFound(iBeaconEntity beacon);
    public Del_OnFound OnFound_Callback;
    public bool IsEntered;
    public bool IsFounded;

    private iBeaconEntity mBeaconEntity;

    private void Awake()
    {
		GameObject.DontDestroyOnLoad (this.gameObject);
    }


	private void Start () {
	}


	public void OnBeaconFound (string msg) {

        string[] val = msg.Split(',');


        if (!mBeacons.Contains(val[0]))
        {
            mBeacons.Add(val[0]);
            mBeaconEntity = new iBeaconEntity(val[0], val[1], int.Parse(val[2]), int.Parse(val[3]));

            if (OnFound_Callback != null)
            {
                OnFound_Callback(mBeaconEntity);
            }
        }

        Log.i("Beacon found: " + msg);
	}

    public void didRangeBeaconsInRegion(string msg)
    {
        if (!IsFounded)
        {
            IsFounded = true;

            GM.NM.UserNet.GetShopInfoByBeacon("123456", 1, 1, delegate(LitJson.JsonData data)
            {
                Log.i(data.ToJson());
            });
        }
            Debug.Log(msg);
    }

    public void didRegionChange(string msg)
    {
        Debug.Log(msg);

        if(msg.Equals("enter") && !IsEntered)
        { 
            IsEntered = true;

        }
        else if(msg.Equals("exit") && IsEntered)
        {
            IsEntered = false;
            IsFounded = false;
        }
	}
}
