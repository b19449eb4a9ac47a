// The screen's stand-in: the engine stand-in draws nothing, so the host prints what a user would see change
// (scenes, pages that open, toasts, dialogs) and takes typed lines that do what a finger does:
//   tap <Component>.<Method> [argument]   calls the handler on the active object carrying the component, as the
//                                         prefab's NGUI button wiring would; with a parameterless handler the
//                                         argument picks the object by name (items are named by what tells them apart)
//                                         or, failing that, by a text it shows
//   type <Component>.<field>[i] <text>    puts the text into that UIInput (or the i-th of an array of them)
//   look <Component>                      prints the texts of the labels under that object
//   tap AndroidDialog.YES|NO              answers the open native dialog
//   board off|on|busy                     takes the board away, brings it back, or makes it refuse a link
//   beacon <name> <uuid> <major> <minor>  a shop's iBeacon comes in range; "beacon exit" leaves its region
//   tap screen                            a finger taps the screen anywhere
//   phone android|ios|desktop             runs the program as on that phone (its album, camera, share sheet, mail)
//   album <image file>|cancel             the picture the user picks from the phone's album (or cancels the pick)
//   camera <image file> [<front image>]|off   what the back (and front) camera sees
//   mic <sound file>|off                  what the microphone hears (a WAV file)
//   movies <folder>                       where the movie player finds the movie files the app names
//   picture <Component> <file>            saves the picture that object shows as a PNG file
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
    SharedPost mShared;

    public static void Install()
    {
        GameObject go = new GameObject("HostScreen", typeof(HostScreen));
        DontDestroyOnLoad(go);
        SceneManager.sceneLoaded += (scene, mode) => Print("[host] scene loaded: " + scene.name);
    }

    // Each frame, after the app's own: what opened, and the texts of toasts and dialogs.
    void LateUpdate()
    {
        AirPanel[] open = FindObjectsOfType<AirPanel>();
        foreach (AirPanel page in open)
        {
            if (mOpen.Add(page))
            {
                // A plain page (a confirmation whose buttons the prefab wires) goes by its object's name.
                Print("[host] page: " + (page.GetType() == typeof(AirPanel) ? page.gameObject.name : page.GetType().Name));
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
        if (SharedPost.Last != null && SharedPost.Last != mShared)
        {
            mShared = SharedPost.Last;
            Print("[host] " + (mShared.To != null ? "mail to " + mShared.To + ": " + mShared.Subject : "share via " + mShared.Via) + " | " + mShared.Message
                + (mShared.Picture != null ? " | picture " + mShared.Picture.width + "x" + mShared.Picture.height : ""));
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
                    GBBluetoothBridge.Current().SetState(words.Length > 1 ? words[1] : "off");
                    return true;
                case "beacon":
                    return IBeaconPlugin.Do(line.Trim().Substring(6).Trim());
                case "phone":
                    Application.platform = words[1] == "android" ? RuntimePlatform.Android : words[1] == "ios" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.LinuxPlayer;
                    // An Android phone has Play services (push, the Google store).
                    GooglePlayManager.Status = words[1] == "android" ? GP_PlayServicesStatus.SUCCESS : GP_PlayServicesStatus.SERVICE_MISSING;
                    return true;
                case "album":
                    PhoneMedia.Album = words[1] == "cancel" ? null : File(words[1]);
                    return PhoneMedia.Album != null || words[1] == "cancel";
                case "camera":
                    PhoneMedia.BackCamera = words[1] == "off" ? null : File(words[1]);
                    PhoneMedia.FrontCamera = words.Length > 2 ? File(words[2]) : PhoneMedia.BackCamera;
                    return PhoneMedia.BackCamera != null || words[1] == "off";
                case "mic":
                    PhoneMedia.Sound = words[1] == "off" ? null : File(words[1]);
                    return PhoneMedia.Sound != null || words[1] == "off";
                case "movies":
                    MediaPlayerCtrl.MovieFolder = System.IO.Path.GetFullPath(line.Trim().Substring(6).Trim());
                    return true;
                case "picture":
                    return Picture(words[1], words[2]);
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
        if (target == "screen")
        {
            EngineLoop.TapKey(KeyCode.Mouse0);
            return true;
        }
        if (parts[0] == "AndroidDialog")
        {
            AndroidDialog.Last.Press((AndroidDialogResult)Enum.Parse(typeof(AndroidDialogResult), parts[1], true));
            return true;
        }
        List<Component> found = Find(parts[0]);
        System.Type page = TypeNamed(parts[0]);
        if (found.Count == 0 && page != null && typeof(AirPanel).IsAssignableFrom(page) && GM.PM != null)
        {
            // A page that is not open yet: a button of the scene wired to it reaches it (the scene's, or its prefab).
            found.Add((Component)typeof(AirPanelManager).GetMethod("GetPage").MakeGenericMethod(page).Invoke(GM.PM, null));
        }
        string[] many = argument == null ? new string[0] : argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        MethodInfo method = found.Count == 0 ? null : found[0].GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.Name == parts[1] && (m.GetParameters().Length <= 1 || m.GetParameters().Length == many.Length))
            .OrderBy(m => argument == null ? m.GetParameters().Length : 1 - m.GetParameters().Length).FirstOrDefault();
        if (method == null)
        {
            Print("[host] nothing on screen answers " + target);
            return false;
        }
        object[] args = new object[0];
        Component on = found[0];
        ParameterInfo[] ps = method.GetParameters();
        if (ps.Length == 1)
        {
            args = new[] { Convert(argument, ps[0].ParameterType, on) };
        }
        else if (ps.Length > 1)
        {
            args = ps.Select((p, i) => Convert(many[i], p.ParameterType, on)).ToArray();
        }
        else if (argument != null)
        {
            // By name, else by the text it shows (rows the code makes at run time share their prefab's name).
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

    // The full path of a file the user named, or null (said) when there is none.
    static string File(string name)
    {
        string path = System.IO.Path.GetFullPath(name);
        if (!System.IO.File.Exists(path))
        {
            Print("[host] no file " + path);
            return null;
        }
        return path;
    }

    // Saves the first picture that object shows (its textures, then those under it) as a PNG file.
    static bool Picture(string target, string file)
    {
        Texture2D shown = Find(target).SelectMany(c => c.GetComponentsInChildren<UITexture>()).Select(t => t.mainTexture as Texture2D)
            .FirstOrDefault(t => t != null && t.width > 2);
        if (shown == null)
        {
            Print("[host] " + target + " shows no picture");
            return false;
        }
        System.IO.File.WriteAllBytes(file, shown.EncodeToPNG());
        Print("[host] " + target + ": picture " + shown.width + "x" + shown.height + " saved to " + System.IO.Path.GetFullPath(file));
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
        if (!sTypes.TryGetValue(name, out System.Type type))
        {
            type = AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name == "Assembly-CSharp" ? 0 : 1)
                .SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
            sTypes[name] = type;
        }
        return type;
    }

    // The types looked up by name so far (every placeholder page asks for its own).
    static readonly Dictionary<string, System.Type> sTypes = new Dictionary<string, System.Type>();

    static object Convert(string argument, System.Type type, Component on)
    {
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Find(type.Name).FirstOrDefault(c => c.gameObject.name == argument);
        }
        // An object the handler is given (a page to go to, a button): the one of that name in the tapped
        // object's scene, shown or hidden (else, for any object, the text).
        if (type == typeof(GameObject) || type == typeof(object))
        {
            GameObject named = on.transform.root.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == argument)?.gameObject;
            return named != null || type == typeof(GameObject) ? named : argument;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, argument, true);
        }
        // No argument: a value's default, or an empty text, as an empty field gives.
        return argument == null ? (type.IsValueType ? Activator.CreateInstance(type) : type == typeof(string) ? "" : null) : System.Convert.ChangeType(argument, type, System.Globalization.CultureInfo.InvariantCulture);
    }
}
