/*
 * Lists the machines tied to the last beacon BeaconCore recorded: on enable it locks portrait
 * orientation, asks the server for shop info using the beacon's UUID tail, major and minor, then
 * adds one BeaconProkitItem row per returned machine and lays out the grid again.
 */
using UnityEngine;
using TeldaDor;

using LitJson;

public class Panel_Beacon_ProkitList : AirPanel {

	public GameObject _Pre_ProkitItem;
	public UIGrid _Grid;

    private string[] mShopBeacons = new string[] { "100001", "123455", "123454", "123453" };

    protected override void OnEnable()
    {
        base.OnEnable();
        Screen.orientation = ScreenOrientation.Portrait;
        iBeaconEntity beacon = BeaconCore.instance.Shop;

        // Only the last six characters of the UUID are sent; the call throws if no beacon has been
        // recorded, since UUID is then null, or if the UUID is shorter than six characters.
        GM.NM.UserNet.GetShopInfoByBeacon(beacon.UUID.Substring(beacon.UUID.Length - 6, 6), beacon.Major, beacon.Minor, OnGetShopInfoCallback);
    }

    void OnGetShopInfoCallback(JsonData data)
    {
        ProkitForBeaconEntity[] prokits = JsonMapper.ToObject<ProkitForBeaconEntity[]>(data["machines"].ToJson());
        // Starts at 1 so the first row takes BeaconProkitItem's odd-index color.
        int colorIndex = 1;
        foreach (ProkitForBeaconEntity prokit in prokits)
        {
            NGUITools.AddChild(_Grid.gameObject, _Pre_ProkitItem).GetComponent<BeaconProkitItem>().Init(prokit, colorIndex);
            colorIndex++;
        }

        _Grid.repositionNow = true;
    }


    public override void Close()
    {
        GM.PM.LoadScene(Conster.SceneName.UI, false);

    }

}
