// Engine stand-in: the player loop behind the objects (Start before the first Update, Update,
// Invokes, coroutines, LateUpdate, Destroy at the end of the frame, scene loads) and the message
// calls by name. An exception thrown by a message, a coroutine or an Invoke is logged and stops
// only that call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        public static MethodInfo Find(Type type, string name, int args)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name, args), out var m)) return m;
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
                if (m == null && args == 1) m = Find(type, name, 0);
                return cache[(type, name, args)] = m;
            }
        }

        /// <summary>Calls a message by name, as Unity does; a method returning IEnumerator runs as a coroutine.</summary>
        public static bool Call(object target, string name, object[] args = null)
        {
            var m = Find(target.GetType(), name, args?.Length ?? 0);
            if (m == null) return false;
            try
            {
                var result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }

    internal static class World
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        public static int frame;

        class InvokeCall { public MonoBehaviour owner; public string method; public float due, repeat; }

        public static void Register(GameObject go) { Objects.Add(go); roots.Add(go); }

        public static void SetRoot(GameObject go, bool isRoot)
        {
            roots.Remove(go);
            if (isRoot && !go.destroyed) roots.Add(go);
        }

        public static void SetRootIndex(GameObject go, int index)
        {
            roots.Remove(go);
            roots.Insert(Math.Max(0, Math.Min(index, roots.Count)), go);
        }

        public static IEnumerable<GameObject> Roots => roots.ToArray();

        /// <summary>Sends Awake/OnEnable or OnDisable to the objects under go whose active state changed.</summary>
        public static void Refresh(GameObject go)
        {
            if (go == null || go.destroyed) return;
            foreach (var t in go.transform.SelfAndDescendants().ToArray())
            {
                var o = t.gameObject;
                bool now = o.activeInHierarchy;
                if (now == o.wasActive) continue;
                o.wasActive = now;
                foreach (var c in o.components.ToArray())
                {
                    if (!c) continue;
                    if (now && !o.activeInHierarchy) break;
                    if (now) Wake(c);
                    else if (c is Behaviour b) SetEnabled(b, false);
                }
                if (!now) StopCoroutines(o);
            }
        }

        public static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Messages.Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !b.enableCalled && c && c.gameObject.activeInHierarchy)
            {
                b.enableCalled = true;
                if (c is MonoBehaviour) Messages.Call(c, "OnEnable");
            }
        }

        public static void SetEnabled(Behaviour b, bool value)
        {
            if (value) Wake(b);
            else if (b.enableCalled) { b.enableCalled = false; if (b is MonoBehaviour) Messages.Call(b, "OnDisable"); }
        }

        // ---------------------------------------------------------------- frames

        // Each caller takes a snapshot (ToArray) before any message runs.
        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (var go in Objects)
            {
                if (!go || !go.activeInHierarchy) continue;
                foreach (var c in go.components)
                    if (c is MonoBehaviour mb && mb && mb.enabled && mb.enableCalled) yield return mb;
            }
        }

        static void SendStarted(string message)
        {
            foreach (var mb in Running().Where(m => m.started).ToArray()) if (mb && mb.enabled) Messages.Call(mb, message);
        }

        public static void Frame(float dt)
        {
            frame++;
            Time.Advance(dt);
            foreach (var mb in Running().Where(m => !m.started).ToArray())
            {
                // One hidden or disabled by an earlier Start this frame waits until it is shown again.
                if (!mb || mb.started || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                mb.started = true;
                Messages.Call(mb, "Start");
            }
            // FixedUpdate runs exactly once per frame in this stub, whatever dt is, unlike Unity,
            // which runs it on its fixed timestep, zero or several times in one frame.
            SendStarted("FixedUpdate");
            SendStarted("Update");
            foreach (var go in Objects.ToArray())
                if (go && go.activeInHierarchy)
                    foreach (var agent in go.components.OfType<AI.NavMeshAgent>().ToArray()) if (agent.enabled) agent.Move(Time.deltaTime);
            RunInvokes();
            RunCoroutines();
            SendStarted("LateUpdate");
            RunDestroys();
            SceneManagement.SceneManager.EndOfFrame();
        }

        // ---------------------------------------------------------------- invokes

        public static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            if (repeat == 0f) { Debug.LogError("Invoke repeat rate has to be larger than 0.00001F)"); return; }
            invokes.Add(new InvokeCall { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        public static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var call in invokes.ToArray())
            {
                if (!call.owner) { invokes.Remove(call); continue; }
                if (call.due > Time.time || !invokes.Contains(call)) continue;
                if (call.repeat > 0f) call.due += call.repeat; else invokes.Remove(call);
                if (!Messages.Call(call.owner, call.method))
                    Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
            }
        }

        // ---------------------------------------------------------------- coroutines

        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        public static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.Where(c => ReferenceEquals(c.owner, owner) && which(c)).ToArray()) Finish(co);
        }

        static void StopCoroutines(GameObject go)
        {
            foreach (var co in coroutines.Where(c => ReferenceEquals(c.owner.gameObject, go)).ToArray()) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                if (co.yieldFrame >= frame || Waiting(co.wait)) continue;
                Step(co);
            }
        }

        static bool Waiting(object wait)
        {
            switch (wait)
            {
                case WaitForSeconds w: return Time.time < w.until;
                case AsyncOperation op: return !op.isDone;
                case Coroutine other: return !other.done;
                default: return false;
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var value = top.Current;
                if (value is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (value is WaitForSeconds w) w.until = Time.time + w.seconds;
                co.wait = value;
                co.yieldFrame = frame;
                return;
            }
        }

        // ---------------------------------------------------------------- destroy

        public static void ScheduleDestroy(Object obj, float t) => destroys.Add((obj, Time.time + t));

        static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (d.time > Time.time) continue;
                destroys.Remove(d);
                if (d.obj) DestroyNow(d.obj);
            }
        }

        public static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var t in go.transform.SelfAndDescendants().Reverse().ToArray())
                {
                    var o = t.gameObject;
                    if (o.wasActive) { o.SetActiveRaw(false); Refresh(o); }
                    foreach (var c in o.components.ToArray())
                        if (c.awoken && c is MonoBehaviour) Messages.Call(c, "OnDestroy");
                    o.destroyed = true;
                    o.OnDestroyed();
                    Objects.Remove(o);
                    roots.Remove(o);
                    invokes.RemoveAll(i => ReferenceEquals(i.owner?.gameObject, o));
                }
                go.transform.parent?.Children.Remove(go.transform);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                if (c is Behaviour b) SetEnabled(b, false);
                if (c.awoken && c is MonoBehaviour) Messages.Call(c, "OnDestroy");
                c.gameObject?.components.Remove(c);
                c.destroyed = true;
                invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
                if (c is MonoBehaviour mb) StopCoroutines(mb, _ => true);
            }
            else obj.destroyed = true;
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad (prefab assets stay).</summary>
        public static void UnloadScene()
        {
            foreach (var go in roots.ToArray())
                if (go && !go.keepOnLoad && !go.isPrefab) DestroyNow(go);
            destroys.RemoveAll(d => !d.obj);
        }

        /// <summary>Forgets every object, coroutine, Invoke and pending destroy (a new program run).</summary>
        public static void Clear()
        {
            foreach (var go in Objects.ToArray()) { go.destroyed = true; go.OnDestroyed(); }
            Objects.Clear(); roots.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            frame = 0;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int yieldFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
}
