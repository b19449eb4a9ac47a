/*
 * Test MonoBehaviour that drives GM.HUE from a Unity UI. While enabled it listens for Hue events
 * and toasts link-button, error and connect messages. Its buttons connect by typed address or by
 * automatic search, light a bulb or the group, and stop light actions. Start fills the address
 * field from the "hueIp" pref and hooks the GBBleCore talking callback, so each talking key plays
 * the configured colour loop.
 */
using TeldaDor;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class HueTestor : MonoBehaviour
{
	public InputField _Ipt_Ip;
	public string[] _LoopColors;
	public float _LoopInterval = 1;
	public float _InTime = 1;
	public float _OutTime = 1;
	public int _LoopTimes = 1;

	private void OnEnable()
	{
		// Subscribing in OnEnable and removing the same handlers in OnDisable keeps them balanced
		// when the object is toggled.
		GM.HUE.OnLinkButtonClickTip += OnLinkButtonClickTip;
		GM.HUE.OnBridgeConnected += OnBridgeConnected;
		GM.HUE.OnLightGroupConnected += OnLightGroupConnected;
		GM.HUE.OnErrorCallback += OnErrorCallback;
	}

	void Start()
	{
		_Ipt_Ip.text = PlayerPrefs.GetString("hueIp", string.Empty);
		GBBleCore.Me.OnTalking_Callback += OnTalking_Callback;
	}

	private void OnDisable()
	{
		GM.HUE.OnLinkButtonClickTip -= OnLinkButtonClickTip;
		GM.HUE.OnBridgeConnected -= OnBridgeConnected;
		GM.HUE.OnLightGroupConnected -= OnLightGroupConnected;
		GM.HUE.OnErrorCallback -= OnErrorCallback;
	}

	void OnLightGroupConnected(string msg)
	{
		Log.i("hue group set to " + msg);
	}

	void OnErrorCallback(string msg)
	{
		GM.PM.Toast(msg);
	}

	void OnLinkButtonClickTip(string msg)
	{
		GM.PM.Toast(msg);
	}

	void OnBridgeConnected(string msg)
	{
		// Hides the loader raised by Init or InitAuto; "0" means not found, "1" means connected,
		// and any other message only hides the loader.
		GM.PM.Loading(false);
		if (msg.Equals("0"))
		{
			GM.PM.Toast("philips hue bridge not found!");
		}
		else if (msg.Equals("1"))
		{
			GM.PM.Toast("philips hue bridge connected!");
		}
	}

	public void LightUpByBulb(string color)
	{
		// Differs from LightUpByGroup only in the target, passing "1" instead of an empty string.
		GM.HUE.LightUp(new string[] { color }, "1", 0.1f, 0.1f, 1, 10, 0, 0, true);
	}

	public void LightUpByGroup(string color)
	{
		GM.HUE.LightUp(new string[] { color }, string.Empty, 0.1f, 0.1f, 1, 10, 0, 0, true);
	}

	void OnTalking_Callback(string key)
	{
		// The looked-up value is only logged; the loop always uses the inspector's colours and
		// timings.
		string tValue = GM.GJ.GetDart(key);
		Log.i(tValue);

		GM.HUE.LightUp(_LoopColors, string.Empty, _InTime, _OutTime, _LoopTimes, _LoopInterval, 0, 0, true);
	}

	public void StopAction()
	{
		GM.HUE.StopLightAction();
	}

	public void Init()
	{
		// When already authenticated, it toasts and returns without locating again.
		if (GM.HUE.IsAuthenticated)
		{
			GM.PM.Toast("Philips hue bridge has connected!");
			return;
		}
		if (_Ipt_Ip.text.Trim().Equals(string.Empty))
		{
			GM.PM.Toast("please enter your hue ip adress first");
			return;
		}

		// The trimmed address is saved under "hueIp" so that Start restores it next time.
		PlayerPrefs.SetString("hueIp", _Ipt_Ip.text.Trim());
		GM.PM.Loading(true);
		GM.HUE.Locate(_Ipt_Ip.text.Trim());
	}

	public void InitAuto()
	{
		if (GM.HUE.IsAuthenticated)
		{
			GM.PM.Toast("Philips hue bridge has connected!");
			return;
		}
		GM.PM.Loading(true);
		GM.HUE.Locate();
	}
}
