// The host: does Unity's part and no more. It opens the first scene as Unity would (GM, a UIRoot and
// Panel_Preload), points the app's server settings at this machine, runs frames, prints each scene change,
// and passes every line typed on standard input to the board stand-in as a hit token (e.g. "3.4@", "BTN@").
using System;
using System.IO;
using System.Threading;
using BoardStandIn;
using DRAVOVIA.Preload.UI;
using TeldaDor;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        string server = Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "http://127.0.0.1:8480";
        string data = Environment.GetEnvironmentVariable("DARTS_DATA") ?? Path.Combine(Path.GetTempPath(), "darts-host");
        // The phone the program starts on (its store is set up at the start): DARTS_PHONE=android|ios|desktop.
        HostScreen.Do("phone " + (Environment.GetEnvironmentVariable("DARTS_PHONE") ?? "desktop"));
        Open(server, data);
        Console.WriteLine("[host] scene loaded: " + SceneManager.GetActiveScene().name);

        var lines = new System.Collections.Concurrent.ConcurrentQueue<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Enqueue(line.Trim());
            }
            lines.Enqueue(null);
        });
        reader.IsBackground = true;
        reader.Start();

        EngineLoop.RealTime = true;
        bool running = true;
        EngineLoop.RunRealTime(() =>
        {
            while (lines.TryDequeue(out string token))
            {
                if (token == null || token == "quit")
                {
                    running = false;
                }
                else
                {
                    HostScreen.Do(token);
                }
            }
            return running && !EngineLoop.QuitRequested;
        });
        // The app's process ends with it, as a player's does, whatever threads the app left running (the
        // online socket's, for one).
        Environment.Exit(0);
    }

    // Points the app's server settings at the given server on this machine, installs the board and opens
    // the first scene with the app's data in the given folder; later scenes get their UIRoot.
    public static void Open(string server, string data)
    {
        NetManager.API_URL = server + "/board/inter/";
        NetManager.API_FILE_URL = server;
        NetManager.FILE_HOST = NetManager.FILES_HOST = NetManager.IMAGE_HOST = NetManager.VOICE_HOST = NetManager.HELP_HOST = NetManager.MEDIA_HOST = server;
        GBBluetoothBridge.Install();
        WechatPayStandIn.WechatPayBridge.Install();
        EngineLoop.Reset(data, "Preload", OpenFirstScene);
        GM.NM.OnlineVideoNet.VIDEO_IP = "127.0.0.1";
        UPnP.SSDPBridgeLocator.SearchEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 1900);
        Panel_Gb3Check.TUTORIAL_URL = server + "/assets/video/DFU_Tutorial.txt";
        Prefabs.Install();
        Scenes.Install();
        HostScreen.Install();
    }

    // What the first scene holds.
    static void OpenFirstScene()
    {
        new GameObject("GM", typeof(GM));
        GameObject root = new GameObject("UI Root", typeof(UIRoot));
        GameObject preload = new GameObject("Panel_Preload", typeof(Panel_Preload));
        preload.transform.SetParent(root.transform);
    }
}
