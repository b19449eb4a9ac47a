/*
 * Coroutines that send a JSON body to a URL through UnityWebRequest. Post hands the response text
 * to a callback, while Put only logs it. Each is an IEnumerator, so it must be run as a coroutine
 * for the request to go out.
 */
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;
using System;

public class HueNetCore
{
	public IEnumerator Post(string url, JsonData json, Action<string> callback)
	{
		UnityWebRequest request = new UnityWebRequest(url, "POST");
		// The JSON text is encoded with the platform's default encoding.
		byte[] postBytes = Encoding.Default.GetBytes(json.ToJson());
        Log.i("Send msg to : " + url + "  with data: " + json.ToJson());

		request.uploadHandler = new UploadHandlerRaw(postBytes);
		request.downloadHandler = new DownloadHandlerBuffer();
		request.SetRequestHeader("Content-Type", "application/json");

		// Execution suspends here until the request finishes.
		yield return request.SendWebRequest();

		// The body text is passed on as received; the request's status is not checked here.
		string tResult = request.downloadHandler.text;
		// The callback is optional; with null, the response is simply dropped.
		if (callback != null)
		{
			callback(tResult);
		}
	}

	public IEnumerator Put(string url, JsonData json)
	{
		UnityWebRequest request = new UnityWebRequest(url, "PUT");
		byte[] postBytes = Encoding.Default.GetBytes(json.ToJson());

		Log.i("Send msg to : " + url + "  with data: " + json.ToJson());
		request.uploadHandler = new UploadHandlerRaw(postBytes);
		request.downloadHandler = new DownloadHandlerBuffer();
		request.SetRequestHeader("Content-Type", "application/json");

		yield return request.SendWebRequest();

		Log.i(request.downloadHandler.text);
	}
}
