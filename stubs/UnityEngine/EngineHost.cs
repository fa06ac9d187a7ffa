// Stands in for Unity's player loop and scene management (the API the host and tests drive: scene load, frames, input, pause, quit): a working replacement of the Unity engine part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable SYSLIB0050 // Unity's serializer rules are read from [Serializable] / [NonSerialized]

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Time follows this fixed step, not the wall clock: each Frame adds FrameSeconds to the
        /// real clock and FrameSeconds times timeScale to game time, so with 0.1 a Run(1) makes
        /// exactly ten frames.
        /// </summary>
        public static float FrameSeconds = 0.1f;
        public static Action BuildScene;
        public static Action<string> Print = Console.WriteLine;
        public static string DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool QuitRequested;

        internal const double Eps = 1e-6;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static long componentSeq;
        internal static int deferAwake;
        internal static bool sceneLoadRequested;
        internal static double time, realTime;
        internal static float deltaTime, timeScale = 1f;
        internal static int frameCount;

        internal struct PendingInvoke { public MonoBehaviour owner; public string method; public double due; }

        // ---- the host's API ----

        public static void LoadScene()
        {
            sceneLoadRequested = false;
            foreach (var go in objects.ToList()) if (go.tr.parentT == null) DestroyNow(go);
            foreach (var go in objects.ToList()) DestroyNow(go);
            coroutines.Clear(); invokes.Clear(); destroys.Clear();
            deferAwake++;
            try { BuildScene?.Invoke(); }
            finally { deferAwake--; }
            AwakeAll(components.ToList());
        }

        /// <summary>The Resources path an image was loaded from (a sprite made from a loaded texture: the texture's), else its name.</summary>
        public static string AssetPath(Sprite sprite)
        {
            foreach (var kv in Resources.cache)
                if (kv.Value == sprite || kv.Value == sprite.texture) return kv.Key.Item1;
            return sprite.name;
        }

        public static void MarkPrefab(GameObject go)
        {
            go.isPrefab = true;
            foreach (Transform ch in go.tr.children) MarkPrefab(ch.go);
        }

        public static void Frame()
        {
            if (sceneLoadRequested) LoadScene();
            try
            {
                realTime += FrameSeconds;
                deltaTime = FrameSeconds * timeScale;
                time += deltaTime;
                frameCount++;

                RunStarts();
                // Each frame sends only Update, OnPostRender and OnGUI, so LateUpdate and
                // FixedUpdate, which Unity calls, are never sent; OnGUI also runs once per frame
                // here, where Unity calls it once for each GUI event.
                var behaviours = Live<MonoBehaviour>().ToList();
                foreach (var mb in behaviours) if (mb.started && MessagesOf(mb).update is MethodInfo u && Ready(mb)) Call(mb, u, null);
                foreach (var c in coroutines.ToList())
                {
                    if (c.done || c.endOfFrame) continue;
                    if (c.owner.IsDestroyed) { c.done = true; continue; }
                    if (frameCount < c.resumeFrame) continue;
                    if (c.waitFor != null ? !c.waitFor.done : time < c.resumeAt - Eps) continue;
                    c.waitFor = null;
                    StepCoroutine(c);
                }
                foreach (var inv in invokes.ToList())
                {
                    if (inv.owner.IsDestroyed) { invokes.Remove(inv); continue; }
                    if (time < inv.due - Eps || !invokes.Remove(inv)) continue;
                    var m = FindMethod(inv.owner.GetType(), inv.method, 0);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                    else Call(inv.owner, m, null);
                }
                foreach (var d in destroys.ToList())
                    if (time >= d.due - Eps && destroys.Remove(d)) DestroyNow(d.obj);

                GL.vertices.Clear();
                foreach (var mb in behaviours)
                    if (mb.started && MessagesOf(mb).onPostRender is MethodInfo r && Ready(mb) && mb.go.GetComponent<Camera>() is Camera cam && cam.enabled) Call(mb, r, null);
                GUI.labels.Clear();
                foreach (var mb in behaviours) if (mb.started && MessagesOf(mb).onGUI is MethodInfo g && Ready(mb)) Call(mb, g, null);
                foreach (var c in coroutines.ToList())
                {
                    if (c.done || !c.endOfFrame) continue;
                    if (c.owner.IsDestroyed) { c.done = true; continue; }
                    c.endOfFrame = false;
                    StepCoroutine(c);
                }
                coroutines.RemoveAll(c => c.done);
            }
            finally
            {
                Input.touchList = Array.Empty<Touch>();
                Input.keysDown.Clear();
            }
            if (sceneLoadRequested) LoadScene();
        }

        public static void Run(float seconds)
        {
            double end = realTime + seconds;
            while (realTime < end - Eps && !QuitRequested) Frame();
        }

        public static void SetTouches(params Touch[] touches) => Input.touchList = touches ?? Array.Empty<Touch>();
        public static void SetMousePosition(Vector3 p) => Input.mousePos = p;
        public static void PressKey(KeyCode key) => Input.keysDown.Add(key);
        public static void Pause(bool paused)
        {
            foreach (var mb in Live<MonoBehaviour>()) if (mb.awoken && mb.go.activeInHierarchy) Send(mb, "OnApplicationPause", paused);
        }
        public static void Quit()
        {
            // Only OnApplicationQuit is sent; unlike Unity, no OnDisable or OnDestroy follows and
            // every object stays alive.
            foreach (var mb in Live<MonoBehaviour>()) if (mb.awoken && mb.go.activeInHierarchy) Send(mb, "OnApplicationQuit");
        }

        public static void Reset()
        {
            foreach (var go in objects) go.destroyed = true;
            foreach (var c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            deferAwake = 0; sceneLoadRequested = false; QuitRequested = false;
            time = realTime = 0; deltaTime = 0; timeScale = 1f; frameCount = 0;
            Input.touchList = Array.Empty<Touch>(); Input.keysDown.Clear(); Input.mousePos = Vector3.zero;
            PlayerPrefs.Unload();
            Resources.cache.Clear();
            Camera.mainCache = null;
            EventSystems.EventSystem.current = null;
            GL.vertices.Clear(); GUI.labels.Clear();
        }

        // ---- internals ----

        static List<T> Live<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t && !c.IsDestroyed && !c.go.isPrefab) list.Add(t);
            return list;
        }
        // The per-frame messages a component's type has (looked up once per type).
        internal sealed class FrameMessages { public MethodInfo update, onGUI, onPostRender; }
        static readonly Dictionary<Type, FrameMessages> frameMessages = new Dictionary<Type, FrameMessages>();
        static FrameMessages MessagesOf(Component c)
        {
            if (c.messages != null) return c.messages;
            var t = c.GetType();
            if (!frameMessages.TryGetValue(t, out var m))
                frameMessages[t] = m = new FrameMessages { update = FindMethod(t, "Update", 0), onGUI = FindMethod(t, "OnGUI", 0), onPostRender = FindMethod(t, "OnPostRender", 0) };
            return c.messages = m;
        }
        static bool Ready(Behaviour b) => !b.IsDestroyed && b.enabledValue && b.go.activeInHierarchy;

        internal static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (var c in components.ToList())
            {
                if (c.IsDestroyed || c.go.isPrefab || !c.go.activeInHierarchy) continue;
                if (c is T t) yield return t;
            }
            if (typeof(T) == typeof(GameObject))
                foreach (var go in objects.ToList()) if (!go.isPrefab && go.activeInHierarchy) yield return (T)(Object)go;
        }

        internal static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var pending = new List<MonoBehaviour>();
                foreach (var c in components) if (!c.started && c.awoken && c is MonoBehaviour mb && !mb.go.isPrefab && Ready(mb)) pending.Add(mb);
                if (pending.Count == 0) return;
                foreach (var mb in pending)
                {
                    if (mb.started || !Ready(mb)) continue;
                    mb.started = true;
                    if (Send(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
                }
            }
        }

        internal static void AwakeAll(IEnumerable<Component> list)
        {
            foreach (var c in list.OrderBy(c => c.seq).ToList())
            {
                if (c.awoken || c.IsDestroyed || c.go.isPrefab || !c.go.activeInHierarchy) continue;
                c.awoken = true;
                Send(c, "Awake");
                if (c is Behaviour b && Ready(b) && !b.enabledCalled) { b.enabledCalled = true; Send(b, "OnEnable"); }
            }
        }

        // Runs change (activation or reparenting) and sends Awake/OnEnable/OnDisable to what it turned on or off.
        internal static void ChangeActivity(GameObject root, Action change)
        {
            var subtree = new List<GameObject>();
            void Walk(GameObject g) { subtree.Add(g); foreach (var ch in g.tr.children) Walk(ch.go); }
            Walk(root);
            var before = subtree.Select(g => g.activeInHierarchy).ToList();
            change();
            if (deferAwake > 0) return;
            for (int i = 0; i < subtree.Count; i++)
            {
                var g = subtree[i];
                bool now = g.activeInHierarchy;
                if (now == before[i] || g.isPrefab) continue;
                if (now) AwakeAll(g.components);
                foreach (var c in g.components.ToList())
                {
                    if (c is not Behaviour b || !b.awoken || b.IsDestroyed) continue;
                    if (now && b.enabledValue && !b.enabledCalled) { b.enabledCalled = true; Send(b, "OnEnable"); }
                    else if (!now)
                    {
                        if (b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
                        if (b is MonoBehaviour mb) StopCoroutines(mb);
                    }
                }
            }
        }

        internal static void UpdateEnabled(Behaviour b)
        {
            if (deferAwake > 0 || !b.awoken || b.IsDestroyed || b.go.isPrefab || !b.go.activeInHierarchy) return;
            if (b.enabledValue && !b.enabledCalled) { b.enabledCalled = true; Send(b, "OnEnable"); }
            else if (!b.enabledValue && b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (c.owner == (object)mb) c.done = true;
        }

        internal static void StepCoroutine(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        // A coroutine waiting on this one goes on at once, as in Unity.
                        foreach (var w in coroutines.ToList())
                            if (w.waitFor == c && !w.done) { w.waitFor = null; StepCoroutine(w); }
                        return;
                    }
                    continue;
                }
                c.resumeFrame = frameCount + 1;
                c.resumeAt = double.NegativeInfinity;
                switch (top.Current)
                {
                    case WaitForSeconds w: c.resumeAt = time + w.seconds; break;
                    case WaitForEndOfFrame _: c.endOfFrame = true; break;
                    case Coroutine other: c.waitFor = other; break;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                }
                return;
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is GameObject || obj is Component) destroys.Add((obj, time + t));
            else obj.destroyed = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.IsDestroyed) return;
            if (obj is GameObject go)
            {
                foreach (var ch in go.tr.children.ToList()) DestroyNow(ch.go);
                foreach (var c in go.components.ToList()) DestroyComponent(c, true);
                go.tr.parentT?.children.Remove(go.tr);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component. Destroy the GameObject instead."); return; }
                DestroyComponent(comp, false);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool withObject)
        {
            if (c is Behaviour b && b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
            if (c.awoken) Send(c, "OnDestroy");
            if (c is MonoBehaviour mb) { StopCoroutines(mb); invokes.RemoveAll(i => i.owner == (object)mb); }
            c.destroyed = true;
            c.go.components.Remove(c);
            components.Remove(c);
        }

        // ---- messages by reflection, as Unity finds them ----

        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methodCache.TryGetValue((type, name, argCount), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
                if (m != null) break;
            }
            methodCache[(type, name, argCount)] = m;
            return m;
        }

        internal static object Send(Component c, string message, object arg = null)
        {
            if (c is not MonoBehaviour) return null;
            var m = FindMethod(c.GetType(), message, arg == null ? 0 : 1);
            return m == null ? null : Call(c, m, arg == null ? null : new[] { arg });
        }

        static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
        }

        // ---- Unity's serializer, as far as the scripts rely on it ----

        static bool IsEngineField(FieldInfo f) => f.DeclaringType == typeof(Object) || f.DeclaringType == typeof(Component)
            || f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour) || f.DeclaringType == typeof(Transform);

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!IsEngineField(f)) yield return f;
        }

        static bool IsSerializedField(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsSerializable;
            return IsSerializableClass(t);
        }
        static bool IsSerializableClass(Type t) => t.IsClass && !t.IsArray && !t.IsAbstract && !t.IsGenericType && t.IsSerializable
            && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && t != typeof(string);

        // Fields of the component's own script (serialized ones) or all state of an engine component type.
        static IEnumerable<FieldInfo> CopiedFields(Component c)
        {
            bool builtIn(FieldInfo f) => f.DeclaringType.Assembly == typeof(Object).Assembly;
            return AllFields(c.GetType()).Where(f => builtIn(f) ? !f.IsInitOnly : IsSerializedField(f));
        }

        internal static void ApplySerializer(object target, int depth)
        {
            // Recursion stops past depth 7, so serializable class fields nested deeper than that
            // stay null, where Unity's serializer goes down ten levels.
            if (depth > 7) return;
            foreach (var f in AllFields(target.GetType()))
            {
                if (!IsSerializedField(f) || f.GetValue(target) != null) continue;
                var t = f.FieldType;
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsSerializableClass(t))
                {
                    var v = New(t);
                    ApplySerializer(v, depth + 1);
                    f.SetValue(target, v);
                }
            }
        }

        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.go;
            if (srcRoot == null)
            {
                // An object that is neither a GameObject nor a Component is copied field by field,
                // so its lists and class fields stay shared with the original, while Unity's
                // Instantiate copies them through the serializer.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var newComponents = new List<Component>();
            deferAwake++;
            GameObject rootCopy;
            try
            {
                GameObject CopyObject(GameObject src, Transform newParent)
                {
                    var g = new GameObject(src.name) { tag = src.tag };
                    g.active = src.active;
                    map[src] = g;
                    if (src.tr is RectTransform) g.AddComponent<RectTransform>();
                    map[src.tr] = g.tr;
                    g.tr.localPosition = src.tr.localPosition; g.tr.localRotation = src.tr.localRotation; g.tr.localScale = src.tr.localScale;
                    if (newParent != null) { g.tr.parentT = newParent; newParent.children.Add(g.tr); }
                    foreach (var c in src.components)
                    {
                        if (c is Transform) continue;
                        var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                        g.Attach(nc);
                        map[c] = nc;
                        newComponents.Add(nc);
                    }
                    foreach (var ch in src.tr.children.ToList()) CopyObject(ch.go, g.tr);
                    return g;
                }
                rootCopy = CopyObject(srcRoot, null);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is not Component sc || pair.Key is Transform && pair.Key.GetType() == typeof(Transform)) continue;
                    var dc = (Component)pair.Value;
                    foreach (var f in CopiedFields(sc)) f.SetValue(dc, CloneValue(f.GetValue(sc), map, 0));
                    if (sc is Behaviour sb) ((Behaviour)dc).enabledValue = sb.enabledValue;
                }
                foreach (var nc in newComponents) ApplySerializer(nc, 0);
                rootCopy.name = srcRoot.name + "(Clone)";
                if (parent != null) rootCopy.tr.SetParent(parent, position.HasValue);
                if (position.HasValue) rootCopy.tr.position = position.Value;
                if (rotation.HasValue) rootCopy.tr.rotation = rotation.Value;
            }
            finally { deferAwake--; }
            if (deferAwake == 0) AwakeAll(newComponents);
            return original is GameObject ? rootCopy : map[original];
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Delegate _: return v;
            }
            var t = v.GetType();
            // Past depth 7 the value is shared with the original rather than copied, where Unity's
            // serializer copies down to ten levels.
            if (t.IsValueType || depth > 7) return v;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                var src = (Array)v;
                var dst = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(CloneValue(src.GetValue(i), map, depth + 1), i);
                return dst;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var dst = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) dst.Add(CloneValue(e, map, depth + 1));
                return dst;
            }
            if (IsSerializableClass(t))
            {
                var dst = New(t);
                foreach (var f in AllFields(t).Where(IsSerializedField)) f.SetValue(dst, CloneValue(f.GetValue(v), map, depth + 1));
                return dst;
            }
            return v;
        }
    }
}
