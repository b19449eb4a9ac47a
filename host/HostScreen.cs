// The screen's stand-in: the engine stand-in draws nothing, so the host prints what a user would see change
// (scenes, pages that open, toasts, dialogs) and takes typed lines that do what a finger does:
//   tap <Component>.<Method> [argument]   calls the handler on the active object carrying the component, as the
//                                         prefab's NGUI button wiring would; with a parameterless handler the
//                                         argument picks the object by name (items are named by what tells them apart)
//                                         or, failing that, by a text it shows
//   type <Component>.<field>[i] <text>    puts the text into that UIInput (or the i-th of an array of them)
//   look <Component>                      prints the texts of the labels under that object
//   tap AndroidDialog.YES|NO              answers the open native dialog
//   board off|on                          takes the board away or brings it back
// Any other line is a hit token for the board (e.g. "3.4@", "BTN@").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BoardStandIn;
using TeldaDor;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HostScreen : MonoBehaviour
{
    public static Action<string> Print = Console.WriteLine;

    readonly HashSet<AirPanel> mOpen = new HashSet<AirPanel>();
    readonly Dictionary<AirPanel, string> mShownText = new Dictionary<AirPanel, string>();
    AndroidDialog mDialog;

    public static void Install()
    {
        GameObject go = new GameObject("HostScreen", typeof(HostScreen));
        DontDestroyOnLoad(go);
        SceneManager.sceneLoaded += (scene, mode) => Print("[host] scene loaded: " + scene.name);
    }

    // Each frame, after the app's own: what opened, and the texts of toasts and dialogs.
    void LateUpdate()
    {
        AirPanel[] open = FindObjectsOfType<AirPanel>().Where(p => p.GetType() != typeof(AirPanel)).ToArray();
        foreach (AirPanel page in open)
        {
            if (mOpen.Add(page))
            {
                Print("[host] page: " + page.GetType().Name);
            }
            if (page is Panel_Toast || page is Panel_OKDialog || page.GetType().Name.Contains("Dialog"))
            {
                string text = Texts(page.gameObject);
                if (text.Length > 0 && (!mShownText.TryGetValue(page, out string shown) || shown != text))
                {
                    mShownText[page] = text;
                    Print("[host] " + (page is Panel_Toast ? "toast: " : "dialog: ") + text);
                }
            }
        }
        mOpen.IntersectWith(open);
        foreach (AirPanel gone in mShownText.Keys.Where(p => !mOpen.Contains(p)).ToList())
        {
            mShownText.Remove(gone);
        }
        if (AndroidDialog.Last != null && AndroidDialog.Last != mDialog)
        {
            mDialog = AndroidDialog.Last;
            Print("[host] dialog: " + mDialog.Title + " " + mDialog.Message + " [" + mDialog.YesText + "] [" + mDialog.NoText + "] (tap AndroidDialog.YES or NO)");
        }
    }

    // Does what a typed line asks; returns false when it could not.
    public static bool Do(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        try
        {
            switch (words[0])
            {
                case "tap":
                    return Tap(words[1], words.Length > 2 ? words[2] : null);
                case "type":
                    return Type(words[1], words.Length > 2 ? words[2] : "");
                case "look":
                    return Look(words[1]);
                case "board":
                    GBBluetoothBridge.Current().SetPowered(words.Length > 1 && words[1] == "on");
                    return true;
            }
            if (!GBBluetoothBridge.Current().Hit(line.Trim()))
            {
                Print("[host] the board is not connected: " + line.Trim() + " was not sent");
                return false;
            }
            return true;
        }
        catch (Exception e)
        {
            Print("[host] " + line + ": " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
            return false;
        }
    }

    static bool Tap(string target, string argument)
    {
        string[] parts = target.Split('.');
        if (parts[0] == "AndroidDialog")
        {
            AndroidDialog.Last.Press((AndroidDialogResult)Enum.Parse(typeof(AndroidDialogResult), parts[1], true));
            return true;
        }
        List<Component> found = Find(parts[0]);
        MethodInfo method = found.Count == 0 ? null : found[0].GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.Name == parts[1] && m.GetParameters().Length <= 1)
            .OrderBy(m => argument == null ? m.GetParameters().Length : 1 - m.GetParameters().Length).FirstOrDefault();
        if (method == null)
        {
            Print("[host] nothing on screen answers " + target);
            return false;
        }
        object[] args = new object[0];
        Component on = found[0];
        if (method.GetParameters().Length == 1)
        {
            args = new[] { Convert(argument, method.GetParameters()[0].ParameterType) };
        }
        else if (argument != null)
        {
            // By its name, else by a text it shows (rows made from one template share a name).
            on = found.FirstOrDefault(c => c.gameObject.name == argument) ?? found.FirstOrDefault(c => Texts(c.gameObject).Split(" | ").Contains(argument));
            if (on == null)
            {
                Print("[host] no " + parts[0] + " named " + argument + " on screen");
                return false;
            }
        }
        method.Invoke(on, args);
        return true;
    }

    static bool Type(string target, string text)
    {
        string[] parts = target.Split('.', '[', ']');
        foreach (Component c in Find(parts[0]))
        {
            FieldInfo f = c.GetType().GetField(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // One of an array of inputs: <Component>.<field>[i].
            object value = f?.GetValue(c) is Array inputs && parts.Length > 2 ? inputs.GetValue(int.Parse(parts[2])) : f?.GetValue(c);
            if (value is UIInput input)
            {
                input.value = text;
                return true;
            }
        }
        Print("[host] no input " + target + " on screen");
        return false;
    }

    static bool Look(string target)
    {
        List<Component> found = Find(target);
        foreach (Component c in found)
        {
            Print("[host] " + target + ": " + Texts(c.gameObject));
        }
        return found.Count > 0;
    }

    // The texts of the active labels (NGUI's, then uGUI's) under the object, in order.
    public static string Texts(GameObject go)
    {
        return string.Join(" | ", go.GetComponentsInChildren<UILabel>().Select(l => l.text).Concat(go.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text))
            .Where(t => !string.IsNullOrEmpty(t)));
    }

    // The active components of the program's type with that name (or of a plug-in's).
    public static List<Component> Find(string typeName)
    {
        System.Type type = TypeNamed(typeName);
        return type == null ? new List<Component>() : FindObjectsOfType(type).Cast<Component>().ToList();
    }

    // The program's component type with that name (or a plug-in's).
    public static System.Type TypeNamed(string name)
    {
        return AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name == "Assembly-CSharp" ? 0 : 1)
            .SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
    }

    static object Convert(string argument, System.Type type)
    {
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Find(type.Name).FirstOrDefault(c => c.gameObject.name == argument);
        }
        if (type == typeof(GameObject))
        {
            return GameObject.Find(argument);
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, argument, true);
        }
        return argument == null ? (type.IsValueType ? Activator.CreateInstance(type) : null) : System.Convert.ChangeType(argument, type, System.Globalization.CultureInfo.InvariantCulture);
    }
}
