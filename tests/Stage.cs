// Test helper: starts a fresh program through the host's Program.Open, and runs its frames.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using TeldaDor;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Stage
{
    // A port on this machine where nothing listens: the app's network calls take their error path.
    public const string NoServer = "http://127.0.0.1:9";

    // What the screen printed since the program opened.
    public static readonly List<string> Printed = new List<string>();

    // The game server stand-in of the running test, if it started one.
    public static ServerStandIn.GameServer Server;

    // A fresh program against a fresh game server stand-in, started in-process on a free port.
    public static ServerStandIn.GameServer OpenWithServer()
    {
        Server?.Dispose();
        Server = ServerStandIn.GameServer.Start("http://127.0.0.1:0");
        Server.Log = null;
        Open(Server.Url);
        return Server;
    }

    public static void Open(string server = NoServer)
    {
        // A fresh program: GM's lazily made managers (DBM, NM, GJ, ...) start anew, as in a new process.
        foreach (var field in typeof(GM).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
        {
            field.SetValue(null, null);
        }
        // The legacy globals' players and guests start anew too.
        GBB.InitUserData();
        EngineLoop.LogToConsole = false;
        Printed.Clear();
        HostScreen.Print = Printed.Add;
        Program.Open(server, Path.Combine(Path.GetTempPath(), "darts-tests-" + Guid.NewGuid().ToString("N")));
    }

    // The page (or other component) of that type that is on screen, or null.
    public static T OnScreen<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    // Does what a typed line of the host asks (a tap, typing, a hit), then runs frames until cond holds.
    public static bool Do(string line, Func<bool> cond = null, double seconds = 20)
    {
        bool done = HostScreen.Do(line) && (cond == null || RunUntil(cond, seconds));
        // A frame passes before the next finger moves: what just appeared has started.
        EngineLoop.Step();
        return done;
    }

    // Logs in from the first page, once the board is found (so the login leads to the top page); the stand-in's
    // accounts in the tests have the password "secret1".
    public static void LogIn(string name)
    {
        Assert.True(RunUntil(() => OnScreen<DRAVOVIA.Account.UI.Panel_First_Login>() != null && GBBleCore.Me.IsConnected));
        Do("tap Panel_First_Login.OnLoginClick", () => OnScreen<DRAVOVIA.Account.UI.Panel_Login>() != null);
        Assert.True(Do("type Panel_Login._Name " + name));
        Assert.True(Do("type Panel_Login._Pwd secret1"));
        Assert.True(Do("tap Panel_Login.Login", () => OnScreen<DRAVOVIA.Main.UI.Panel_Home>() != null && GM.DBM.Logined));
    }

    // What another phone asks of the server (which must accept it): the answer's data.
    public static System.Text.Json.Nodes.JsonNode Ask(ServerStandIn.GameServer server, string path, params string[] fields)
    {
        ServerStandIn.Call call = new ServerStandIn.Call { Path = path };
        for (int i = 0; i < fields.Length; i += 2)
        {
            call.Fields[fields[i]] = fields[i + 1];
        }
        System.Text.Json.Nodes.JsonObject reply = server.Answer(call);
        Assert.Equal(1, (int)reply["result"]);
        return reply["data"];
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
