// What the prefabs hold in the fields where a blank would not do what the prefab does: how many items an array
// holds, which component a prefab field's object carries, a field the prefab leaves empty. Worked out from the
// code that reads each field. Besides the table, a field of one of the program's own component types refers to
// the object under it that carries that type, as the prefab's reference to its child would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TeldaDor;
using UnityEngine;

public static partial class Prefabs
{
    delegate object Fill(Component owner, FieldInfo field);

    // "Type.field" (the type declaring or inheriting the field) → what the prefab holds there.
    static readonly Dictionary<string, Fill> sTable = new Dictionary<string, Fill>();

    // A field's name → what the prefab holds in every field of that name, whichever type declares it.
    static readonly Dictionary<string, Fill> sByName = new Dictionary<string, Fill>();

    // A field's type → what the prefab holds in every field of that type.
    static readonly Dictionary<Type, Fill> sByType = new Dictionary<Type, Fill>();

    // Prefab name (the path's last segment) → the whole prefab, where its children matter to the code.
    static readonly Dictionary<string, Func<Part>> sWhole = new Dictionary<string, Func<Part>>();

    public static void Install()
    {
        if (sTable.Count == 0)
        {
            Define();
        }
        Resources.FieldContent = Content;
        Resources.PrefabContent = Prefab;
    }

    // A whole prefab where the table has one; a page's prefab carries its NGUI panel.
    static GameObject Prefab(string path)
    {
        string name = path.Substring(path.LastIndexOf('/') + 1);
        if (sWhole.TryGetValue(name, out Func<Part> part))
        {
            return part().MakePrefab();
        }
        Type type = HostScreen.TypeNamed(name);
        return type != null && typeof(AirPanel).IsAssignableFrom(type) ? Part.Of(type).MakePrefab() : null;
    }

    // The prefab holds this part, children and all.
    static void Whole(string name, Func<Part> part)
    {
        sWhole[name] = part;
    }

    // The part of a whole prefab, for a scene that holds that prefab.
    public static Part Of(string name)
    {
        return sWhole[name]();
    }

    static void Define()
    {
        // A page opens a tip page or jumps on after closing only where its prefab names one.
        Add("AirPanel._TipPage", Nothing);
        Add("AirPanel._PageAfterDismiss", Nothing);
        DefineArrays();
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

    static void Add(string key, Fill fill)
    {
        sTable[key] = fill;
    }

    static bool Content(Component owner, FieldInfo field, out object value)
    {
        value = null;
        for (Type t = owner.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            if (sTable.TryGetValue(t.Name + "." + field.Name, out Fill fill))
            {
                value = fill(owner, field);
                return true;
            }
        }
        Type type = field.FieldType;
        if (sByName.TryGetValue(field.Name, out Fill byName))
        {
            value = byName(owner, field);
            return true;
        }
        if (sByType.TryGetValue(type, out Fill byType))
        {
            value = byType(owner, field);
            return true;
        }
        Transform named = owner.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == field.Name && t != owner.transform);
        if (named != null && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && named.GetComponent(type) != null))
        {
            value = type == typeof(GameObject) ? named.gameObject : (object)named.GetComponent(type);
            return true;
        }
        Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
        if (element != null && Own(element))
        {
            Component[] under = owner.GetComponentsInChildren(element, true).Where(c => c != owner).ToArray();
            if (under.Length > 0)
            {
                value = Collection(type, under);
                return true;
            }
        }
        else if (Own(type))
        {
            // One the owner's other fields don't refer to already (a blank made for another field is not this one).
            HashSet<object> taken = new HashSet<object>(owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Select(f => f.GetValue(owner)).Where(v => v != null));
            Component under = owner.GetComponentsInChildren(type, true).FirstOrDefault(c => c != owner && !taken.Contains(c));
            if (under != null)
            {
                value = under;
                return true;
            }
        }
        // A page the owner opens (a confirmation, a dialog) starts closed.
        if (typeof(AirPanel).IsAssignableFrom(type) && !type.IsAbstract)
        {
            value = Off(owner, field);
            return true;
        }
        // An object the code calls a grid lays out its children.
        if (type == typeof(GameObject) && field.Name.EndsWith("Grid"))
        {
            value = Holding(typeof(UIGrid))(owner, field);
            return true;
        }
        // A localized text sits on its label, a picture loaded from a URL on its texture.
        if (type == typeof(UILocalize) || type == typeof(TeldaDor.NGUI.URLTexture))
        {
            value = Holding(type == typeof(UILocalize) ? typeof(UILabel) : typeof(UITexture), type)(owner, field);
            return true;
        }
        return false;
    }

    static bool Own(Type t)
    {
        return typeof(Component).IsAssignableFrom(t) && t.Assembly.GetName().Name == "Assembly-CSharp";
    }

    static object Collection(Type type, IList items)
    {
        if (type.IsArray)
        {
            Array a = Array.CreateInstance(type.GetElementType(), items.Count);
            items.CopyTo(a, 0);
            return a;
        }
        IList list = (IList)Activator.CreateInstance(type);
        foreach (object o in items)
        {
            list.Add(o);
        }
        return list;
    }

    #region What a field can hold

    // The prefab leaves the field empty.
    static readonly Fill Nothing = (owner, field) => null;

    // n items: blank objects of the element type (with the given components), or the values given.
    static Fill Items(int n, params Type[] with)
    {
        return (owner, field) =>
        {
            Type type = field.FieldType;
            Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            List<object> items = new List<object>();
            for (int i = 0; i < n; i++)
            {
                items.Add(element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element) ? Child(owner, field.Name + i, element, with)
                    : element == typeof(string) ? "" : Activator.CreateInstance(element == typeof(Texture) ? typeof(Texture2D) : element, true));
            }
            return Collection(type, items);
        };
    }

    // The objects under the owner with these names, in this order (each carrying the element type).
    static Fill Named(params string[] names)
    {
        return (owner, field) =>
        {
            Type type = field.FieldType;
            Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            Transform[] under = owner.GetComponentsInChildren<Transform>(true);
            return Collection(type, names.Select(n => under.First(t => t.name == n)).Select(t => element == typeof(GameObject) ? t.gameObject : (object)t.GetComponent(element)).ToList());
        };
    }

    // The items of the element type under the owner's child of that name.
    static Fill Under(string child)
    {
        return (owner, field) =>
        {
            Type type = field.FieldType;
            Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            Transform under = owner.GetComponentsInChildren<Transform>(true).First(t => t.name == child);
            return Collection(type, under.GetComponentsInChildren(element, true));
        };
    }

    static Fill Values(params object[] values)
    {
        return (owner, field) => Collection(field.FieldType, values);
    }

    // The field's object carries these components (a prefab field: the object copies are made from).
    static Fill Holding(params Type[] with)
    {
        return (owner, field) => Child(owner, field.Name, field.FieldType, with);
    }

    // The field's object, under the owner, is made from the part.
    static Fill Made(Part part)
    {
        return (owner, field) => Get(part.MakePrefab(owner.gameObject), field.FieldType);
    }

    // The field refers to a prefab made from the part (not under the owner: the code makes copies of it).
    static Fill Template(Part part)
    {
        return (owner, field) => Get(part.MakePrefab(), field.FieldType);
    }

    // The field's object starts hidden (a selection mark, a mask, a pop-up).
    static readonly Fill Off = (owner, field) =>
    {
        object o = Holding()(owner, field);
        (o as GameObject ?? ((Component)o).gameObject).SetActive(false);
        return o;
    };

    // The input's label, under it, where what is typed shows (a blank input has none: the engine leaves a
    // plug-in's fields as they are).
    static UILabel LabelOf(UIInput input, params Type[] with)
    {
        return input.label = (UILabel)Child(input, "Label", typeof(UILabel), with);
    }

    static object Get(GameObject go, Type type)
    {
        return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
    }

    static object Child(Component owner, string name, Type type, Type[] with)
    {
        List<Type> types = new List<Type>(with);
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !types.Any(type.IsAssignableFrom))
        {
            types.Insert(0, type);
        }
        GameObject go = Resources.NewPlaceholder(name, owner.gameObject, types.ToArray());
        EngineLoop.FillBlankFields(go);
        if (type == typeof(GameObject))
        {
            return go;
        }
        return typeof(Transform).IsAssignableFrom(type) ? go.transform : (object)go.GetComponent(type);
    }

    #endregion
}
