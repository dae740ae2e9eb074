// Stand-in for Unity's player loop: messages, coroutines, Invoke, Destroy, Instantiate, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object waitFor;
        internal int yieldFrame;
        internal double resumeAt;
        internal bool done;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal void Advance()
        {
            while (!done)
            {
                bool more;
                try
                {
                    more = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (done) return;
                if (!more) { Finish(); return; }
                object y = routine.Current;
                yieldFrame = Time.frameCount;
                waitFor = y;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    // A yielded enumerator runs as a coroutine of its own, which stopping this one
                    // leaves running, as in Unity.
                    Coroutine child = Engine.StartCoroutine(owner, nested, null, this);
                    if (child == null || child.done) continue;
                    waitFor = child;
                    return;
                }
                if (y is Coroutine c)
                {
                    if (!c.done) c.waiters.Add(this);
                    else waitFor = null;
                    return;
                }
                if (y is WaitForSeconds w) resumeAt = Time.timeValue + w.seconds;
                return;
            }
        }

        void Finish()
        {
            done = true;
            Engine.coroutines.Remove(this);
            foreach (Coroutine w in waiters.ToArray())
            {
                if (!w.done && w.waitFor == this)
                {
                    w.waitFor = null;
                    w.Advance();
                }
            }
        }

        internal void Stop()
        {
            done = true;
            Engine.coroutines.Remove(this);
        }

        internal bool Ready()
        {
            object w = waitFor;
            if (w is Coroutine || yieldFrame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.timeValue >= resumeAt - 1e-5;
            if (w is AsyncOperation op) return op.isDone;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            return true;
        }
    }

    internal static class Engine
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float repeat;
            internal int frame;
            internal Invocation(MonoBehaviour owner, string method, float time, float repeat)
            {
                this.owner = owner;
                this.method = method;
                this.repeat = repeat;
                due = Time.timeValue + time;
                frame = Time.frameCount;
            }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static long serials;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Clear()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            loads.Clear();
        }

        // ---- components and messages ----

        internal static void Attach(GameObject go, Transform t)
        {
            t.owner = go;
            t.awoken = true;
            t.serial = serials++;
            go.components.Insert(0, t);
        }

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo found)) return found;
            for (Type cur = t; cur != null && cur != typeof(MonoBehaviour); cur = cur.BaseType)
            {
                found = cur.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null) break;
            }
            methods[(t, name)] = found;
            return found;
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour mb)) return;
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null) return;
            object[] pass = m.GetParameters().Length == 0 ? null : args;
            object result;
            try
            {
                result = m.Invoke(c, pass);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return;
            }
            if (result is IEnumerator routine) StartCoroutine(mb, routine, null, null);
        }

        static int OrderOf(Type t)
        {
            DefaultExecutionOrder a = t.GetCustomAttribute<DefaultExecutionOrder>(true);
            return a == null ? 0 : a.order;
        }

        /// <summary>
        /// Components run in DefaultExecutionOrder order, with ties broken by creation serial, so
        /// the run order is fixed; Unity leaves the order of scripts with equal order unspecified.
        /// </summary>
        static IEnumerable<Component> Ordered(IEnumerable<Component> list)
        {
            return list.OrderBy(c => c.order).ThenBy(c => c.serial).ToList();
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(UIBehaviour).IsAssignableFrom(type) && !(go.transform is RectTransform)) UseRectTransform(go);
            Component.constructing = go;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                Component.constructing = null;
            }
            c.owner = go;
            c.order = OrderOf(type);
            c.serial = serials++;
            go.components.Add(c);
            components.Add(c);
            if (go.activeInHierarchy) Wake(c);
            return c;
        }

        static void UseRectTransform(GameObject go)
        {
            Transform old = go.transform;
            RectTransform rt = new RectTransform();
            rt.owner = go;
            rt.awoken = true;
            rt.serial = old.serial;
            rt.CopyLocal(old);
            rt.parentValue = old.parentValue;
            if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rt;
            foreach (Transform ch in old.children) { ch.parentValue = rt; rt.children.Add(ch); }
            old.children.Clear();
            old.destroyed = true;
            go.components[0] = rt;
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!(c is Behaviour b) || b.enabled) Enable(c);
        }

        internal static void Enable(Component c)
        {
            c.EngineEnabled();
            Send(c, "OnEnable");
        }

        internal static void Disable(Component c)
        {
            c.EngineDisabled();
            Send(c, "OnDisable");
        }

        static void Subtree(GameObject go, List<Component> into)
        {
            into.AddRange(go.components.Skip(1).Where(c => !c.destroyed));
            foreach (Transform ch in go.transform.children.ToArray()) Subtree(ch.gameObject, into);
        }

        internal static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform ch in go.transform.children) Collect(ch.gameObject, includeInactive, found);
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now || go.destroyed) return;
            List<Component> list = new List<Component>();
            Subtree(go, list);
            foreach (Component c in Ordered(list))
            {
                if (c.destroyed) continue;
                if (now)
                {
                    if (c.gameObject.activeInHierarchy) Wake(c);
                }
                else if (c.awoken && (!(c is Behaviour b) || b.enabled))
                {
                    Disable(c);
                }
            }
            if (!now)
            {
                HashSet<Component> off = new HashSet<Component>(list);
                foreach (Coroutine co in coroutines.ToArray()) if (off.Contains(co.owner)) co.Stop();
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName, Coroutine parent)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            if (parent != null) co.waiters.Add(parent);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (co.owner == (object)owner && match(co)) co.Stop();
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.timeValue + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<Component> list = new List<Component>();
                Subtree(go, list);
                bool active = go.activeInHierarchy;
                foreach (Component c in list) Remove(c, active && c.gameObject.activeInHierarchy);
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                MarkTree(go);
            }
            else if (obj is Component c)
            {
                Remove(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void MarkTree(GameObject go)
        {
            foreach (Transform ch in go.transform.children) MarkTree(ch.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Remove(Component c, bool active)
        {
            if (c.destroyed) return;
            if (active && c.awoken && (!(c is Behaviour b) || b.enabled)) Disable(c);
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            components.Remove(c);
            invokes.RemoveAll(i => i.owner == (object)c);
            foreach (Coroutine co in coroutines.ToArray()) if (co.owner == (object)c) co.Stop();
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(src, map);
            clone.name = src.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                    if (from is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
                }
            }
            if (parent == null)
            {
                clone.transform.position = src.transform.position;
                clone.transform.rotation = src.transform.rotation;
            }
            else if (worldSpace)
            {
                clone.transform.SetParent(parent, true);
            }
            else
            {
                clone.transform.parentValue = parent;
                parent.children.Add(clone.transform);
            }
            // The clone was built inactive; now it wakes as a loaded object does.
            clone.activeSelfValue = false;
            clone.SetActive(src.activeSelf);
            return map[original] as Object;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name);
            go.activeSelfValue = false;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            if (src.transform is RectTransform srt)
            {
                UseRectTransform(go);
                ((RectTransform)go.transform).sizeDelta = srt.sizeDelta;
            }
            go.transform.CopyLocal(src.transform);
            map[src.transform] = go.transform;
            foreach (Component c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                map[c] = AddComponent(go, c.GetType());
            }
            foreach (Transform ch in src.transform.children)
            {
                GameObject sub = CloneTree(ch.gameObject, map);
                sub.activeSelfValue = ch.gameObject.activeSelf;
                sub.transform.parentValue = go.transform;
                go.transform.children.Add(sub.transform);
            }
            return go;
        }

        /// <summary>
        /// Outside the engine assembly only public fields are copied, so a private field marked
        /// [SerializeField], which Unity copies on Instantiate, keeps its default value in the
        /// clone here.
        /// </summary>
        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (f.DeclaringType.Assembly == typeof(Engine).Assembly) return true;
            if (f.Name.Contains("k__BackingField")) return false;
            return f.IsPublic;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    object v = f.GetValue(from);
                    if (v != null && !Copyable(v.GetType()) && !(v is UnityEvent)) continue;
                    f.SetValue(to, CloneValue(v, map));
                }
            }
        }

        static bool Copyable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Copyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute)) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerator).IsAssignableFrom(t);
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) copy.Add(CloneValue(e, map));
                return copy;
            }
            if (v is UnityEvent ev) return ev.CloneFor(map);
            object obj = RuntimeHelpers.GetUninitializedObject(v.GetType());
            CopyFields(v, obj, map);
            return obj;
        }

        // ---- frame ----

        internal static void Frame(float dt)
        {
            Time.Advance(dt);
            RunStarts();
            Input.Dispatch();
            foreach (Component c in Ordered(components)) if (Live(c) && c.started) Send(c, "Update");
            foreach (Coroutine co in coroutines.ToArray()) if (!co.done && co.Ready()) { co.waitFor = null; co.Advance(); }
            RunInvokes();
            foreach (Component c in Ordered(components)) if (Live(c) && c.started) Send(c, "LateUpdate");
            EndOfFrame();
        }

        static bool Live(Component c)
        {
            return !c.destroyed && c is MonoBehaviour mb && mb.enabled && c.gameObject.activeInHierarchy;
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<Component> pending = Ordered(components.Where(c => Live(c) && c.awoken && !c.started)).ToList();
                if (pending.Count == 0) return;
                foreach (Component c in pending)
                {
                    if (!Live(c) || c.started) continue;
                    c.started = true;
                    Send(c, "Start");
                }
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || inv.frame >= Time.frameCount || Time.timeValue < inv.due - 1e-5) continue;
                if (inv.repeat > 0) inv.due += inv.repeat; else invokes.Remove(inv);
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.method);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + inv.method + " couldn't be called."); continue; }
                Send(inv.owner, inv.method);
            }
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, double> d in destroys.ToArray())
            {
                if (Time.timeValue < d.Value - 1e-5) continue;
                destroys.Remove(d);
                if (!d.Key.destroyed) DestroyNow(d.Key);
            }
            // No loading time is simulated: an async load jumps to 0.9 at the end of its first
            // frame and, if activation is allowed, switches scenes in that same frame, while Unity
            // takes as long as the load needs.
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (op.progressValue < 0.9f) { op.progressValue = 0.9f; if (!op.allowSceneActivation) continue; }
                if (!op.allowSceneActivation) continue;
                loads.Remove(op);
                SwitchScene(op.sceneName);
                op.progressValue = 1f;
                op.done = true;
            }
            Input.EndFrame();
        }

        static void SwitchScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentValue == null && !go.dontDestroyOnLoad) DestroyNow(go);
            }
            SceneManager.Activate(name);
        }
    }
}
