// Stand-in for the engine (Unity): the host's side: frame loop, lifecycle messages, coroutines,
// destroys, scenes and time. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// What the host (example/ or a test) drives: scene builders, frames and a fresh start.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Every frame advances time by exactly this step times the time scale, so deltaTime stays
        /// constant, unlike Unity, which measures how long each real frame took.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> Objects = new();
        internal static readonly List<Routine> Routines = new();
        internal static readonly List<(MonoBehaviour Owner, string Method, float Due)> Invokes = new();
        private static readonly List<MonoBehaviour> PendingStarts = new();
        private static readonly List<(Object Target, float Due)> Destroys = new();
        private static readonly Dictionary<string, Action> Scenes = new();
        private static readonly List<AsyncOperation> Loads = new();
        private static readonly Dictionary<(Type, string), MethodInfo> MessageCache = new();
        private static readonly FrameContext Context = new();
        private static string _pendingScene;
        private static int _building;
        private static double _fixedTime;

        internal static int Frame;
        internal static int FixedStep;
        internal static bool InFixedStep;
        internal static float ScaledTime;
        internal static float TimeScale = 1;

        public static string ActiveScene { get; private set; } = "";

        /// <summary>
        /// How many scenes have loaded, a scene that loads again counted again.
        /// </summary>
        public static int SceneLoads { get; private set; }

        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Raised after every frame, for the host to read what changed.
        /// </summary>
        public static event Action FrameEnded;

        public static void RegisterScene(string path, Action builder) => Scenes[path] = builder;

        /// <summary>
        /// Runs builder with every message held back, then wakes what it built, as a scene load does.
        /// </summary>
        public static void Build(Action builder)
        {
            BuildQuietly(() =>
            {
                builder();
                return 0;
            });
            if (_building == 0)
            {
                foreach (var root in Objects.Where(g => g.transform.parent is null).ToList())
                {
                    Wake(root);
                }
            }
        }

        internal static T BuildQuietly<T>(Func<T> build)
        {
            _building++;
            try
            {
                return build();
            }
            finally
            {
                _building--;
            }
        }

        public static void Run(float seconds)
        {
            for (var i = 0; i < Math.Round(seconds / FrameTime); i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            Frame++;
            ScaledTime += FrameTime * TimeScale;
            RunStarts();

            _fixedTime += FrameTime * TimeScale;
            // Fixed steps run as often as the accumulated time allows, with no upper bound, unlike
            // Unity, whose maximum allowed timestep caps them; at a time scale of 10, one frame
            // adds about 0.167 s and runs eight fixed steps, carrying the rest.
            while (_fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                _fixedTime -= Time.fixedDeltaTime;
                InFixedStep = true;
                FixedStep++;
                Send("FixedUpdate");
                Physics.Simulate();
                ResumeRoutines(true);
                InFixedStep = false;
            }

            Send("Update");
            ResumeRoutines(false);
            foreach (var invoke in Invokes.Where(i => i.Due <= ScaledTime).ToList())
            {
                Invokes.Remove(invoke);
                if (invoke.Owner)
                {
                    Message(invoke.Owner.GetType(), invoke.Method)?.Invoke(invoke.Owner, null);
                }
            }

            Context.Pump();
            LeanTween.Update(FrameTime * TimeScale, FrameTime);
            Send("LateUpdate");
            EndFrame();
            Input.ClearFrame();
            Rewired.ReInput.ClearFrame();
            FrameEnded?.Invoke();
        }

        /// <summary>
        /// Drops every object, scene, input, sound and tween, and starts the clock at zero.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in Objects)
            {
                go.Destroyed = true;
                go.Components.ForEach(c => c.Destroyed = true);
            }

            Objects.Clear();
            Routines.Clear();
            Invokes.Clear();
            PendingStarts.Clear();
            Destroys.Clear();
            Scenes.Clear();
            Loads.Clear();
            FrameEnded = null;
            _pendingScene = null;
            _fixedTime = 0;
            Frame = FixedStep = 0;
            ScaledTime = 0;
            TimeScale = 1;
            ActiveScene = "";
            SceneLoads = 0;
            QuitRequested = false;
            Physics.Contacts.Clear();
            Input.ClearFrame();
            Rewired.ReInput.Reset();
            AkSoundEngine.Log.Clear();
            Debug.Logged.Clear();
            LeanTween.Reset();
            Display.Reset();
        }

        /// <summary>
        /// Ends the game as the engine does when it quits: every object left is destroyed.
        /// </summary>
        public static void Shutdown()
        {
            foreach (var root in Objects.Where(g => g.transform.parent is null).ToList())
            {
                DestroyNow(root);
            }
        }

        internal static void LoadScene(string path) => _pendingScene = path;

        internal static AsyncOperation LoadSceneAsync(string path)
        {
            var operation = new AsyncOperation(path);
            Loads.Add(operation);
            return operation;
        }

        private static void EndFrame()
        {
            foreach (var (target, due) in Destroys.Where(d => d.Due <= ScaledTime).ToList())
            {
                Destroys.Remove((target, due));
                DestroyNow(target);
            }

            // A load that may activate completes at the first frame end after it was started,
            // where Unity spreads the loading over later frames; one held back by
            // allowSceneActivation waits at progress 0.9, as in Unity.
            foreach (var operation in Loads.ToList())
            {
                operation.progress = 0.9f;
                if (operation.allowSceneActivation)
                {
                    Loads.Remove(operation);
                    DoLoad(operation.Path);
                    operation.progress = 1;
                    operation.isDone = true;
                }
            }

            if (_pendingScene != null)
            {
                var path = _pendingScene;
                _pendingScene = null;
                DoLoad(path);
            }

            if (QuitRequested)
            {
                Shutdown();
            }
        }

        private static void DoLoad(string path)
        {
            foreach (var root in Objects.Where(g => g.transform.parent is null && !g.Persistent).ToList())
            {
                DestroyNow(root);
            }

            ActiveScene = path;
            SceneLoads++;
            Build(Scenes[path]);
        }

        internal static void QueueDestroy(Object target, float delay)
        {
            if (target)
            {
                Destroys.Add((target, ScaledTime + delay));
            }
        }

        private static void DestroyNow(Object target)
        {
            if (!target)
            {
                return;
            }

            if (target is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }

                foreach (var g in GameObject.Descendants(go).ToList())
                {
                    foreach (var c in g.Components.ToList())
                    {
                        if (c.Awoken)
                        {
                            Call(c, "OnDestroy");
                        }

                        c.Destroyed = true;
                    }

                    g.Destroyed = true;
                    Objects.Remove(g);
                }

                go.transform.Detach();
            }
            else if (target is Component component)
            {
                DisableComponent(component);
                if (component.Awoken)
                {
                    Call(component, "OnDestroy");
                }

                component.gameObject.Components.Remove(component);
                component.Destroyed = true;
            }
            else
            {
                target.Destroyed = true;
            }
        }

        /// <summary>
        /// Awake and OnEnable for everything under go that is active and not yet woken, parents
        /// first, components in the order they were added.
        /// </summary>
        internal static void Wake(GameObject go)
        {
            if (_building > 0 || !go.activeInHierarchy)
            {
                return;
            }

            foreach (var component in go.Components.ToList())
            {
                WakeComponent(component);
            }

            foreach (var child in go.transform.Children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        internal static void WakeComponent(Component component)
        {
            if (_building > 0 || component.Destroyed || !component.gameObject.activeInHierarchy)
            {
                return;
            }

            if (!component.Awoken)
            {
                component.Awoken = true;
                Call(component, "Awake");
            }

            if (component is Behaviour { enabled: true } && !component.EnableSent && component.gameObject.activeInHierarchy)
            {
                component.EnableSent = true;
                Call(component, "OnEnable");
                if (!component.Started && component is MonoBehaviour mono)
                {
                    PendingStarts.Add(mono);
                }
            }
        }

        internal static void DisableComponent(Component component)
        {
            if (component.EnableSent)
            {
                component.EnableSent = false;
                Call(component, "OnDisable");
            }
        }

        /// <summary>
        /// OnDisable down the hierarchy of an object that was just deactivated, stopping its
        /// coroutines.
        /// </summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var component in go.Components.ToList())
            {
                DisableComponent(component);
                Routines.RemoveAll(r => r.Owner == component);
            }

            foreach (var child in go.transform.Children.ToList().Where(c => c.gameObject.activeSelf))
            {
                Deactivate(child.gameObject);
            }
        }

        private static void RunStarts()
        {
            while (PendingStarts.Count > 0)
            {
                var batch = PendingStarts.ToList();
                PendingStarts.Clear();
                foreach (var mono in batch.Where(m => !m.Started && m.EnableSent && !m.Destroyed))
                {
                    mono.Started = true;
                    Call(mono, "Start");
                }
            }
        }

        private static IEnumerable<MonoBehaviour> Running() =>
            Objects.ToList().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.Components.OfType<MonoBehaviour>().ToList())
                .Where(m => m.Started && m.enabled);

        private static void Send(string message)
        {
            foreach (var mono in Running().ToList())
            {
                if (!mono.Destroyed && mono.enabled && mono.gameObject.activeInHierarchy)
                {
                    Call(mono, message);
                }
            }
        }

        /// <summary>
        /// Sends a message with one argument to every woken script on go, as physics does.
        /// </summary>
        internal static void SendTo(GameObject go, string message, object argument)
        {
            foreach (var component in go.Components.ToList().Where(c => c.Awoken && go.activeInHierarchy))
            {
                Message(component.GetType(), message)?.Invoke(component, new[] { argument });
            }
        }

        private static void Call(Component component, string message) =>
            Message(component.GetType(), message)?.Invoke(component, null);

        /// <summary>
        /// The message by name on the type or any base type, whatever its access.
        /// </summary>
        private static MethodInfo Message(Type type, string name)
        {
            if (!MessageCache.TryGetValue((type, name), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                          BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
                }

                MessageCache[(type, name)] = method;
            }

            return method;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // An inactive or destroyed owner gets null and nothing runs, where Unity also logs an
            // error for an inactive object.
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                return null;
            }

            var running = new Routine { Owner = owner, Body = routine };
            Routines.Add(running);
            running.Advance();
            return new Coroutine();
        }

        private static void ResumeRoutines(bool fixedStep)
        {
            foreach (var routine in Routines.ToList())
            {
                if (Routines.Contains(routine) && routine.Ready(fixedStep))
                {
                    routine.Advance();
                }
            }
        }

        internal class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            private object _wait;
            private int _frame;
            private int _fixedStep;

            public bool Ready(bool fixedStep)
            {
                if (!Owner || !Owner.gameObject.activeInHierarchy)
                {
                    Routines.Remove(this);
                    return false;
                }

                // Anything else yielded, including a nested coroutine, an IEnumerator or an
                // AsyncOperation, resumes on the next frame's Update pass, where Unity waits for
                // that coroutine or operation to finish.
                return _wait switch
                {
                    WaitForFixedUpdate => fixedStep && FixedStep > _fixedStep,
                    WaitForSeconds seconds => !fixedStep && Frame > _frame && ScaledTime >= seconds.Until,
                    _ => !fixedStep && Frame > _frame
                };
            }

            public void Advance()
            {
                if (!Body.MoveNext())
                {
                    Routines.Remove(this);
                    return;
                }

                _wait = Body.Current;
                _frame = Frame;
                _fixedStep = FixedStep;
                if (_wait is WaitForSeconds seconds)
                {
                    seconds.Until = ScaledTime + seconds.Seconds;
                }
            }
        }

        /// <summary>
        /// Brings await continuations back onto the frame loop, as the engine's context does.
        /// </summary>
        private class FrameContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> _posted = new();

            public override void Post(SendOrPostCallback d, object state) => _posted.Enqueue((d, state));

            public void Pump()
            {
                while (_posted.TryDequeue(out var item))
                {
                    item.Item1(item.Item2);
                }
            }
        }
    }

    public class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;
        internal float Until;

        public WaitForSeconds(float seconds) => Seconds = seconds;
    }

    public class WaitForFixedUpdate
    {
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 with no setter, unlike Unity, where fixedDeltaTime can be assigned.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;

        public static float deltaTime => Engine.InFixedStep ? fixedDeltaTime : Engine.FrameTime * Engine.TimeScale;

        public static float time => Engine.ScaledTime;

        public static float timeScale
        {
            get => Engine.TimeScale;
            set => Engine.TimeScale = value;
        }
    }

    public class AsyncOperation
    {
        internal readonly string Path;

        internal AsyncOperation(string path) => Path = path;

        public bool allowSceneActivation { get; set; } = true;

        public float progress { get; internal set; }

        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string path;
    }

    public static class SceneManager
    {
        public static void LoadScene(string path) => Engine.LoadScene(path);

        public static AsyncOperation LoadSceneAsync(string path) => Engine.LoadSceneAsync(path);

        public static Scene GetActiveScene() => new() { path = Engine.ActiveScene };
    }
}
