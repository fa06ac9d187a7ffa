// Stands in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform, serializer attributes, yield instructions): a working replacement of the Unity engine part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public class Object
    {
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }
        /// <summary>
        /// The runtime hash code serves as the id here, so two live objects can share one, unlike
        /// Unity's instance ids, which are unique.
        /// </summary>
        public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.IsDestroyed;
        internal virtual bool IsDestroyed => destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => GetInstanceID();
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        /// <summary>
        /// GameObjects and components go to the frame's destroy pass at the current time plus t;
        /// any other object is marked destroyed at once and t is ignored, while Unity waits t
        /// seconds for every object.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            EngineHost.ScheduleDestroy(obj, t);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)EngineHost.Clone(original, position, rotation, null);

        public static T FindObjectOfType<T>() where T : Object => EngineHost.FindAll<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => EngineHost.FindAll<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool active = true;
        internal bool isPrefab;
        string tagValue = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tr = new Transform();
            Attach(tr);
            EngineHost.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag, null becomes Untagged, and CompareTag is a plain string
        /// comparison, while Unity rejects a tag that is not defined in the project.
        /// </summary>
        public string tag { get => tagValue; set => tagValue = value ?? "Untagged"; }
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (tr.parentT == null || tr.parentT.go.activeInHierarchy);
        public bool CompareTag(string t) => tagValue == t;
        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            EngineHost.ChangeActivity(this, () => active = value);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            c.seq = ++EngineHost.componentSeq;
            components.Add(c);
            EngineHost.components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tr;
            if (type == typeof(RectTransform)) return tr as RectTransform ?? ReplaceTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            EngineHost.ApplySerializer(c, 0);
            if (EngineHost.deferAwake == 0) EngineHost.AwakeAll(new[] { c });
            return c;
        }

        RectTransform ReplaceTransform()
        {
            var old = tr;
            var rt = new RectTransform();
            rt.go = this; rt.seq = old.seq;
            rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
            rt.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (var ch in rt.children) ch.parentT = rt;
            components[components.IndexOf(old)] = rt;
            EngineHost.components[EngineHost.components.IndexOf(old)] = rt;
            old.destroyed = true;
            tr = rt;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
    }

    public class Component : Object
    {
        internal GameObject go;
        internal long seq;
        internal bool awoken, started, enabledCalled;
        internal EngineHost.FrameMessages messages;
        internal override bool IsDestroyed => destroyed || go == null || go.destroyed;

        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public override string name { get => go.name; set => go.name = value; }
        public bool CompareTag(string t) => go.CompareTag(t);
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                EngineHost.UpdateEnabled(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!go.activeInHierarchy || go.isPrefab)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, root = routine };
            c.stack.Push(routine);
            EngineHost.coroutines.Add(c);
            EngineHost.StepCoroutine(c);
            return c;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in EngineHost.coroutines) if (c.owner == (object)this && c.root == routine) c.done = true;
        }

        public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.PendingInvoke { owner = this, method = methodName, due = EngineHost.time + time });
        public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
    }

    public class ScriptableObject : Object
    {
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == (object)parentT) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            EngineHost.ChangeActivity(go, () =>
            {
                parentT?.children.Remove(this);
                parentT = p;
                p?.children.Add(this);
            });
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(ps.x == 0 ? 0 : ws.x / ps.x, ps.y == 0 ? 0 : ws.y / ps.y, ps.z == 0 ? 0 : ws.z / ps.z);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>Plain: the local position's x and y (no anchors layout here).</summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        internal double resumeAt = double.NegativeInfinity;
        internal int resumeFrame;
        internal Coroutine waitFor;
    }
}
