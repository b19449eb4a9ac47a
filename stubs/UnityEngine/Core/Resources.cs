// Stand-in for UnityEngine.Resources: real files under the resources folder where they exist (text files as
// TextAsset, images as textures), otherwise blank placeholders: a prefab is a GameObject named after the path
// carrying the program's MonoBehaviour of that name, with blank children for its null serialized object fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] sTextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] sImageExtensions = { ".png", ".jpg", ".jpeg" };
        static Dictionary<string, Object> sCache = new Dictionary<string, Object>();
        static Dictionary<string, Type> sBehaviourTypes;
        static string sRoot;

        // Whoever plays Unity's part may say what a placeholder holds in a field where a blank would not do what
        // the prefab does (an array's items, a prefab field's component, a reference to a child, nothing at all):
        // it returns true and the value, or false to leave the field to the blanks.
        public delegate bool FieldFill(Component owner, FieldInfo field, out object value);

        public static FieldFill FieldContent { get; set; }

        // Whoever plays Unity's part may also make a whole placeholder prefab for a path (an object with its
        // children, as the prefab holds them): null leaves it to the blank placeholder.
        public static Func<string, GameObject> PrefabContent { get; set; }

        // The folder Resources.Load reads: env UNITY_RESOURCES, else <folder with Assembly-CSharp.csproj>/Resources.
        public static string RootFolder
        {
            get
            {
                if (sRoot == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
                    sRoot = !string.IsNullOrEmpty(env) ? env : Path.Combine(Application.ProjectFolder, "Resources");
                }
                return sRoot;
            }
            set
            {
                sRoot = value;
                sCache.Clear();
            }
        }

        internal static void Clear()
        {
            sCache.Clear();
        }

        internal static void Forget(Object o)
        {
            foreach (KeyValuePair<string, Object> p in sCache.ToArray())
            {
                if (ReferenceEquals(p.Value, o))
                {
                    sCache.Remove(p.Key);
                }
            }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + "|" + path;
            if (sCache.TryGetValue(key, out Object cached) && !Object.IsNull(cached))
            {
                return cached;
            }
            string file = FindFile(path, type);
            // A path with no matching file still gives a result for GameObject, Component and most
            // other non-text types (see Placeholder), whereas Unity's Load returns null for an
            // asset that does not exist; only TextAsset requests and types Blank cannot make give
            // null here.
            Object result = file != null ? FromFile(file, type) : Placeholder(path, type);
            if (result != null)
            {
                sCache[key] = result;
            }
            return result;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        // Every real file in the folder and its subfolders (ordered by path) that fits the type.
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> list = new List<Object>();
            string dir = Path.Combine(RootFolder, path ?? "");
            if (!Directory.Exists(dir))
            {
                return list.ToArray();
            }
            List<string> files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")).ToList();
            files.Sort(StringComparer.Ordinal);
            foreach (string f in files)
            {
                // Only text and image files count, so prefabs, audio, materials and other assets
                // in the folder are never returned here, whereas Unity's LoadAll includes them.
                if (Fits(f, systemTypeInstance))
                {
                    string rel = Path.GetRelativePath(RootFolder, f).Replace('\\', '/');
                    Object o = Load(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length), systemTypeInstance);
                    if (o != null && systemTypeInstance.IsInstanceOfType(o))
                    {
                        list.Add(o);
                    }
                }
            }
            return list.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            // Nothing is released and the cache keeps every loaded asset; the operation only
            // completes when the posted SetDone runs, whereas Unity frees assets that nothing
            // references.
            EngineLoop.Post(op.SetDone);
            return op;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            // This only drops the object from the cache, so the next Load of its path makes a new
            // object while this one stays usable; Unity frees the asset's memory and rejects
            // GameObjects and components, which are accepted here.
            Forget(assetToUnload);
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();
        }

        // Scene objects (active or not) and loaded assets, prefabs' children included.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> list = new List<Object>(Engine.FindLive(type, true));
            foreach (Object o in sCache.Values.Distinct())
            {
                if (Object.IsNull(o))
                {
                    continue;
                }
                if (o is GameObject go)
                {
                    foreach (Transform t in go.Collect<Transform>(true, true, 1))
                    {
                        if (type.IsInstanceOfType(t.gameObject))
                        {
                            list.Add(t.gameObject);
                        }
                        list.AddRange(t.gameObject.Live(type));
                    }
                }
                else if (type.IsInstanceOfType(o))
                {
                    list.Add(o);
                }
            }
            return list.Distinct().ToArray();
        }

        #region Files

        static bool Fits(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (sTextExtensions.Contains(ext))
            {
                return type.IsAssignableFrom(typeof(TextAsset));
            }
            if (sImageExtensions.Contains(ext))
            {
                return type == typeof(Object) || typeof(Texture).IsAssignableFrom(type) || type == typeof(Sprite);
            }
            return false;
        }

        static string FindFile(string path, Type type)
        {
            string full = Path.Combine(RootFolder, path ?? "");
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string stem = Path.GetFileName(full);
            List<string> files = Directory.GetFiles(dir, stem + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == stem && Fits(f, type)).ToList();
            files.Sort(StringComparer.Ordinal);
            return files.Count > 0 ? files[0] : null;
        }

        static Object FromFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            Object result;
            if (sTextExtensions.Contains(ext))
            {
                result = ext == ".bytes" ? new TextAsset(File.ReadAllBytes(file)) : new TextAsset(File.ReadAllText(file));
            }
            else
            {
                result = Blank(type == typeof(Object) || type == typeof(Texture) ? typeof(Texture2D) : type);
                // Only a Texture2D gets the file's pixels: for a Sprite the image is never read,
                // whereas Unity's sprite shows the imported image.
                if (result is Texture2D tex)
                {
                    tex.LoadImage(File.ReadAllBytes(file));
                }
            }
            result.name = name;
            return result;
        }

        #endregion

        #region Placeholders

        static Object Placeholder(string path, Type type)
        {
            string name = path == null ? "" : path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = PrefabContent?.Invoke(path) ?? MakePrefab(name, typeof(Component).IsAssignableFrom(type) ? type : null);
                return type == typeof(Object) || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                return null;
            }
            Object blank = Blank(type);
            if (blank != null)
            {
                blank.name = name;
            }
            return blank;
        }

        // A blank prefab (not in any scene, not updated) carrying the MonoBehaviour named like it, if any.
        internal static GameObject MakePrefab(string name, Type wanted = null)
        {
            GameObject go = new GameObject(name, true, null);
            Type t = BehaviourNamed(name);
            if (t != null)
            {
                go.AddComponent(t);
            }
            if (wanted != null && !wanted.IsAbstract && go.GetComponent(wanted) == null)
            {
                go.AddComponent(wanted);
            }
            FillBlanks(go, 0);
            return go;
        }

        // A placeholder prefab object (an asset, in no scene) carrying the components, under the parent
        // placeholder if one is given; EngineLoop.FillBlankFields fills its fields once its children are in place.
        public static GameObject NewPlaceholder(string name, GameObject parent, params Type[] components)
        {
            GameObject go = new GameObject(name, true, components);
            if (parent != null)
            {
                go.mTransform.SetParent(parent.mTransform, false);
            }
            return go;
        }

        // A blank object of the type (abstract textures become Texture2D), created by its parameterless constructor.
        internal static Object Blank(Type type)
        {
            if (type == typeof(Object) || type == typeof(Texture))
            {
                type = typeof(Texture2D);
            }
            if (type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                return null;
            }
            try
            {
                return (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }

        static Type BehaviourNamed(string name)
        {
            if (sBehaviourTypes == null)
            {
                Dictionary<string, Type> found = new Dictionary<string, Type>();
                IEnumerable<Assembly> assemblies = AppDomain.CurrentDomain.GetAssemblies()
                    .OrderBy(a => a.GetName().Name == "Assembly-CSharp" ? 0 : 1).ThenBy(a => a.GetName().Name, StringComparer.Ordinal);
                foreach (Assembly a in assemblies)
                {
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(x => x != null).ToArray();
                    }
                    foreach (Type t in types.OrderBy(x => x.FullName, StringComparer.Ordinal))
                    {
                        if (!t.IsAbstract && !t.IsGenericTypeDefinition && typeof(MonoBehaviour).IsAssignableFrom(t) && !found.ContainsKey(t.Name))
                        {
                            found[t.Name] = t;
                        }
                    }
                }
                sBehaviourTypes = found;
            }
            sBehaviourTypes.TryGetValue(name, out Type type);
            return type;
        }

        // Gives the program's behaviours on the object their serialized defaults: null strings become "", null
        // arrays/lists empty, [Serializable] classes instances, and null object fields (not [HideInInspector]) blank children named after the field.
        internal static void FillBlanks(GameObject go, int depth)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c is Transform || Cloner.IsEngineType(c.GetType()))
                {
                    continue;
                }
                foreach (FieldInfo f in Cloner.Fields(c.GetType()))
                {
                    object current = f.GetValue(c);
                    bool unset = current == null || (current is IList list && (list.Count == 0 || list.Contains(null)));
                    if (!unset || Cloner.IsEngineType(f.DeclaringType))
                    {
                        continue;
                    }
                    object value = null;
                    if (FieldContent == null || !FieldContent(c, f, out value))
                    {
                        value = current == null ? BlankValue(go, f, depth) : null;
                    }
                    if (value != null)
                    {
                        f.SetValue(c, value);
                    }
                }
            }
        }

        static object BlankValue(GameObject owner, FieldInfo f, int depth)
        {
            Type t = f.FieldType;
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(t);
            }
            if (IsSerializableClass(t))
            {
                return SerializedDefault(t, 0);
            }
            if (!typeof(Object).IsAssignableFrom(t) || f.IsDefined(typeof(HideInInspector), false) || depth > 2)
            {
                return null;
            }
            // A null reference to a GameObject or component gets a new child of this object here,
            // three levels deep at most, whereas Unity leaves an unassigned reference null.
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract && t != typeof(Transform) && t != typeof(Component))
                {
                    return null;
                }
                GameObject child = new GameObject(f.Name, owner.mIsAsset, typeof(RectTransform).IsAssignableFrom(t) ? new[] { typeof(RectTransform) } : null);
                child.mTransform.SetParent(owner.mTransform, false);
                if (t == typeof(GameObject))
                {
                    return child;
                }
                Component c = typeof(Transform).IsAssignableFrom(t) || t == typeof(Component) ? child.mTransform : child.AddComponent(t);
                FillBlanks(child, depth + 1);
                return c;
            }
            Object blank = Blank(t);
            if (blank != null)
            {
                blank.name = f.Name;
            }
            return blank;
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && !t.FullName.StartsWith("System.") && t.IsDefined(typeof(SerializableAttribute), false)
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        // A [Serializable] class instance as the deserializer makes it: strings "", empty arrays/lists, nested instances.
        static object SerializedDefault(Type t, int depth)
        {
            object o = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in Cloner.Fields(t))
            {
                if (f.GetValue(o) != null)
                {
                    continue;
                }
                Type ft = f.FieldType;
                if (ft == typeof(string))
                {
                    f.SetValue(o, "");
                }
                else if (ft.IsArray)
                {
                    f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(o, Activator.CreateInstance(ft));
                }
                else if (depth < 7 && IsSerializableClass(ft))
                {
                    f.SetValue(o, SerializedDefault(ft, depth + 1));
                }
            }
            return o;
        }

        #endregion
    }
}
