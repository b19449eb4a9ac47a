/*
 * Represents one selectable server in the server chooser. Init stores the server, shows its name
 * and starts a coroutine that pings its IP every two seconds and turns the round-trip time into a
 * speed sprite. A click asks for confirmation in a tip dialog. Its callback ConnectServer starts
 * the online socket, saves the IP and name to preferences and closes the chooser page.
 */
using BestHTTP;
using LitJson;
using TeldaDor;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;

public class OnlineNode : MonoBehaviour
{

    private GBServerEntity mServer;
    public GBServerEntity.ServerGroup _Group;
    public UISprite _Spr_SpeedState;
    public UILabel _Name;
    public UILabel _Ping;

    public void Init(GBServerEntity server)
    {
        gameObject.SetActive(true);
        mServer = server;
        // The name stays in the ping label until a ping result replaces it, which happens only
        // while a Reporter object exists.
        _Ping.text = mServer.name;
        StartCoroutine(PingIp(mServer.ip));
    }


    private void OnClick()
    {
        GM.PM.ShowTipDialog("OnlineServerChoiceComp", "OK", "MCancel", ConnectServer);
    }

    private void ConnectServer()
    {
        GM.NM.OnlineNet.InitOnlineScocket(mServer);
        PrefsUtil.OnlineGameServerIp = mServer.ip;
        PrefsUtil.OnlineGameServerName = mServer.name;
        GM.PM.GetPage<Panel_Online_ServerChooser>().Close();
    }

    IEnumerator PingIp(string ip)
    {
        // Disabling the component ends the loop at its next check, and deactivating the GameObject
        // stops the coroutine outright.
        while (enabled)
        {
            Ping tP = new Ping(ip);
            int tTimeCount = 1;
            // Polls every 0.1 s for up to 19 waits, so a ping gets about 1.9 s before it counts as
            // timed out.
            while (!tP.isDone && tTimeCount < 20)
            {
                yield return new WaitForSeconds(0.1f);
                tTimeCount++;
            }

            if (tP.isDone)
            {
                int tTime = tP.time;
                // 1 to 50 ms gives perfect_2, 51 to 100 gives high_2 and 101 to 150 gives
                // middle_2; anything else, including 0 or a negative time, gives low_2.
                if (tTime > 0 && tTime <= 50)
                {
                    _Spr_SpeedState.spriteName = "perfect_2";
                }
                else if (tTime > 50 && tTime <= 100)
                {
                    _Spr_SpeedState.spriteName = "high_2";
                }
                else if (tTime > 100 && tTime <= 150)
                {
                    _Spr_SpeedState.spriteName = "middle_2";
                }
                else
                {
                    _Spr_SpeedState.spriteName = "low_2";
                }
                if (GameObject.Find("Reporter") != null)
                {
                    Log.i(string.Format("Server name({0}) : Ping({1})", mServer.name, tTime.ToString()));
                    _Ping.text = tTime.ToString() + "ms";
                }
            }
            else
            {
                _Spr_SpeedState.spriteName = "low_2";
                Log.i(mServer.name + "超时了！");
            }

            yield return new WaitForSeconds(2f);
        }
    }
}
