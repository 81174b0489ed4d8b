// Engine stand-in: the player loop that Unity runs. The host calls Application.RunFrame once a
// frame; scripts' Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy and
// coroutines run from here.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<string[]> posted = new List<string[]>();
        internal static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int pendingLevel = -1;
        internal static bool loading;
        private static Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.awoken)
                return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                Call(b, "OnEnable");
        }

        /// <summary>Awake/OnEnable or OnDisable down a subtree whose active state changed.</summary>
        internal static void Activate(Transform t, bool value)
        {
            if (loading || !t.gameObject.active || t.destroyed)
                return;
            if (value && !t.gameObject.activeInHierarchy)
                return;
            foreach (Component c in t.gameObject.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null)
                    continue;
                if (value && !b.awoken)
                    Wake(b);
                else if (b.awoken && b.enabled)
                    Call(b, value ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in t.children.ToArray())
                Activate(child, value);
        }

        /// <summary>Calls a method by name, as SendMessage does; an exception is logged and play goes on.</summary>
        internal static void Call(Component target, string methodName, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), methodName);
            if (m == null || target.destroyed)
                return;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            // Unity's SendMessage passes the argument as it is, but here a lone parameter gets it
            // fitted to its type. A GameObject becomes its first component of that type, a string
            // or number becomes an enum member, an int 3 for a float parameter becomes 3f, and a
            // null for a value type becomes that type's default.
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                if (arg is GameObject && typeof(Component).IsAssignableFrom(pt))
                    arg = ((GameObject)arg).components.Find(c => pt.IsInstanceOfType(c));
                else if (pt.IsEnum && arg != null)
                    arg = arg is string ? Enum.Parse(pt, (string)arg) : Enum.ToObject(pt, arg);
                else if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible)
                    arg = Convert.ChangeType(arg, pt);
                args[0] = arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null);
            }
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void LogException(Exception e)
        {
            Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        private static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (_methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
            }
            _methods[key] = found;
            return found;
        }

        internal static bool Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                    return false;
                c.waitFor = c.routine.Current;
                return true;
            }
            catch (Exception e)
            {
                LogException(e);
                return false;
            }
        }

        /// <summary>
        /// Unity's loop also has FixedUpdate, physics and OnGUI steps, but none run here. A frame
        /// is posted messages, then Start, Update, coroutines and LateUpdate, then end-of-frame
        /// destroys, a level load and the clearing of key presses.
        /// </summary>
        internal static void Frame()
        {
            // A coroutine started in this frame resumes in the next one at the earliest, as in Unity.
            Coroutine[] running = coroutines.ToArray();
            foreach (string[] p in posted.ToArray())
            {
                posted.Remove(p);
                GameObject target = GameObject.Find(p[0]);
                if (target != null)
                    target.SendMessage(p[1], p[2]);
            }

            GameObject[] snapshot = all.ToArray();
            foreach (Behaviour b in Live(snapshot))
            {
                if (!b.started && !Doomed(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (Behaviour b in Live(snapshot))
            {
                if (b.started)
                    Call(b, "Update");
            }
            foreach (Coroutine c in running)
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else if (!(c.waitFor is WWW) || ((WWW)c.waitFor).isDone)
                {
                    if (!Step(c))
                        coroutines.Remove(c);
                }
            }
            foreach (Behaviour b in Live(snapshot))
            {
                if (b.started)
                    Call(b, "LateUpdate");
            }
            EndFrame();
        }

        /// <summary>Destroy was called on the component, its object or a parent: it is never started.</summary>
        private static bool Doomed(Behaviour b)
        {
            for (Transform t = b.transform; t != null; t = t.parent)
            {
                if (pendingDestroy.Contains(t.gameObject))
                    return true;
            }
            return pendingDestroy.Contains(b);
        }

        private static IEnumerable<Behaviour> Live(GameObject[] snapshot)
        {
            foreach (GameObject go in snapshot)
            {
                if (go.destroyed || !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && b.awoken && b.enabled && !b.destroyed && go.activeInHierarchy)
                        yield return b;
                }
            }
        }

        internal static void EndFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list)
                {
                    if (o is GameObject)
                        DestroyTree(((GameObject)o).transform);
                    else
                        DestroyComponent((Component)o);
                }
            }
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadScene(level);
            }
            Input.down.Clear();
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed)
                return;
            Behaviour b = c as Behaviour;
            if (b != null && b.awoken)
            {
                if (b.enabled && c.gameObject.activeInHierarchy)
                    Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        private static void DestroyTree(Transform t)
        {
            if (t.gameObject.destroyed)
                return;
            foreach (Transform child in t.children.ToArray())
                DestroyTree(child);
            foreach (Component c in t.gameObject.components.ToArray())
            {
                if (!(c is Transform))
                    DestroyComponent(c);
            }
            t.SetParent(null);
            t.destroyed = true;
            t.gameObject.destroyed = true;
            all.Remove(t.gameObject);
        }

        /// <summary>Swaps in the scene that the host registered: the old objects go, the new ones wake.</summary>
        internal static void LoadScene(int level)
        {
            foreach (GameObject go in all.ToArray())
            {
                // Every root object goes, along with its children. Unlike Unity, no object is kept
                // through the load by DontDestroyOnLoad.
                if (go.transform.parent == null)
                    DestroyTree(go.transform);
            }
            coroutines.Clear();
            loading = true;
            try
            {
                // An index with no registered scene throws KeyNotFoundException here, after the
                // old objects are destroyed and the coroutines are cleared. Unity instead logs an
                // error and leaves the current scene.
                scenes[level]();
            }
            finally
            {
                loading = false;
            }
            Application.loadedLevel = level;
            foreach (GameObject go in all.ToArray())
            {
                if (go.transform.parent == null)
                    Activate(go.transform, true);
            }
        }
    }

    /// <summary>Instantiate's copy: the fields Unity serializes, references into the copy pointing at the copy.</summary>
    internal static class Cloner
    {
        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            List<Component[]> pairs = new List<Component[]>();
            GameObject clone = CloneTree(source, map, pairs);
            clone.transform.localPosition = source.transform.position;
            foreach (Component[] pair in pairs)
                CopyFields(pair[0], pair[1], pair[0].GetType(), map);
            return clone;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component[]> pairs)
        {
            // Unity adds "(Clone)" to the name of the copied root. Here every copy, root or child,
            // keeps its source's name.
            GameObject go = new GameObject(source.name);
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add(new Component[] { c, copy });
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map, pairs).transform.SetParent(go.transform);
            return go;
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly;
                    if (serialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, Copy(f.GetValue(from), map));
                }
            }
        }

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;
            Object uo = value as Object;
            if (!ReferenceEquals(uo, null))
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string)
                return value;
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    copy.SetValue(Copy(source.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (object item in (System.Collections.IList)value)
                    list.Add(Copy(item, map));
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, type, map);
                return copy;
            }
            // Any other reference, such as a Dictionary, ends up shared by the source and the
            // copy. Unity leaves a field it cannot serialize at the clone's own initial value.
            return value;
        }
    }
}
