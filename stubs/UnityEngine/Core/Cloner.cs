// Stand-in for Unity's Instantiate: clones a GameObject tree, copying serialized fields (public/[SerializeField]
// for the program's types, all fields of engine and plug-in types) with references inside the tree remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate first clones the tree and records each source object against its copy in a
    /// reference-keyed map. It then copies the fields of every mapped component, so that references
    /// into the tree point at the copies. Finally it places the root, registers the behaviours
    /// deepest first and refreshes the tree.
    /// </summary>
    internal static class Cloner
    {
        static readonly object sSkip = new object();
        static readonly Type[] sRect = { typeof(RectTransform) };

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.CloneObject();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, map);
            foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
            {
                if (p.Key is Component)
                {
                    CopyFields(p.Key, p.Value, map, 0);
                }
            }
            clone.mName = source.mName + "(Clone)";
            Transform t = clone.mTransform;
            Transform st = source.mTransform;
            if (parent != null)
            {
                t.mParent = parent;
                parent.mChildren.Add(t);
                if (worldStays)
                {
                    t.position = st.position;
                    t.rotation = st.rotation;
                }
            }
            else
            {
                t.mLocalPosition = st.position;
                t.mLocalRotation = st.rotation;
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            // Deepest objects first: their Start runs before their parents' (a manager on a scene's root reads
            // what its children's Start set up).
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (object o in map.Values)
            {
                if (o is MonoBehaviour mb)
                {
                    behaviours.Add(mb);
                }
            }
            foreach (MonoBehaviour mb in System.Linq.Enumerable.OrderByDescending(behaviours, b => Depth(b.mGameObject.mTransform)))
            {
                Engine.Register(mb);
            }
            clone.RefreshTree();
            return original is GameObject ? clone : (Object)map[original];
        }

        static int Depth(Transform t)
        {
            int depth = 0;
            for (; t.mParent != null; t = t.mParent)
            {
                depth++;
            }
            return depth;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject dst = new GameObject(src.mName, false, src.mTransform is RectTransform ? sRect : null);
            dst.mActiveSelf = src.mActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.hideFlags = src.hideFlags;
            map[src] = dst;
            map[src.mTransform] = dst.mTransform;
            dst.mTransform.mLocalPosition = src.mTransform.mLocalPosition;
            dst.mTransform.mLocalRotation = src.mTransform.mLocalRotation;
            dst.mTransform.mLocalScale = src.mTransform.mLocalScale;
            dst.mTransform.mEulerHint = src.mTransform.mEulerHint;
            foreach (Component c in src.mComponents)
            {
                if (c is Transform || c.mDestroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.mGameObject = dst;
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).mEnabled = b.mEnabled;
                }
                dst.mComponents.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.mTransform.mChildren)
            {
                GameObject cd = CloneTree(child.gameObject, map);
                cd.mTransform.mParent = dst.mTransform;
                dst.mTransform.mChildren.Add(cd.mTransform);
            }
            return dst;
        }

        internal static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Plugins";
        }

        // Serialized instance fields from the type up to (not including) the engine's own base classes.
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                bool all = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (all || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    {
                        yield return f;
                    }
                }
            }
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v = CopyValue(f.GetValue(src), map, depth);
                if (v != sSkip)
                {
                    f.SetValue(dst, v);
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null serializable-class field stays null here, while Unity's serializer fills it
            // with a new instance.
            if (v == null)
            {
                return null;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            // Unity copies by the field's declared type; here the value's runtime type decides, so
            // a derived instance in a base-typed field keeps its type.
            Type t = v.GetType();
            if (t.IsValueType || v is string)
            {
                return v;
            }
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CopyValue(a.GetValue(i), map, depth + 1);
                    copy.SetValue(e == sSkip ? a.GetValue(i) : e, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    object e = CopyValue(item, map, depth + 1);
                    list.Add(e == sSkip ? item : e);
                }
                return list;
            }
            if (depth < 8 && !(v is Delegate) && !t.FullName.StartsWith("System.")
                && (t.IsDefined(typeof(SerializableAttribute), false) || IsEngineType(t)))
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true)
                    : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return sSkip;
        }
    }
}
