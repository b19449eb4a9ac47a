/*
 * Sends form POST requests to a fixed API base plus each RequestParam's URL and unpacks a JSON
 * reply with result, data and msg fields. A result of "1" passes data to the caller's callback,
 * either mapped to T by LitJson or as raw JsonData. Any other result, or a missing response, goes
 * to the shared FailCallback with the request URL and a message.
 */
using BestHTTP;
using LitJson;
using System;
using UnityEngine;

public class NetHandle
{
    private static NetHandle s_instance = null;

    public static NetHandle Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new NetHandle();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Only one handler is held, so the last assignment wins. It receives the request URL and the
    /// error text.
    /// </summary>
    public Action<string, string> FailCallback;

    private NetHandle()
    {
    }

    public void request<T>(RequestParam param, Action<T> callback)
    {

        HTTPRequest httpRequest = new HTTPRequest(new Uri("http://api.dartboard.example/board/inter/" + param.getUrl()), HTTPMethods.Post, (req, res) =>
        {
            if (res == null)
            {
                if (FailCallback != null)
                {
                    // Without a response, the exception message is reported if there is one, and
                    // otherwise the request state.
                    FailCallback(param.getUrl(), req.Exception != null ? req.Exception.Message : req.State.ToString());
                }
                return;
            }
            string message = res.DataAsText;
            Log.i(string.Format("netdata[{0}]:{1}", param.getUrl(), message));
            JsonData data = JsonMapper.ToObject(message);
            if (data["result"].ToString() == "1")
            {
                JsonData ret = data["data"];
                // data is serialised back to JSON text so JsonMapper can build a T from it.
                string json = ret.ToJson();
                T retObj = JsonMapper.ToObject<T>(json);
                if (callback != null)
                {
                    callback(retObj);
                }
            }
            else if (FailCallback != null)
            {
                string msg = data["msg"].ToString();
                FailCallback(param.getUrl(), msg);
            }
        });
        // attach must run before Send so the signature and all fields are in the form body.
        param.attach(httpRequest);
        httpRequest.Send();
    }

    /// <summary>
    /// Same flow as the generic overload, but hands back the raw data node and does not log the
    /// reply.
    /// </summary>
    public void request(RequestParam param, Action<JsonData> callback)
    {
        HTTPRequest httpRequest = new HTTPRequest(new Uri("http://api.dartboard.example/board/inter/" + param.getUrl()), HTTPMethods.Post, (req, res) =>
        {
            if (res == null)
            {
                if (FailCallback != null)
                {
                    FailCallback(param.getUrl(), req.Exception != null ? req.Exception.Message : req.State.ToString());
                }
                return;
            }
            string message = res.DataAsText;
            JsonData data = JsonMapper.ToObject(message);
            if (data["result"].ToString() == "1")
            {
                JsonData ret = data["data"];
                if (callback != null)
                {
                    callback(ret);
                }
            }
            else if (FailCallback != null)
            {
                string msg = data["msg"].ToString();
                FailCallback(param.getUrl(), msg);
            }
        });
        param.attach(httpRequest);
        httpRequest.Send();
    }
}
