// Stand-in for the Unity engine's player loop: Engine.Frame() is the one call of its own. A frame
// runs Start before a behaviour's first Update, Update on active enabled behaviours, resumes
// coroutines whose wait is over, runs await continuations posted to its SynchronizationContext,
// and removes destroyed objects at its end. An exception is logged and the frame goes on.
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
    public static class Engine
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static readonly FrameContext context = new FrameContext();

        public static IEnumerable<GameObject> Roots() => roots.ToList().Select(r => r.gameObject);

        public static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            Time.Tick();
            var behaviours = Roots().SelectMany(r => r.transform.GetComponentsInChildren<MonoBehaviour>())
                .Where(b => b.enabled).ToList();
            foreach (var behaviour in behaviours.Where(b => started.Add(b)).ToList()) Call(behaviour, "Start");
            foreach (var behaviour in behaviours) Call(behaviour, "Update");
            foreach (var coroutine in coroutines.ToList())
            {
                if (!Object.Alive(coroutine.owner)) coroutines.Remove(coroutine);
                else if (Time.time >= coroutine.resumeAt) coroutine.Step();
            }
            context.Run();
            foreach (var obj in toDestroy.ToList()) Remove(obj);
            toDestroy.Clear();
        }

        /// <summary>Destroys the whole scene: a new start, as when the player restarts the game.</summary>
        public static void Reset()
        {
            foreach (var root in Roots()) Remove(root);
            coroutines.Clear();
            toDestroy.Clear();
            started.Clear();
            context.Run();
        }

        private static void Remove(Object obj)
        {
            if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            var gameObject = (GameObject)obj;
            gameObject.transform.SetParent(null);
            roots.Remove(gameObject.transform);
            void Mark(Transform t)
            {
                t.gameObject.destroyed = t.destroyed = true;
                t.gameObject.components.ForEach(c => c.destroyed = true);
                t.children.ForEach(Mark);
            }
            Mark(gameObject.transform);
        }

        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a message such as Start or Update, found once per type, as Unity does.</summary>
        internal static void Call(Component component, string method)
        {
            var key = (component.GetType(), method);
            if (!messages.TryGetValue(key, out var info))
            {
                for (var type = key.Item1; type != null && info == null; type = type.BaseType)
                {
                    info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                messages[key] = info;
            }
            if (info != null) Guard(() => info.Invoke(component, null));
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        private class FrameContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> posted = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback callback, object state) => posted.Enqueue((callback, state));

            public void Run()
            {
                for (var n = posted.Count; n > 0 && posted.TryDequeue(out var work); n--) Guard(() => work.Item1(work.Item2));
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;

        internal void Step()
        {
            Engine.Guard(() =>
            {
                if (!routine.MoveNext()) Engine.coroutines.Remove(this);
                else resumeAt = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            });
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static double last;

        /// <summary>Seconds of game time at the start of this frame.</summary>
        public static float time { get; private set; }

        /// <summary>How fast game time runs against the clock, as in Unity.</summary>
        public static float timeScale = 1;

        internal static void Tick()
        {
            var now = clock.Elapsed.TotalSeconds;
            time += (float)(now - last) * timeScale;
            last = now;
        }
    }
}
