/*
 * Finds a Hue bridge on the local network, either by SSDP discovery or from a saved IP, and
 * obtains an API key through the link-button registration flow. It then loads the light and group
 * lists and sends on/off and colour states to lights. Control runs Locate, then IeLocateAuto or
 * Init, then Register when no key is stored, then UpdateHueDatas, IeGetGroup and SetGroup, which
 * fills LightParent. LightUp and LightOff build JSON bodies that SetLight sends to each light
 * through HueNetCore.Put. Every request runs as a coroutine on this component. Progress is
 * reported through the string delegates, with "1" or "0" for bridge success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using SharpHue;
using UnityEngine;
using UnityEngine.Networking;
using UPnP;

/// <summary>
/// hue网络管理器
/// </summary>
public class HueBridge : MonoBehaviour
{
    /// <summary>
    /// Url实体对象
    /// </summary>
    UrlProvider Urls = null;
    /// <summary>
    /// Set true by a successful registration or status fetch, and reset to false at the start of
    /// each Register; the public LightUp does nothing while it is false.
    /// </summary>
    public bool IsAuthenticated { get; set; }
    /// <summary>
    /// Lights to drive, keyed "1", "2", … in insertion order; SetLight walks keys 1..Count, so
    /// every rebuild must keep the keys contiguous from 1.
    /// </summary>
    public Dictionary<string, HueLight> LightParent = new Dictionary<string, HueLight>();
    /// <summary>
    /// Groups keyed by their 1-based position in the groups response, not by the bridge's own group
    /// id; SetGroup looks them up by these keys.
    /// </summary>
    public Dictionary<string, HueGroup> LightGroupParent = new Dictionary<string, HueGroup>();
    /// <summary>
    /// Sent as the devicetype field of every registration request.
    /// </summary>
    private readonly string appname = "jaldanix";
    private HueNetCore mHueNetCore = new HueNetCore();
    /// <summary>
    /// Raw body of the last authorized status request, reused by SetGroup("0") to rebuild the
    /// all-lights map without another request.
    /// </summary>
    private string mAllLightsData;
    private string IP;

    /// <summary>
    /// "0" means all lights; any other value must be a key of LightGroupParent and is persisted
    /// under the HueGroup pref.
    /// </summary>
    private string mGroupId = "0";

    /// <summary>
    /// 用户单击link button或者request username时调用
    /// </summary>
    /// <param name="msg"></param>
    public delegate void PhilipsSimpleEvent(string msg);

    /// <summary>
    /// 委托事件：用户点击linkbutton时调用该事件
    /// </summary>
    public PhilipsSimpleEvent OnLinkButtonClickTip;

    /// <summary>
    /// 委托事件：局域网中发现bridge时调用该事件
    /// </summary>
    public PhilipsSimpleEvent OnBridgeConnected;

    /// <summary>
    /// 委托事件：服务器返回错误信息时调用该事件
    /// </summary>
    public PhilipsSimpleEvent OnErrorCallback;

    /// <summary>
    /// 联网获取到灯组后调用该事件
    /// </summary>
    public PhilipsSimpleEvent OnLightGroupConnected;

    /// <summary>
    /// 定位Hue灯光系统的ip地址
    /// </summary>
    public void Locate()
    {
        Log.i("locate by auto");

        // With no saved bridge IP this runs SSDP discovery; otherwise it connects straight to the
        // saved address.
        if (PrefsUtil.HueIp.Equals(string.Empty))
        {
            StartCoroutine(IeLocateAuto());
        }
        else
        {
            Locate(PrefsUtil.HueIp);
        }
    }

    public void Locate(string ip)
    {
        Log.i("locate by manu");
        StartCoroutine(Init(ip));
    }

    public IEnumerator IeLocateAuto()
    {
        Log.i("locate by auto");
        // Discovery below blocks for up to five seconds, and only the first bridge whose
        // description matches is used.
        yield return new WaitForSeconds(.5f);
        var locator = new SSDPBridgeLocator();

        //发现hue灯泡组
        if (locator.Discover(TimeSpan.FromSeconds(5)))
            foreach (LocatedBridge endpoint in locator.FilterBridges())
            {
                // IpAddress holds the URL of the bridge's description document; its body is
                // fetched to confirm the device type.
                using (UnityWebRequest www = UnityWebRequest.Get(endpoint.IpAddress))
                {
                    yield return www.SendWebRequest();
                    var tResult = www.downloadHandler.text;
                    Log.i(tResult);
                    if (www.isNetworkError)
                    {
                        Debug.Log(www.error);
                    }
                    else
                    {
                        //tResult为位置地址
                        if (!String.Empty.Equals(tResult) && tResult.Contains("Philips hue"))
                        {
                            Log.i("hue founded!");
                            //获取到bridge的IP地址
                            var ip = endpoint.IpAddress.Replace("http://", String.Empty)
                                .Replace("/description.xml", String.Empty);
                            Log.i("hue ip is ." + ip);

                            //记录下来下次直接locate by manu
                            PrefsUtil.GetHueIp = ip;
                            // Init runs inline as a nested enumerator, and yield break ends the
                            // search after the first match, so later endpoints are never checked.
                            yield return Init(ip);
                            yield break;
                        }
                    }
                }
            }

        // Reached when discovery times out, no endpoint answers, or no response contains the
        // expected product string; listeners get "0".
        Debug.Log("No philips hue found!");

        if (OnBridgeConnected != null)
            OnBridgeConnected("0");
    }

    /// <summary>
    /// 自动获取到了bridge的IP地址，进行授权
    /// </summary>
    /// <returns></returns>
    private IEnumerator Init(string ip)
    {
        // Waits two seconds before building the URL provider, then registers only when no
        // BridgeApiKey is stored.
        yield return new WaitForSeconds(2);

        Urls = new UrlProvider(ip);
        IP = ip;
        //没有保存用户信息要求注册
        if (PlayerPrefs.GetString("BridgeApiKey", String.Empty).Equals(String.Empty))
        {
            yield return StartCoroutine(Register());
        }

        // UpdateHueDatas may itself re-register on an unauthorized reply, so IsAuthenticated is
        // read only after it finishes.
        yield return StartCoroutine(UpdateHueDatas());

        Log.i(IsAuthenticated);
        if (IsAuthenticated)
        {
            // Saving the IP makes the next Locate() skip discovery.
            PrefsUtil.HueIp = ip;

            if (OnBridgeConnected != null)
                OnBridgeConnected("1");
        }
        else
        {
            if (OnBridgeConnected != null)
                OnBridgeConnected("0");
        }
    }

    /// <summary>
    /// register
    /// after setup, every time ,auto run
    /// </summary>
    private IEnumerator Register()
    {
        // Each failed attempt waits one second, giving the user about 60 seconds to press the link
        // button.
        var retryCount = 0;
        IsAuthenticated = false;
        Log.i("register");

        while (retryCount < 60)
        {
            var userData = new JsonData();
            userData["devicetype"] = appname;

            // Each attempt builds a fresh POST request whose body is {"devicetype": appname}.
            UnityWebRequest request = new UnityWebRequest(Urls.GetRegisterUrl(), UnityWebRequest.kHttpVerbPOST);
            byte[] postBytes = System.Text.Encoding.Default.GetBytes(userData.ToJson());
            request.uploadHandler = new UploadHandlerRaw(postBytes);
            request.downloadHandler = new DownloadHandlerBuffer();

            request.SetRequestHeader("Content-Type", "application/json");
            yield return request.SendWebRequest();
            var tResult = request.downloadHandler.text;

            // A network error and a "link button not pressed" reply both count as retries; the
            // button tip is raised only on the first attempt.
            if (!request.isNetworkError)
            {
                //没有认证
                if (tResult.Contains("link button not pressed"))
                {
                    //tip
                    if (retryCount == 0 && OnLinkButtonClickTip != null) OnLinkButtonClickTip("Please press the link button");

                    yield return new WaitForSeconds(1);
                    retryCount++;
                }
                else //认证成功，获取到api key
                {
                    Log.i(tResult);

                    // A successful reply is a JSON array whose first element holds
                    // success.username, and that value is kept as the API key.
                    var jsonObj = JsonMapper.ToObject(tResult);
                    //将token放到本地，下次登录不再重新获取
                    var token = jsonObj[0]["success"]["username"].ToString();
                    if (!String.Empty.Equals(token))
                    {
                        // With the key stored, later Init calls skip registration.
                        PlayerPrefs.SetString("BridgeApiKey", token);
                        IsAuthenticated = true;
                        Log.i("Authorized!");
                        retryCount = 60;
                        yield break;
                    }
                }
            }
            else
            {
                if (OnErrorCallback != null) OnErrorCallback(request.error);

                yield return new WaitForSeconds(1);
                retryCount++;
            }
        }
    }


    /// <summary>
    /// 更新获取Hue的数据
    /// </summary>
    private IEnumerator UpdateHueDatas()
    {
        Log.i("update hue datas");

        // The status body is the source of the all-lights list; an empty body is treated like a
        // network error.
        var url = Urls.GetStatusUrl();

        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.SendWebRequest();
        var tResult = www.downloadHandler.text;
        Log.i(tResult);
        if (www.isNetworkError || (tResult == null || tResult.Equals(String.Empty)))
        {
            Log.e("hue connect error");
            if (OnErrorCallback != null)
                OnErrorCallback(www.error);

            if (OnBridgeConnected != null) OnBridgeConnected("0");
            yield break;
        }

        // Any body without the unauthorized marker counts as authorized, and the full text is
        // cached for SetGroup("0").
        if (!tResult.Contains("unauthorized user"))
        {
            mAllLightsData = tResult;

            yield return StartCoroutine(IeGetGroup());
            // The saved group id is restored only if it is among the groups just fetched;
            // otherwise it falls back to "0", all lights.
            mGroupId = PlayerPrefs.GetString("HueGroup", "0");
            if (!mGroupId.Equals("0") && !LightGroupParent.ContainsKey(mGroupId))
                mGroupId = "0";

            IsAuthenticated = true;
            Log.i("player's hue group id is " + mGroupId);
            SetGroup(mGroupId);
        }
        else
        {
            // An unauthorized reply triggers registration and, only if that succeeds, one
            // recursive status fetch.
            yield return StartCoroutine(Register());
            if (IsAuthenticated)
                yield return StartCoroutine(UpdateHueDatas());
        }
    }

    /// <summary>
    /// 获取到全部灯泡
    /// </summary>
    /// <param name="json"></param>
    void GetAllLights(string json)
    {
        // Each key of the top-level JSON object becomes a light id, stored under "1", "2", … in
        // key order. The outer loop clears and repeats the same rebuild once per entry, so one
        // entry per key remains.
        var jsonObj = JsonMapper.ToObject(json);
        LightParent = new Dictionary<string, HueLight>();

        for (int i = 0; i < jsonObj.Count; i++)
        {
            var tempA = jsonObj.Keys;
            LightParent.Clear();
            foreach (var item in tempA)
            {
                var tHueLights = new HueLight(item);
                LightParent.Add((LightParent.Count + 1).ToString(), tHueLights);
            }
        }
    }

    void OnGetGroupBack(int count, List<HueGroup> groups)
    {
        // Replaces the group map wholesale, storing list item i under key i+1.
        LightGroupParent = new Dictionary<string, HueGroup>();

        for (int i = 0; i < groups.Count; i++)
        {
            Log.i("group " + (i + 1) + " name is: " + groups[i].name);
            LightGroupParent.Add((i + 1).ToString(), groups[i]);
        }
    }
    
    /// <summary>
    /// 获取hue组，内部只处理解析gourp的方法
    /// </summary>
    /// <param name="callback">会当组数据返回后，通知调用方组数据已经返回并可以读取相关数据了</param>
    public void GetGroup(Action<int, List<HueGroup>> callback)
    {
        // The callback runs only when the groups request succeeds; on a network error only
        // OnErrorCallback fires.
        StartCoroutine(IeGetGroup(callback));
    }

    /// <summary>
    /// 设定操作的group，，，如果设置为ALL则为所有灯泡,目的就是填充LightParent字典
    /// </summary>
    /// <param name="id"></param>
    public void SetGroup(string id)
    {
        mGroupId = id;
        // Persisted so UpdateHueDatas can restore the choice in a later session.
        PlayerPrefs.SetString("HueGroup", id);

        if (id.Equals("0"))
        {
            // For "0" the map is rebuilt only when status data is cached; otherwise LightParent
            // keeps its previous content.
            if (mAllLightsData != null && !mAllLightsData.Equals(string.Empty))
            {
                GetAllLights(mAllLightsData);
            }
        }
        else
        {
            LightParent = new Dictionary<string, HueLight>();
            LightParent.Clear();
            // Any other id must be a key of LightGroupParent, or the indexer throws; the group's
            // light ids are numbered from "1", like the all-lights map.
            foreach (var id1 in LightGroupParent[id].lights)
            {
                var tHueLights = new HueLight(id1);
                LightParent.Add((LightParent.Count + 1).ToString(), tHueLights);
            }
        }

        // Fires in both branches, even when no status data was available.
        if (OnLightGroupConnected != null)
            OnLightGroupConnected(id);
    }

    private IEnumerator IeGetGroup(Action<int, List<HueGroup>> callback = null)
    {
        Log.i("try to get hue groups");
        string url = Urls.GetGroups();
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.SendWebRequest();
            var tResult = www.downloadHandler.text;
            Log.i(tResult);
            if (www.isNetworkError)
            {
                if (OnErrorCallback != null)
                    OnErrorCallback(www.error);
            }
            else
            {
                // The body is parsed as one JSON object, and each member's value is read by
                // position and mapped onto HueGroup, so only its name and lights fields are taken.
                var jsonObj = JsonMapper.ToObject(tResult);
                var count = jsonObj.Count;

                var groups = new List<HueGroup>();
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        var obj = JsonMapper.ToObject<HueGroup>(jsonObj[i].ToJson());
                        groups.Add(obj);
                    }
                }

                // The internal map is filled before the caller's callback runs, so the callback
                // can read LightGroupParent.
                OnGetGroupBack(count, groups);
                if (callback != null)
                    callback(count, groups);
            }
        }
    }

    /// <summary>
    /// 所有灯泡，单个灯泡设置
    /// </summary>
    /// <param name="lightKey">
    /// 可为空，空值时处理当前创建的所有灯泡
    /// </param>
    /// <param name="json">请使用GenerateLightSettings方法产生json数据</param>
    private void SetLight(string lightKey, JsonData json)
    {
        // Reports an error and sends nothing when the light map is missing or empty, such as
        // before UpdateHueDatas has run.
        if (LightParent == null)
        {
            if (OnErrorCallback != null) OnErrorCallback("not connected yet!");
            return;
        }
        if (LightParent.Count == 0)
        {
            if (OnErrorCallback != null) OnErrorCallback("not bulbs!");
            return;
        }

        // An empty lightKey targets every light through keys "1".."Count". An unknown key sends
        // nothing and raises no error, and lightKey must not be null.
        if (lightKey.Equals(string.Empty))
        {
            for (var i = 1; i <= LightParent.Count; i++)
            {
                // Each light gets its own PUT coroutine on this component, so they run
                // concurrently and StopLightAction cancels any still in flight.
                StartCoroutine(mHueNetCore.Put(Urls.GetLampUrl(LightParent[i.ToString()].id), json));
            }
        }
        else if (LightParent.ContainsKey(lightKey))
        {
            StartCoroutine(mHueNetCore.Put(Urls.GetLampUrl(LightParent[lightKey].id), json));
        }
    }

    /// <summary>
    /// 强制终止灯光运做
    /// </summary>
    public void StopLightAction()
    {
        // StopAllCoroutines also halts discovery, registration and data loading if they are still
        // running, not only light effects.
        StopAllCoroutines();
    }


    /// <summary>
    /// 使用完全关灯操作
    /// </summary>
    public void LightOFFHue()
    {
        // Running effects are cancelled first, so a pending step cannot turn lights back on after
        // the off command.
        StopLightAction();
        LightOff(string.Empty);
    }

    /// <summary>
    /// 亮灯，除了指定颜色，其他参数均为可选参数
    /// </summary>
    public void LightUp(string[] colors, string lightKey = "", float fadeInTime = 1, float fadeOutTime = 1,
        int loopTimes = 1, float intervalTime = 3, float delay = 0, int fadeOutBrighness = 0,
        bool stopLastAction = true)
    {
        //能否联动
        if (!IsAuthenticated || !PrefsUtil.HueAutoConnect)
            return;

        if (LightParent == null)
            return;

        //没有配置灯泡
        if (LightParent.Count == 0)
            return;

        // Effects also need a nonzero GB3_CONNECTING pref; every guard here returns silently with
        // no callback.
        if (PlayerPrefs.GetInt("GB3_CONNECTING", 0) == 0)
            return;

        // With stopLastAction false, the new effect runs alongside earlier ones and their commands
        // interleave.
        if (stopLastAction)
            StopLightAction();

        Log.i("light up");
        StartCoroutine(IeLightUp(lightKey, fadeInTime, fadeOutTime, intervalTime, loopTimes, delay, fadeOutBrighness,
            colors));
    }

    private IEnumerator IeLightUp(string lightKey, float fadeInTime, float fadeOutTime, float intervalTime,
        int loopTimes, float delay, int fadeOutBrighness, params string[] colors)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);

        // loopTimes is clamped to 0..1000; at 0 no colour is sent, and only the final off runs
        // when the fade-out brightness is nonzero.
        if (loopTimes >= 1000)
        {
            loopTimes = 1000;
        }
        else if (loopTimes < 0)
        {
            loopTimes = 0;
        }

        for (var i = 0; i < loopTimes; i++)
        {
            foreach (var color in colors)
            {
                var hsb = new HSBColor(color);
                LightUp(lightKey, hsb, fadeInTime);
                // Each colour holds for fadeInTime + intervalTime - 0.1 s, then fades for
                // fadeOutTime - 0.1 s; with the defaults that is 3.9 s on and 0.9 s fading.
                yield return new WaitForSeconds(fadeInTime + intervalTime - .1f);
                // A fade-out brightness of 0 turns the light off, while any other value dims it to
                // that brightness in the same colour.
                if (fadeOutBrighness == 0)
                {
                    LightOff(lightKey, fadeOutTime);
                }
                else
                {
                    LightUp(lightKey, hsb, fadeOutTime, fadeOutBrighness);
                }

                yield return new WaitForSeconds(fadeOutTime - .1f);
            }
        }

        // Dimming-style loops end by switching the lights off; a time of 0 clamps to the shortest
        // transition, 1.
        if (fadeOutBrighness > 0)
            LightOff(lightKey, 0);
    }

    private void LightUp(string lightKey, HSBColor color, float fadeInTime = 1, int brighness = 0)
    {
        var lightSettings = new JsonData();
        lightSettings["on"] = true;
        // Hue is scaled by 256 and cast through ushort, keeping it within 16 bits; saturation and
        // brightness go through byte, keeping them in 0..255.
        lightSettings["hue"] = (int) (ushort) Math.Round(color.H * 256);
        lightSettings["sat"] = (int) (byte) Math.Round(color.S);
        // A brightness argument of 0 means the colour's own brightness is used.
        if (brighness == 0)
        {
            lightSettings["bri"] = (int) (byte) Math.Round(color.B);
        }
        else
        {
            lightSettings["bri"] = (int) (byte) brighness;
        }

        // Seconds become tenths by truncation, clamped to 1..10: 0.35 s gives 3, 2.5 s gives 25
        // then 10, and 0 gives 1.
        var fadeSpeed = (int) (fadeInTime * 10);

        if (fadeSpeed >= 10)
        {
            fadeSpeed = 10;
        }
        else if (fadeSpeed <= 1) //为1时相当于是0,因为起始值就为1
        {
            fadeSpeed = 1;
        }

        lightSettings["transitiontime"] = fadeSpeed;
        SetLight(lightKey, lightSettings);
    }

    /// <summary>
    /// 灭灯，只能传递淡出时间，因此使用brightness为0设置
    /// </summary>
    public void LightOff(string lightKey, float fadeOutTime = 1)
    {
        // Only the auto-connect pref is checked; unlike the public LightUp, this does not require
        // IsAuthenticated.
        if (!PrefsUtil.HueAutoConnect)
            return;

        var lightSettings = new JsonData();
        lightSettings["on"] = false;

        // Uses the same conversion as LightUp: truncated tenths of a second, clamped to 1..10.
        var fadeSpeed = (int) (fadeOutTime * 10);

        if (fadeSpeed >= 10)
        {
            fadeSpeed = 10;
        }
        else if (fadeSpeed <= 1) //为1时相当于是0,因为起始值就为1
        {
            fadeSpeed = 1;
        }

        lightSettings["transitiontime"] = fadeSpeed;

        SetLight(lightKey, lightSettings);
    }
}
