/*
 * Static logging front end: each add method formats its text and passes it to @add, which writes
 * only the text to the Unity console, and only while isPrint is true; level and tag are not used.
 * time keeps a per-key timestamp and logs the milliseconds between calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class _l
{
	/// <summary>
	/// False by default, so nothing is logged and time returns 0.
	/// </summary>
	public static bool isPrint = false;

	public _l()
	{
	}

	public static void @addInfo(string info)
	{
		@add("Info", "system", info);
	}

	public static void addInfo(string info, params object[] par)
	{
		// Formatting runs before the isPrint check, so a bad format string throws even when
		// logging is off.
		string s = string.Format(info, par);
		@add("Info", "system", s);
	}

	public static void addInfo(string tag, string info, params object[] par)
	{
		string s = string.Format(info, par);
		@add("Info", tag, s);
	}

	public static void addWarning(string info)
	{
		@add("Warning", "system", info);
	}

	public static void addWarning(string info, params object[] par)
	{
		string s = string.Format(info, par);
		@add("Warning", "system", s);
	}

	public static void addWarning(string tag, string info, params object[] par)
	{
		string s = string.Format(info, par);
		@add("Warning", "system", s);
	}

	public static void addError(string info)
	{
		@add("Error", "system", info);
	}

	public static void addError(string info, params object[] par)
	{
		string s = string.Format(info, par);
		@add("Error", "system", s);
	}

	public static void addError(string tag, string info, params object[] par)
	{
		string s = string.Format(info, par);
		@add("Error", "system", s);
	}

	public static void @add(string level, string tag, string info)
	{
		if (isPrint)
		{
			// level and tag are dropped here.
			Debug.Log(info);
		}
	}

	public static void LogType(byte[] d)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach (byte b in d)
		{
			// Produces the same text as ByteUtil.bytes2String: {1,2} gives "1,2,".
			sb.AppendFormat("{0},", b);
		}
		addInfo(sb.ToString());
	}
	/// <summary>
	/// Last time per key, in milliseconds since local midnight.
	/// </summary>
	static Dictionary<string, long> currnetTime = new Dictionary<string, long>();

	/// <summary>
	/// 输出使用时间
	/// </summary>
	/// <returns>The time.</returns>
	public static long time()
	{
		return time("sys");
	}
	public static long time(string msg)
	{
		// The argument is used as the key, with an empty message.
		return time(msg, string.Empty);
	}

	/// <summary>
	/// 输出当前时间时间与传入时间差,默认为最后一次运算起始时间.
	/// </summary>
	/// <returns>The time.</returns>
	/// <param name="key">Key.</param>
	/// <param name="msg">Message.</param>
	public static long time(string key, string msg)
	{
		if (!isPrint)
			return 0;

		if (key.Equals(string.Empty))
		{
			key = "sys";
		}
		long time = 0;
		if (!currnetTime.ContainsKey(key))
		{
			// A new key starts at 0, so its first call returns the milliseconds since midnight.
			currnetTime.Add(key, 0);
		}
		time = currnetTime[key];
		//获取时间差.单位为毫秒
		long currTime = (long)(System.DateTime.Now.TimeOfDay.Ticks / 10000);
		// Example: calls at 10:00:00.000 and 10:00:01.250 return 1250 and log "1.250".
		long jt = currTime - time;
		currnetTime[key] = currTime;
		addInfo("calculate time", "[{3}] current time {0},use:{1}--[{2}]", System.DateTime.Now.ToString("HH:mm:ss.fff"), (jt * 0.001).ToString("0.000"), msg, key);
		return jt;
	}
}
