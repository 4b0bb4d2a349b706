// Stand-in for the Unity engine (not Unity's code): the player's frame loop. Each frame it runs the await
// continuations posted to the loop's SynchronizationContext, Start for new scripts, Update, OnDrawGizmos (as the
// editor's play mode does), the coroutines, the animators, then the objects destroyed during the frame.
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
    public static class Player
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static volatile bool quitRequested;
        private static readonly List<MonoBehaviour> started = new List<MonoBehaviour>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static LoopContext context = new LoopContext();
        private static int frameCount;

        /// <summary>Runs the loop in real time until Application.Quit, then quits the player.</summary>
        public static void Run()
        {
            const double frameSeconds = 1.0 / 60.0;
            Stopwatch clock = Stopwatch.StartNew();
            double last = -frameSeconds;
            while (!quitRequested)
            {
                double now = clock.Elapsed.TotalSeconds;
                Step((float)(now - last));
                last = now;
                double rest = frameSeconds - (clock.Elapsed.TotalSeconds - now);
                if (rest > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(rest));
                }
            }
            Quit();
        }

        /// <summary>Runs one frame that lasts deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                frameCount++;
                // The frame's deltaTime is used as given with no upper cap, whereas Unity limits
                // Time.deltaTime to Time.maximumDeltaTime, a third of a second by default.
                Time.deltaTime = deltaTime;
                Time.time += deltaTime;
                context.RunPosted();

                MonoBehaviour[] starting = toStart.ToArray();
                toStart.Clear();
                foreach (MonoBehaviour behaviour in starting.Where(b => !b.destroyed))
                {
                    Invoke(behaviour, "Start");
                    started.Add(behaviour);
                }
                foreach (MonoBehaviour behaviour in started.ToArray().Where(b => !b.destroyed))
                {
                    Invoke(behaviour, "Update");
                }
                // The loop never calls FixedUpdate or LateUpdate, while Unity calls FixedUpdate on
                // its fixed time step and LateUpdate after every Update pass.
                foreach (MonoBehaviour behaviour in started.ToArray().Where(b => !b.destroyed))
                {
                    Invoke(behaviour, "OnDrawGizmos");
                }

                foreach (Coroutine coroutine in coroutines.ToArray())
                {
                    if (!coroutine.done && coroutine.waitingFor == null && coroutine.resumeFrame <= frameCount)
                    {
                        Advance(coroutine);
                    }
                }
                coroutines.RemoveAll(c => c.done);

                foreach (Animator animator in Object.FindObjectsOfType<Animator>())
                {
                    animator.Advance(deltaTime);
                }

                DestroyPending();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>
        /// Quits the player: destroys every object (OnDestroy runs), lets the async methods still under way finish
        /// for up to two seconds, then leaves an empty scene with the time at zero.
        /// </summary>
        public static void Quit()
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                pendingDestroy.AddRange(gameObjects);
                DestroyPending();
                Stopwatch clock = Stopwatch.StartNew();
                while (context.Operations > 0 && clock.Elapsed.TotalSeconds < 2)
                {
                    context.RunPosted();
                    DestroyPending();
                    Thread.Sleep(1);
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
            gameObjects.Clear();
            toStart.Clear();
            started.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            context = new LoopContext();
            frameCount = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            quitRequested = false;
        }

        /// <summary>Steps a coroutine until it yields for a later frame, waits for another coroutine, or ends.</summary>
        internal static void Advance(Coroutine coroutine)
        {
            while (!coroutine.done)
            {
                IEnumerator top = coroutine.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    Finish(coroutine);
                    return;
                }
                if (coroutine.done)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine.stack.Pop();
                    if (coroutine.stack.Count == 0)
                    {
                        Finish(coroutine);
                        return;
                    }
                    continue;
                }

                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    coroutine.stack.Push(nested);
                    continue;
                }
                if (yielded is Coroutine other)
                {
                    if (other.done)
                    {
                        continue;
                    }
                    coroutine.waitingFor = other;
                    other.waiters.Add(coroutine);
                    return;
                }
                // Any other yielded value, including a WaitForSeconds or WaitForEndOfFrame,
                // resumes the coroutine on the next frame, while Unity waits the given seconds or
                // until the end of the frame.
                coroutine.resumeFrame = frameCount + 1;
                return;
            }
        }

        private static void Finish(Coroutine coroutine)
        {
            coroutine.done = true;
            foreach (Coroutine waiter in coroutine.waiters)
            {
                waiter.waitingFor = null;
                Advance(waiter);
            }
            coroutine.waiters.Clear();
        }

        private static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] destroying = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in destroying.Where(o => !o.destroyed))
                {
                    List<Component> removed = obj is GameObject gameObject ? gameObject.components : new List<Component> { (Component)obj };
                    obj.destroyed = true;
                    foreach (Component component in removed)
                    {
                        component.destroyed = true;
                        if (component is MonoBehaviour behaviour)
                        {
                            coroutines.Where(c => c.owner == behaviour).ToList().ForEach(c => c.done = true);
                            Invoke(behaviour, "OnDestroy");
                        }
                    }
                }
                gameObjects.RemoveAll(g => g.destroyed);
            }
        }

        /// <summary>Calls a script's message method (private or public, without parameters) if it has one.</summary>
        internal static void Invoke(MonoBehaviour behaviour, string message)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                }
                methods[(type, message)] = method;
            }
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
        }

        /// <summary>
        /// Unity's SynchronizationContext: await continuations run in the loop; an exception thrown in an async void
        /// method reaches the loop and is logged. It counts the async void methods under way.
        /// </summary>
        private sealed class LoopContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> posted = new ConcurrentQueue<(SendOrPostCallback, object)>();
            private int operations;

            public int Operations => Volatile.Read(ref operations);

            public override void Post(SendOrPostCallback d, object state) => posted.Enqueue((d, state));

            public override SynchronizationContext CreateCopy() => this;

            public override void OperationStarted() => Interlocked.Increment(ref operations);

            public override void OperationCompleted() => Interlocked.Decrement(ref operations);

            public void RunPosted()
            {
                for (int count = posted.Count; count > 0 && posted.TryDequeue(out (SendOrPostCallback callback, object state) item); count--)
                {
                    try
                    {
                        item.callback(item.state);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.ToString());
                    }
                }
            }
        }
    }
}
