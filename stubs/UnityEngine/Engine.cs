// Stand-in for the Unity engine's player loop: registry of live objects, Awake/OnEnable/Start/Update/
// LateUpdate/OnGUI/OnDisable/OnDestroy calls, coroutines, invokes, end-of-frame destroys and
// Instantiate's cloning of a hierarchy. The host drives it with Step(); nothing renders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Action> s_Later = new List<Action>();
        private static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<Invocation> s_Invokes = new List<Invocation>();
        private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        private static int s_Cloning;
        private static int s_Frame;

        /// <summary>Callbacks that threw, written to standard error as the engine does.</summary>
        public static readonly List<string> Exceptions = new List<string>();

        /// <summary>Times Handheld.Vibrate was called.</summary>
        public static int Vibrations;

        public static int frameCount { get { return s_Frame; } }

        private class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float rate;
        }

        /// <summary>
        /// Runs the action at the start of the next frame (used by the platform stand-ins to answer later).
        /// </summary>
        public static void Later(Action action)
        {
            s_Later.Add(action);
        }

        /// <summary>
        /// Advances one frame: time, queued answers, Start, FixedUpdate and physics, Update, coroutines,
        /// LateUpdate, tweens, OnGUI, end-of-frame coroutines, destroys and invokes.
        /// </summary>
        public static void Step()
        {
            s_Frame++;
            // Each Step advances time by the fixed FrameTime, whereas Unity's frame time follows
            // the real length of each frame.
            Time.Advance(FrameTime);
            Input.BeginFrame();
            Action[] later = s_Later.ToArray();
            s_Later.Clear();
            foreach (Action a in later)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Report("Later", e);
                }
            }
            RunStarts();
            // FixedUpdate and one physics step run exactly once per Step, using the frame's
            // deltaTime, whereas Unity runs them zero or more times a frame on its own fixed
            // timestep.
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            Broadcast("Update");
            RunCoroutines(false);
            Broadcast("LateUpdate");
            try
            {
                DG.Tweening.DOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);
            }
            catch (Exception e)
            {
                Report("DOTween", e);
            }
            GUI.BeginFrame();
            // OnGUI runs once per Step, while Unity calls it once for each GUI event, which means
            // at least a layout pass and a repaint pass every frame.
            Broadcast("OnGUI");
            GUI.EndFrame();
            RunCoroutines(true);
            RunDestroys();
            RunInvokes();
        }

        /// <summary>
        /// Forgets every object, queued call, registered resource and setting, so a test starts anew.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray())
            {
                foreach (Component c in go.m_Components)
                {
                    // Objects are only marked destroyed here, and no OnDisable or OnDestroy runs,
                    // unlike unloading a scene in Unity.
                    c.m_Destroyed = true;
                }
                go.m_Destroyed = true;
            }
            Objects.Clear();
            s_Behaviours.Clear();
            s_Later.Clear();
            s_Destroys.Clear();
            s_Invokes.Clear();
            Exceptions.Clear();
            Vibrations = 0;
            s_Frame = 0;
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            // The random sequence restarts from seed 1 on every Reset, so runs repeat exactly,
            // whereas Unity seeds its generator differently on each launch.
            Random.InitState(1);
            Physics2D.Reset();
            Debug.unityLogger.logEnabled = true;
            UnityEngine.EventSystems.EventSystem.current = null;
            DG.Tweening.DOTween.Reset();
            Stubs.ServiceLog.Reset();
            Stubs.AndroidService.Reset();
            Stubs.FacebookService.Reset();
            Stubs.PlayGamesService.Reset();
        }

        public static void Report(string where, Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            string line = where + ": " + e.GetType().Name + ": " + e.Message;
            Exceptions.Add(line + "\n" + e.StackTrace);
            Console.Error.WriteLine("Exception in " + line);
            Console.Error.WriteLine(e.StackTrace);
        }

        internal static void Register(GameObject go)
        {
            Objects.Add(go);
        }

        internal static bool PathMatches(Transform t, string path)
        {
            string[] parts = path.Trim('/').Split('/');
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.gameObject.name != parts[i])
                {
                    return false;
                }
                t = t.m_Parent;
            }
            return !path.StartsWith("/") || t == null;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_Methods[key] = found;
            return found;
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(mb, args);
                IEnumerator routine = result as IEnumerator;
                if (routine != null)
                {
                    StartCoroutine(mb, routine, null);
                }
                return result;
            }
            catch (Exception e)
            {
                Report(mb.GetType().Name + "." + m.Name, e);
                return null;
            }
        }

        /// <summary>
        /// Calls a message such as Awake or OnTriggerEnter2D on one behaviour when it has that method.
        /// </summary>
        internal static void Message(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m != null)
            {
                Call(mb, m, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
        }

        private static void Broadcast(string name)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && !mb.m_Destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    Message(mb, name);
                }
            }
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Awoken && !mb.m_Started && !mb.m_Destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                    {
                        mb.m_Started = true;
                        any = true;
                        Message(mb, "Start");
                    }
                }
            }
        }

        // ---- lifecycle ----

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
            {
                return;
            }
            s_Behaviours.Add(mb);
            if (s_Cloning == 0 && c.gameObject.activeInHierarchy)
            {
                Wake(mb);
            }
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Message(mb, "Awake");
            }
            if (!mb.m_Destroyed && mb.enabled && !mb.m_OnEnabled && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnabled = true;
                Message(mb, "OnEnable");
            }
        }

        private static void Sleep(MonoBehaviour mb)
        {
            if (mb.m_OnEnabled)
            {
                mb.m_OnEnabled = false;
                Message(mb, "OnDisable");
            }
        }

        internal static List<GameObject> ActiveSubtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            CollectActive(root.transform, list);
            return list;
        }

        private static void CollectActive(Transform t, List<GameObject> list)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            list.Add(t.gameObject);
            foreach (Transform child in t.m_Children.ToArray())
            {
                CollectActive(child, list);
            }
        }

        /// <summary>
        /// Wakes or enables what became active under root, and disables what became inactive.
        /// </summary>
        internal static void ActivationChanged(GameObject root, List<GameObject> before)
        {
            List<GameObject> after = ActiveSubtree(root);
            foreach (GameObject go in before)
            {
                if (!after.Contains(go))
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null)
                        {
                            Sleep(mb);
                            StopCoroutines(mb, null, null);
                        }
                    }
                }
            }
            foreach (GameObject go in after)
            {
                if (!before.Contains(go) && go.activeInHierarchy)
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && !mb.m_Destroyed && go.activeInHierarchy)
                        {
                            Wake(mb);
                        }
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.m_Destroyed || !mb.gameObject.activeInHierarchy || s_Cloning > 0)
            {
                return;
            }
            if (mb.enabled)
            {
                Wake(mb);
            }
            else
            {
                Sleep(mb);
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
            {
                if (d.Value <= Time.time + 1e-5f)
                {
                    s_Destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_Children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!(c is Transform))
                    {
                        DestroyNow(c);
                    }
                }
                Transform parent = go.transform.m_Parent;
                if (parent != null)
                {
                    parent.m_Children.Remove(go.transform);
                }
                go.transform.m_Destroyed = true;
                go.m_Destroyed = true;
                Objects.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null)
                {
                    Sleep(mb);
                    StopCoroutines(mb, null, null);
                    if (mb.m_Awoken)
                    {
                        Message(mb, "OnDestroy");
                    }
                    s_Behaviours.Remove(mb);
                }
                comp.gameObject.m_Components.Remove(comp);
            }
            obj.m_Destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null || Object.IsNull(owner) || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Name = name;
            co.m_Routine = routine;
            co.m_Stack.Push(routine);
            owner.m_Coroutines.Add(co);
            Advance(co);
            co.m_Frame = s_Frame;
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name, Coroutine routine)
        {
            foreach (Coroutine co in owner.m_Coroutines.ToArray())
            {
                if ((name == null && routine == null) || (name != null && co.m_Name == name) || co == routine)
                {
                    co.m_Done = true;
                    owner.m_Coroutines.Remove(co);
                }
            }
        }

        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(co.m_Owner.GetType().Name + " coroutine", e);
                    moved = false;
                    co.m_Stack.Clear();
                    co.m_Stack.Push(top);
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        co.m_Done = true;
                        co.m_Owner.m_Coroutines.Remove(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = current;
                WaitForSeconds wfs = current as WaitForSeconds;
                if (wfs != null)
                {
                    co.m_WaitUntil = Time.time + wfs.m_Seconds;
                }
                WaitForSecondsRealtime wfr = current as WaitForSecondsRealtime;
                if (wfr != null)
                {
                    co.m_WaitUntil = Time.realtimeSinceStartup + wfr.m_Seconds;
                }
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object wait = co.m_Wait;
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time.time >= co.m_WaitUntil - 1e-5f;
            }
            if (wait is WaitForSecondsRealtime)
            {
                return Time.realtimeSinceStartup >= co.m_WaitUntil - 1e-5f;
            }
            Coroutine other = wait as Coroutine;
            if (other != null)
            {
                return other.m_Done;
            }
            // Any other yielded value, null included, resumes the coroutine in the next frame's
            // Update phase. Unity instead holds some values, such as an AsyncOperation, until they
            // complete, and resumes WaitForFixedUpdate after FixedUpdate.
            return co.m_Frame < s_Frame;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Coroutines.Count == 0 || mb.m_Destroyed || !mb.gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (Coroutine co in mb.m_Coroutines.ToArray())
                {
                    if (!co.m_Done && Ready(co, endOfFrame))
                    {
                        co.m_Frame = s_Frame;
                        Advance(co);
                    }
                }
            }
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            s_Invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + delay, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        private static void RunInvokes()
        {
            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (Object.IsNull(inv.owner))
                {
                    s_Invokes.Remove(inv);
                    continue;
                }
                if (Time.time + 1e-5f < inv.time || !s_Invokes.Contains(inv))
                {
                    continue;
                }
                if (inv.rate < 0)
                {
                    s_Invokes.Remove(inv);
                }
                else
                {
                    inv.time += Math.Max(inv.rate, FrameTime);
                }
                if (inv.owner.gameObject.activeInHierarchy)
                {
                    Message(inv.owner, inv.method);
                }
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            ScriptableObject so = original as ScriptableObject;
            if (so != null)
            {
                ScriptableObject copy = ScriptableObject.CreateInstance(so.GetType());
                copy.name = so.name + "(Clone)";
                CopyFields(so, copy, map, 0);
                return copy;
            }
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            s_Cloning++;
            GameObject root;
            try
            {
                root = CloneTree(source, map, pairs);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> p in pairs)
                {
                    CopyFields(p.Key, p.Value, map, 0);
                }
            }
            finally
            {
                s_Cloning--;
            }
            if (parent != null)
            {
                root.transform.SetParentRaw(parent, worldPositionStays);
            }
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation.Value;
            }
            if (root.activeInHierarchy)
            {
                ActivationChanged(root, new List<GameObject>());
            }
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, go.transform));
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                ComponentAdded(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(childCopy.transform);
            }
            return go;
        }

        /// <summary>
        /// Copies what the engine serializes: public and [SerializeField] fields, with references into the
        /// cloned tree pointed at the clones and [Serializable] classes, arrays and lists copied by value.
        /// </summary>
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f))
                    {
                        continue;
                    }
                    bool skip;
                    object value = CopyValue(f.GetValue(src), f.FieldType, map, depth, out skip);
                    if (!skip)
                    {
                        f.SetValue(dst, value);
                    }
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        private static object CopyValue(object value, Type type, Dictionary<object, object> map, int depth, out bool skip)
        {
            skip = false;
            if (value == null)
            {
                return null;
            }
            Type vt = value.GetType();
            if (value is Object)
            {
                object mapped;
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            if (vt.IsPrimitive || vt.IsEnum || value is string || vt.Namespace == "UnityEngine" && vt.IsValueType)
            {
                return value;
            }
            if (depth > 10)
            {
                skip = true;
                return null;
            }
            if (vt.IsArray)
            {
                Array a = (Array)value;
                Type et = vt.GetElementType();
                Array copy = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    bool s;
                    copy.SetValue(CopyValue(a.GetValue(i), et, map, depth + 1, out s), i);
                }
                return copy;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(vt);
                Type et = vt.GetGenericArguments()[0];
                foreach (object item in list)
                {
                    bool s;
                    copy.Add(CopyValue(item, et, map, depth + 1, out s));
                }
                return copy;
            }
            // Any struct is copied here, while Unity serializes a custom struct only when it is
            // marked [Serializable].
            if (vt.IsValueType || vt.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = vt.IsValueType ? value : Activator.CreateInstance(vt, true);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            skip = true;
            return null;
        }
    }
}
