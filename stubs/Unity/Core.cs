// Stand-in for Unity's engine core: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform,
// RectTransform, messages, Invoke, coroutines and attributes. The scene and player loop are in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";
        public virtual string name { get { return objName; } set { objName = value; } }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object x, Object y)
        {
            if (ReferenceEquals(x, null)) return !Alive(y);
            if (ReferenceEquals(y, null)) return !Alive(x);
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && destroyed);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// This gives the short type name, e.g. "Player (GameObject)", where Unity prints the full
        /// name, "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) => Host.Destroy(obj);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Host.Clone(original, position, rotation);
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var r = new List<T>();
            foreach (GameObject go in Host.objects.ToArray())
                if (go.activeInHierarchy)
                {
                    if (go is T) r.Add(go as T);
                    r.AddRange(go.comps.OfType<T>());
                }
            return r.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool active = true, asset;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Host.objects.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal void Attach(Component c)
        {
            c.go = this;
            if (c is Transform) { tr = (Transform)c; comps.Insert(0, c); }
            else comps.Add(c);
        }

        public Transform transform => tr;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !asset && !destroyed && (tr.par == null || tr.par.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Sync();
        }

        // Brings every component of this object and its children to the active/enabled state (Awake, OnEnable, OnDisable).
        internal void Sync()
        {
            foreach (Component c in comps.ToArray()) c.Sync();
            foreach (Transform t in tr.kids.ToArray()) t.go.Sync();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t))
            {
                if (!t.IsInstanceOfType(tr)) tr.Swap((Transform)Activator.CreateInstance(t, true));
                return tr;
            }
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            c.Sync();
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                r.AddRange(comps.OfType<T>());
                foreach (Transform t in tr.kids) r.AddRange(t.go.GetComponentsInChildren<T>(includeInactive));
            }
            return r.ToArray();
        }

        public void SendMessage(string methodName) => Send(methodName, null, false);
        public void SendMessage(string methodName, object value) => Send(methodName, value, true);
        /// <summary>
        /// A method that no component has is skipped silently in this stub, whereas Unity's default
        /// SendMessageOptions.RequireReceiver logs an error.
        /// </summary>
        void Send(string m, object v, bool hasArg)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in comps.ToArray())
                if (!c.destroyed) Host.Call(c, m, v, hasArg);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, live;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag => go.tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);

        internal virtual bool On => true;

        internal void Sync()
        {
            if (destroyed || go == null) return;
            bool act = go.activeInHierarchy;
            if (act && !awoken)
            {
                awoken = true;
                Host.Call(this, "Awake", null, false);
                if (destroyed) return;
                // Awake may have hidden its own object.
                act = go.activeInHierarchy;
            }
            if (!act) Host.StopRoutines(this);
            bool on = act && On;
            if (on == live) return;
            live = on;
            Host.Call(this, on ? "OnEnable" : "OnDisable", null, false);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; Sync(); } }
        internal override bool On => m_Enabled;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Host.StartRoutine(this, routine);
        }
        public void StopAllCoroutines() => Host.StopRoutines(this);
        /// <summary>
        /// If no method by this name exists, Host.Call returns and nothing is logged. Unity logs an
        /// error that the method couldn't be called.
        /// </summary>
        public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Inv(this, methodName, time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Inv(this, methodName, time, repeatRate));
        }
        public void CancelInvoke() => Host.invokes.RemoveAll(i => i.mb == this);
        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.mb == this && i.name == methodName);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform par;
        internal List<Transform> kids = new List<Transform>();
        [SerializeField] Vector3 m_Pos, m_Euler, m_Scale = Vector3.one;

        public Vector3 localPosition { get { return m_Pos; } set { m_Pos = value; } }
        public Vector3 localScale { get { return m_Scale; } set { m_Scale = value; } }
        public Quaternion rotation
        {
            get { return par == null ? Quaternion.Euler(m_Euler) : par.rotation * Quaternion.Euler(m_Euler); }
            // Unlike Unity, which stores the inverse of the parent's rotation times the new
            // rotation, this stub subtracts the parent's Euler angles. The two agree when both
            // turns are about one shared axis, e.g. parent 30° and world 90° about z give a local
            // 60° about z either way.
            set { m_Euler = par == null ? value.eulerAngles : value.eulerAngles - par.rotation.eulerAngles; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale => par == null ? m_Scale : Vector3.Scale(par.lossyScale, m_Scale);
        public Vector3 position
        {
            get { return par == null ? m_Pos : par.position + par.rotation * Vector3.Scale(par.lossyScale, m_Pos); }
            set
            {
                if (par == null) { m_Pos = value; return; }
                Vector3 s = par.lossyScale, v = Quaternion.Unrotate(par.rotation, value - par.position);
                m_Pos = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
            }
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        public Vector3 up => rotation * Vector3.up;

        public Transform parent { get { return par; } set { SetParent(value); } }
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

        public void SetParent(Transform p)
        {
            if (p == par) return;
            Vector3 pos = position, scale = lossyScale, euler = eulerAngles;
            bool was = go.activeInHierarchy;
            if (par != null) par.kids.Remove(this);
            par = p;
            if (p != null) p.kids.Add(this);
            position = pos;
            eulerAngles = euler;
            Vector3 s = p == null ? Vector3.one : p.lossyScale;
            m_Scale = new Vector3(Div(scale.x, s.x), Div(scale.y, s.y), Div(scale.z, s.z));
            if (was != go.activeInHierarchy) go.Sync();
        }

        // Replaces this transform by t (a RectTransform) on the same object, keeping place and children.
        internal void Swap(Transform t)
        {
            t.m_Pos = m_Pos; t.m_Euler = m_Euler; t.m_Scale = m_Scale;
            t.par = par; t.kids = kids;
            if (par != null) par.kids[par.kids.IndexOf(this)] = t;
            foreach (Transform k in kids) k.par = t;
            go.comps.Remove(this);
            go.Attach(t);
            destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator it;
        internal bool done;
        internal object wait;
        internal double until;
        internal int frame;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    // Only imported by the scripts; a type is needed for the namespace to exist in the assembly.
    public static class SceneManager { }
}
