// What each scene holds, as the host builds it (the scenes are Unity data and not part of the source): an NGUI
// UIRoot and under it the scene's parts from the table: its start page (marked _IsStartPage), the managers its
// code finds there, a game scene's controller and GUI controller with their boards. Worked out from the code:
// who finds what (FindObjectOfType, GetComponentInChildren, a MonoSingleton that must sit in the scene), in which
// scene. The table is split by area (Scenes.*.cs).
using System;
using System.Collections.Generic;
using TeldaDor;
using UnityEngine;

public static partial class Scenes
{
    // Scene name → the parts it holds under its UIRoot.
    public static readonly Dictionary<string, Part[]> Table = new Dictionary<string, Part[]>();

    public static void Install()
    {
        if (Table.Count == 0)
        {
            DefineStart();
            DefineAccount();
            DefineGames();
            DefineZeroOneCricket();
            DefineLegacy();
            DefinePractice();
            DefinePaid();
            DefineDevices();
            DefineOnline();
            DefineMedia();
        }
        foreach (string name in Table.Keys)
        {
            string scene = name;
            EngineLoop.SetSceneBuilder(scene, () => Build(scene));
        }
    }

    static partial void DefineStart();
    static partial void DefineAccount();
    static partial void DefineGames();
    static partial void DefineZeroOneCricket();
    static partial void DefineLegacy();
    static partial void DefinePractice();
    static partial void DefinePaid();
    static partial void DefineDevices();
    static partial void DefineOnline();
    static partial void DefineMedia();

    public static void Build(string scene)
    {
        // A scene kept in a downloaded asset bundle (Scenes.Paid.cs) loads only while the bundle is loaded.
        if (!BundleLoaded(scene))
        {
            return;
        }
        Part[] parts = Table[scene];
        if (parts.Length > 0 && parts[0].Components.Contains(typeof(UIRoot)))
        {
            parts[0].Make();
            return;
        }
        GameObject root = new GameObject("UI Root", typeof(UIRoot));
        foreach (Part part in parts)
        {
            part.Make(root.transform);
        }
    }

    // The scene's UI root with what sits on it (a legacy UIManager finds the root and its camera there) and
    // the parts under it.
    static Part Root(params object[] parts)
    {
        Part p = Part.Of(parts);
        p.Name = "UI Root";
        p.Components.Insert(0, typeof(UIRoot));
        p.Children.Insert(0, Part.Of("Camera", typeof(Camera)));
        return p;
    }

    // The scene's start page: the page it opens first.
    static Part StartPage(params object[] parts)
    {
        Part p = Part.Of(parts);
        p.Values.Add(("_IsStartPage", true));
        return p;
    }

    static void Scene(string name, params object[] parts)
    {
        List<Part> list = new List<Part>();
        foreach (object o in parts)
        {
            if (o is Part[] many)
            {
                list.AddRange(many);
            }
            else
            {
                list.Add(o as Part ?? Part.Of(o));
            }
        }
        Table[name] = list.ToArray();
    }
}
