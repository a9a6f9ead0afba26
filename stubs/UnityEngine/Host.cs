// Stand-in for the Unity player loop: the host builds scenes in code and runs frames (messages, coroutines, awaits, destroys).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Frame order: queued posts, scene loads, Start, Update, coroutines, Frame, end-of-frame coroutines, destroys.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<MonoBehaviour> behaviours = new();
        internal static readonly List<Coroutine> routines = new();
        internal static readonly List<Object> doomed = new();
        internal static string buildingScene;
        internal static int frame, serial;
        static readonly Dictionary<string, Action> scenes = new();
        static readonly HashSet<string> loaded = new();
        static readonly List<(string name, AsyncOperation op)> loads = new();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new();
        static readonly FrameContext context = new();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrame = -1;
        static List<MonoBehaviour> pending;

        public static event Action Frame;
        public static readonly List<Touch> Touches = new();
        public static bool HasQuit { get; private set; }
        public static IEnumerable<GameObject> AllObjects => objects.ToArray();

        /// <summary>Runs build with Awake held back; then Awake, in creation order, for what is active in the hierarchy.</summary>
        public static void Build(Action build)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            var outer = pending;
            pending = new List<MonoBehaviour>();
            List<MonoBehaviour> made;
            try
            {
                build();
            }
            finally
            {
                made = pending;
                pending = outer;
            }
            foreach (var b in made.OrderBy(b => b.id))
                if (b.gameObject.activeInHierarchy) Awaken(b);
        }

        /// <summary>Marks a template tree: no lifecycle, not in AllObjects; Instantiate gives live copies.</summary>
        public static void MakePrefab(GameObject root)
        {
            root.prefab = true;
            objects.Remove(root);
            foreach (var child in root.transform.children) MakePrefab(child.gameObject);
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void RunFrame()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            double now = clock.Elapsed.TotalSeconds;
            // Time.deltaTime here is the real gap since the last frame, with no cap. Unity limits
            // deltaTime to Time.maximumDeltaTime, a third of a second by default. So after a long
            // pause here, Time.time and every WaitForSeconds jump by the whole gap.
            Time.deltaTime = lastFrame < 0 ? 1 / 60f : (float)(now - lastFrame);
            Time.time += Time.deltaTime;
            lastFrame = now;
            frame++;
            context.Run();
            foreach (var (name, op) in loads.ToArray())
            {
                loads.RemoveAt(0);
                buildingScene = name;
                try
                {
                    Build(scenes[name]);
                }
                finally
                {
                    buildingScene = null;
                }
                loaded.Add(name);
                op.doneFrame = frame + 2;
            }
            var live = behaviours.ToArray();
            foreach (var b in live)
                if (!b.started && b.awoken && b.awakeFrame < frame && Running(b))
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            foreach (var b in live)
                if (b.started && Running(b)) Send(b, "Update");
            Step(false);
            try
            {
                Frame?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            Step(true);
            foreach (var o in doomed.ToArray()) Kill(o);
            doomed.Clear();
            routines.RemoveAll(r => r.done || r.owner.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            Touches.Clear();
        }

        /// <summary>Frames at about 60 a second for that many real seconds, or until quit.</summary>
        public static void Run(float seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            while (!HasQuit && clock.Elapsed.TotalSeconds < end)
            {
                RunFrame();
                double wait = lastFrame + 1 / 60.0 - clock.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }

        /// <summary>OnApplicationQuit on every live component, then the player prefs are written.</summary>
        public static void Quit()
        {
            if (HasQuit) return;
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && !b.gameObject.prefab) Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            HasQuit = true;
        }

        static bool Running(MonoBehaviour b) => b.enabled && !b.destroyed && !b.gameObject.prefab && b.gameObject.activeInHierarchy;

        internal static void Awaken(MonoBehaviour b)
        {
            if (b.awoken || b.gameObject.prefab) return;
            if (pending != null)
            {
                pending.Add(b);
                return;
            }
            b.awoken = true;
            b.awakeFrame = frame;
            Send(b, "Awake");
        }

        internal static void Activated(GameObject g)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour b && g.activeInHierarchy) Awaken(b);
            foreach (var child in g.transform.children.ToArray())
                if (child.gameObject.active) Activated(child.gameObject);
        }

        /// <summary>Deactivating an object stops the coroutines of everything under it.</summary>
        internal static void StopInactive()
        {
            foreach (var r in routines)
                if (!r.owner.gameObject.activeInHierarchy) r.done = true;
        }

        /// <summary>Calls the message on the most derived class that declares it, whatever its visibility.</summary>
        static object Send(MonoBehaviour b, string message)
        {
            var type = b.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                messages[(type, message)] = method;
            }
            try
            {
                return method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return null;
            }
        }

        /// <summary>OnDestroy, for a component that had its Awake, before it is marked destroyed.</summary>
        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is MonoBehaviour m && m.awoken) Send(m, "OnDestroy");
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            if (o is not GameObject g) return;
            foreach (var child in g.transform.children.ToArray()) Kill(child.gameObject);
            foreach (var comp in g.components.ToArray())
            {
                if (comp is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
                comp.destroyed = true;
            }
            g.transform.Link(null);
            objects.Remove(g);
        }

        internal static AsyncOperation LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' is not registered");
                return null;
            }
            var op = new AsyncOperation(int.MaxValue);
            loads.Add((name, op));
            return op;
        }

        internal static AsyncOperation UnloadScene(string name)
        {
            if (!loaded.Remove(name)) return null;
            foreach (var g in objects)
                if (g.scene == name && g.transform.parent is null) Object.Destroy(g);
            return new AsyncOperation(frame + 1);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Coroutine(owner, routine);
            routines.Add(r);
            Advance(r);
            return r;
        }

        static void Step(bool endOfFrame)
        {
            foreach (var r in routines.ToArray())
                if (!r.done && !r.owner.destroyed && (endOfFrame ? r.wait is WaitForEndOfFrame : r.wait is not WaitForEndOfFrame && r.yieldFrame < frame && r.wait switch
                    {
                        WaitForSeconds => Time.time >= r.wake,
                        WaitUntil u => u.predicate(),
                        AsyncOperation op => op.isDone,
                        Coroutine c => c.done,
                        _ => true
                    }))
                    Advance(r);
        }

        /// <summary>Runs a coroutine to its next yield; a yielded IEnumerator runs inline as a sub-routine.</summary>
        static void Advance(Coroutine r)
        {
            while (true)
            {
                var top = r.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    r.done = true;
                    return;
                }
                if (r.done) return;
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count > 0) continue;
                    r.done = true;
                    return;
                }
                if (top.Current is IEnumerator sub)
                {
                    r.stack.Push(sub);
                    continue;
                }
                r.wait = top.Current;
                r.yieldFrame = frame;
                if (r.wait is WaitForSeconds w) r.wake = Time.time + w.seconds;
                return;
            }
        }

        /// <summary>Posts from any thread run on the frame loop at the start of the next frame.</summary>
        sealed class FrameContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> queue = new();

            /// <summary>
            /// Only Post is overridden, so Send falls back to the base class and runs the callback
            /// at once on the calling thread. Unity's context instead runs a Send from another
            /// thread on the main thread and blocks until it has finished.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));

            public override SynchronizationContext CreateCopy() => this;

            internal void Run()
            {
                for (int n = queue.Count; n > 0 && queue.TryDequeue(out var post); n--)
                {
                    try
                    {
                        post.callback(post.state);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new();
        internal object wait;
        internal float wake;
        internal int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    /// <summary>Done from a set frame on.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal int doneFrame;
        internal AsyncOperation(int doneFrame) => this.doneFrame = doneFrame;

        public bool isDone => Host.frame >= doneFrame;
        /// <summary>
        /// Setting this to false changes nothing here, and the load still completes. In Unity the
        /// load stops short of activating the scene, and isDone stays false until the property is
        /// set back to true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
    }
}
