// Stand-in for Unity's player loop and scene (no Unity counterpart by this name): Host keeps the live
// objects, steps frames (Start, physics, Update, Invoke, coroutines, LateUpdate), destroys, clones
// prefabs and loads the scenes whose builders were registered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class Inv
        {
            internal MonoBehaviour mb; internal string name; internal double at; internal float rate;
            internal Inv(MonoBehaviour m, string n, float t, float r) { mb = m; name = n; at = Time.now + t; rate = r; }
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Inv> invokes = new List<Inv>();
        static List<Coroutine> routines = new List<Coroutine>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<Object> doomed = new List<Object>();
        static Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();
        static bool inFrame;
        static string levelToLoad;
        internal static int frame;

        public static event Action OnFrame;

        // A prefab asset: kept out of the scene (no messages, survives LoadLevel); Instantiate gives live clones.
        // Parent its children before adding their components.
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            objects.Remove(go);
            go.asset = true;
            return go;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void Run(float seconds, float delta = 0.05f)
        {
            for (int n = Math.Max(1, (int)Math.Ceiling(seconds / delta - 1e-4)); n > 0; n--) Step(delta);
        }

        public static void Step(float delta)
        {
            Time.unscaledDeltaTime = delta;
            Time.deltaTime = delta * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.real += delta;
            frame++;
            inFrame = true;
            try
            {
                foreach (Component c in Live()) if (!c.started) Begin(c);
                // Physics moves once per frame by the whole scaled delta, and no FixedUpdate
                // message is sent. Unity steps physics and FixedUpdate at a fixed interval, 0.02 s
                // by default, so they may run zero or several times in one frame.
                foreach (Rigidbody2D rb in Live().OfType<Rigidbody2D>()) rb.Integrate(Time.deltaTime);
                foreach (Component c in Live()) { if (!c.started) Begin(c); Each(c, "Update"); }
                foreach (Inv i in invokes.ToArray())
                {
                    if (!invokes.Contains(i) || Time.now + 1e-5 < i.at) continue;
                    if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                    Call(i.mb, i.name, null, false);
                }
                foreach (Coroutine c in routines.ToArray())
                    if (!c.done && c.frame < frame && Ready(c)) Advance(c);
                routines.RemoveAll(c => c.done);
                foreach (Component c in Live()) if (c.started) Each(c, "LateUpdate");
                try { if (OnFrame != null) OnFrame(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            finally { inFrame = false; }
            foreach (Object d in doomed.ToArray()) { doomed.Remove(d); Kill(d); }
            invokes.RemoveAll(i => i.mb.destroyed);
            if (levelToLoad != null) { string l = levelToLoad; levelToLoad = null; Load(l); }
        }

        static IEnumerable<Component> Live()
        {
            var r = new List<Component>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.comps)
                    if (c.live) r.Add(c);
            return r;
        }
        static void Begin(Component c) { c.started = true; Call(c, "Start", null, false); }
        static void Each(Component c, string m) { if (c.live) Call(c, m, null, false); }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Kill(go);
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            scenes.Clear();
            doomed.Clear();
            levelToLoad = null;
            Time.now = Time.real = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            Application.level = "";
            Random.InitState(12345);
        }

        // Calls a message method found by name (private and inherited ones too); a returned IEnumerator runs as a coroutine.
        internal static void Call(Component c, string name, object arg, bool hasArg)
        {
            var key = new KeyValuePair<Type, string>(c.GetType(), name);
            MethodInfo[] ms;
            if (!methods.TryGetValue(key, out ms))
            {
                var l = new List<MethodInfo>();
                for (Type t = key.Key; t != null && t != typeof(Component); t = t.BaseType)
                    l.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
                methods[key] = ms = l.ToArray();
            }
            MethodInfo mi = ms.FirstOrDefault(m => m.GetParameters().Length == (hasArg ? 1 : 0)) ?? ms.FirstOrDefault();
            if (mi == null) return;
            object[] args = mi.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                var e = mi.Invoke(c, args) as IEnumerator;
                if (e != null && c is MonoBehaviour && c.go.activeInHierarchy) StartRoutine((MonoBehaviour)c, e);
            }
            catch (Exception ex) { Debug.LogException(ex is TargetInvocationException ? ex.InnerException : ex); }
        }

        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator it)
        {
            var c = new Coroutine { owner = mb, it = it };
            routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopRoutines(Component mb)
        {
            foreach (Coroutine c in routines)
                if (c.owner == mb) c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            object w = c.wait;
            if (c.owner.destroyed) { c.done = true; return false; }
            if (w is WaitForSeconds) return Time.now + 1e-5 >= c.until;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
            return true;
        }

        static void Advance(Coroutine c)
        {
            bool more = false;
            try { more = c.it.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); }
            if (c.done) return;
            if (!more) { c.done = true; return; }
            object w = c.it.Current;
            c.frame = frame;
            if (w is WaitForSeconds) c.until = Time.now + ((WaitForSeconds)w).seconds;
            if (w is IEnumerator && !(w is CustomYieldInstruction)) w = StartRoutine(c.owner, (IEnumerator)w);
            c.wait = w;
        }

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null)) return;
            // Outside a frame the object goes at once. Inside a frame it goes only after
            // LateUpdate and OnFrame have run. Unity destroys after the current Update loop but
            // before rendering.
            if (inFrame) doomed.Add(obj);
            else Kill(obj);
        }

        internal static void Kill(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            var go = obj as GameObject;
            if (go == null)
            {
                var c = obj as Component;
                // A Transform is only flagged here, so it compares equal to null while its object
                // stays. Unity instead refuses to destroy a Transform and logs an error.
                if (c == null || c is Transform) { obj.destroyed = true; return; }
                End(c);
                c.go.comps.Remove(c);
                return;
            }
            foreach (Component c in go.comps.ToArray()) End(c);
            go.destroyed = true;
            foreach (Transform k in go.tr.kids.ToArray()) Kill(k.go);
            if (go.tr.par != null) go.tr.par.kids.Remove(go.tr);
            objects.Remove(go);
        }

        static void End(Component c)
        {
            if (c.live) { c.live = false; Call(c, "OnDisable", null, false); }
            StopRoutines(c);
            if (c.awoken) Call(c, "OnDestroy", null, false);
            c.destroyed = true;
            invokes.RemoveAll(i => i.mb == c);
        }

        internal static void LoadLevel(string name)
        {
            if (inFrame) levelToLoad = name;
            else Load(name);
        }

        static void Load(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.tr.par == null) Kill(go);
            Application.level = name;
            Action build;
            if (scenes.TryGetValue(name, out build)) build();
        }

        // Instantiate: clones the hierarchy, copies serialized fields, remaps references into the clone.
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>();
            GameObject root = Shell(src, map);
            root.name = src.name + "(Clone)";
            foreach (var p in map.ToArray()) if (p.Key is Component) CopyFields(p.Key, p.Value, map);
            root.tr.position = position;
            root.tr.rotation = rotation;
            if (root.activeInHierarchy) root.Sync();
            return map[original];
        }

        static GameObject Shell(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            map[src] = go;
            go.active = src.active;
            go.tag = src.tag;
            go.layer = src.layer;
            if (src.tr.GetType() != typeof(Transform)) go.tr.Swap((Transform)Activator.CreateInstance(src.tr.GetType(), true));
            map[src.tr] = go.tr;
            foreach (Component c in src.comps)
                if (!(c is Transform))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(n);
                    map[c] = n;
                }
            foreach (Transform k in src.tr.kids)
            {
                GameObject kid = Shell(k.go, map);
                kid.tr.par = go.tr;
                go.tr.kids.Add(kid.tr);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized && Serializable(f.FieldType))
                        f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsSerializable && t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly);
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            // A null field of a serializable class type stays null in the clone. Unity fills such
            // a field with a new instance when it deserializes.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            var o = v as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            var a = v as Array;
            if (a != null)
            {
                var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map), i);
                return r;
            }
            var list = v as IList;
            var n = Activator.CreateInstance(v.GetType(), true);
            if (list != null) foreach (object e in list) ((IList)n).Add(Copy(e, map));
            else CopyFields(v, n, map);
            return n;
        }
    }
}
