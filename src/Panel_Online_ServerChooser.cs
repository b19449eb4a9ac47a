/*
 * Shows only the server slots whose group matches an entry in the given GBServerEntity array and
 * initialises each slot with its first match. Shortly after opening, it shrinks Objects to 80%
 * when PrefsUtil.IphoneXSupported is set.
 */
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Online.Ready;

public class Panel_Online_ServerChooser : AirPanel
{

	public OnlineNode[] _Servers;
	public GameObject Objects;


	public override void OpenWith(object info)
	{
		// Slots are collected again on every open, so slots added to the hierarchy are picked up.
		_Servers = this.GetComponentsInChildren<OnlineNode>();

		base.OpenWith(info);

		// info must be a GBServerEntity[]; any other type throws InvalidCastException.
		GBServerEntity[] servers = (GBServerEntity[])info;

		foreach(OnlineNode n in _Servers)
		{
            // Every slot is hidden first and shown again only if some server's group string equals
            // the slot's _Group text.
            n.transform.parent.gameObject.SetActive(false);
			for(int i = 0 ; i < servers.Length ; ++i)
			{
				if(servers[i].group.Equals(n._Group.ToString()))
                {
                    n.transform.parent.gameObject.SetActive(true);
					n.Init(servers[i]);
					break;
				}
			}

		}
		// The scale change is delayed by 0.01 s and called by method name.
		Invoke("objectscalechange", 0.01F);
	}
	private void objectscalechange()
	{
		if (PrefsUtil.IphoneXSupported) {
			Objects.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);
		}
	}
}
