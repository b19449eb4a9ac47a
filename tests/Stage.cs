// Test helper: opens the first scene as Unity would (GM, a UIRoot, Panel_Preload) with the app's server
// settings pointed at this machine, and gives every later scene its UIRoot.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DRAVOVIA.Preload.UI;
using TeldaDor;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Stage
{
    // A port on this machine where nothing listens: the app's network calls take their error path.
    public const string NoServer = "http://127.0.0.1:9";

    public static void Open(string server = NoServer)
    {
        // A fresh program: GM's lazily made managers (DBM, NM, GJ, ...) start anew, as in a new process.
        foreach (var field in typeof(GM).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
        {
            field.SetValue(null, null);
        }
        NetManager.API_URL = server + "/board/inter/";
        NetManager.API_FILE_URL = server;
        string data = Path.Combine(Path.GetTempPath(), "darts-tests-" + Guid.NewGuid().ToString("N"));
        EngineLoop.LogToConsole = false;
        EngineLoop.Reset(data, "Preload", () =>
        {
            new GameObject("GM", typeof(GM));
            GameObject root = new GameObject("UI Root", typeof(UIRoot));
            new GameObject("Panel_Preload", typeof(Panel_Preload)).transform.SetParent(root.transform);
        });
        GM.NM.OnlineVideoNet.VIDEO_IP = "127.0.0.1";
        UPnP.SSDPBridgeLocator.SearchEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 1900);
        foreach (string name in Enum.GetNames(typeof(Conster.SceneName)))
        {
            EngineLoop.SetSceneBuilder(name, () => new GameObject("UI Root", typeof(UIRoot)));
        }
        EngineLoop.SetSceneBuilder("Loading", () => new GameObject("UI Root", typeof(UIRoot)));
    }

    // Runs frames until cond holds, for at most the given wall-clock seconds (network answers arrive on
    // other threads and reach the app in a frame).
    public static bool RunUntil(Func<bool> cond, double seconds = 20)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!cond())
        {
            if (clock.Elapsed.TotalSeconds > seconds)
            {
                return false;
            }
            EngineLoop.Step();
            Thread.Sleep(1);
        }
        return true;
    }
}
