// Stand-in for the Unity player: the frame loop, scenes, resources and the event output that the host
// (example/ and tests/) drives, with Time, Application, Screen, Input, PlayerPrefs and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host-facing side of the stand-in: build scenes, step frames, read events.</summary>
    public static class Engine
    {
        public const float FrameTime = 1 / 60f;
        public const float PhysicsStep = 0.02f;

        private static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static readonly List<string> buildList = new List<string>();
        private static string levelToLoad;
        private static double physicsTime;
        internal static int frame;

        /// <summary>Every line the game reported: level loads, sounds, URLs, service calls, errors.</summary>
        public static readonly List<string> Events = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Called with each event line as it happens.</summary>
        public static Action<string> Output;

        /// <summary>Forgets every scene object, scene, resource, event and stored pref (time runs on).</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene) { MarkDestroyed(go); }
            scene.Clear();
            pendingAwake.Clear();
            coroutines.Clear();
            destroys.Clear();
            scenes.Clear();
            resources.Clear();
            buildList.Clear();
            Events.Clear();
            Errors.Clear();
            levelToLoad = null;
            Physics.Reset();
            Time.timeScale = 1;
            Input.Clear();
            PlayerPrefs.Use(null);
            AudioListener.pause = false;
            Application.platform = RuntimePlatform.WindowsWebPlayer;
            Application.loadedLevelName = null;
            Screen.width = 1024;
            Screen.height = 768;
        }

        public static void Report(string line)
        {
            string stamped = string.Format("[{0,7:0.00}] {1}", Time.time, line);
            Events.Add(line);
            if (Output != null) { Output(stamped); }
        }

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
            buildList.Add(name);
        }

        public static IList<string> BuildList { get { return buildList.AsReadOnly(); } }

        /// <summary>Registers a prefab for Resources.Load; it leaves the scene.</summary>
        public static void AddResource(string name, GameObject prefab)
        {
            MakePrefab(prefab);
            resources[name] = prefab;
        }

        internal static Object LoadResource(string name)
        {
            Object found;
            return resources.TryGetValue(name, out found) ? found : null;
        }

        /// <summary>Takes an object and its children out of the scene: a prefab gets no messages and no Find sees it.</summary>
        public static T MakePrefab<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component).gameObject;
            go.inScene = false;
            scene.Remove(go);
            foreach (Transform child in go.transform.children) { MakePrefab(child.gameObject); }
            return obj;
        }

        internal static void Register(GameObject go) { scene.Add(go); }

        internal static List<GameObject> SceneObjects()
        {
            scene.RemoveAll(go => go.destroyed);
            return new List<GameObject>(scene);
        }

        /// <summary>Loads a scene now (the host's start); scripts' LoadLevel waits for the frame's end.</summary>
        public static void LoadLevel(string name)
        {
            if (!scenes.ContainsKey(name)) { throw new ArgumentException("No scene named " + name); }
            foreach (GameObject go in SceneObjects())
            {
                if (!go.transform.root.gameObject.keepOnLoad) { DestroyNow(go); }
            }
            Physics.ClearContacts();
            Application.loadedLevelName = name;
            Application.loadedLevel = buildList.IndexOf(name);
            Report("LoadLevel " + name);
            scenes[name]();
            AwakeNew();
            RunDestroys();
        }

        internal static void RequestLoad(string name) { levelToLoad = name; }

        internal static void RequestLoad(int index) { levelToLoad = buildList[index]; }

        internal static void QueueAwake(MonoBehaviour b) { pendingAwake.Add(b); }

        internal static void AwakeNew()
        {
            while (pendingAwake.Count > 0)
            {
                MonoBehaviour b = pendingAwake[0];
                pendingAwake.RemoveAt(0);
                // Awake runs even when the object is inactive. Unity holds Awake back until the
                // object is first activated.
                if (b.awoken || b.destroyed || !b.gameObject.inScene) { continue; }
                b.awoken = true;
                Call(b, "Awake", null);
            }
        }

        /// <summary>One frame of 1/60 s real time.</summary>
        public static void Step()
        {
            frame++;
            Time.realtimeSinceStartupExact += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.timeExact += Time.deltaTime;
            AwakeNew();
            RunStarts();

            physicsTime += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (Time.timeScale > 0 && physicsTime >= PhysicsStep)
            {
                physicsTime -= PhysicsStep;
                Time.deltaTime = PhysicsStep;
                Broadcast("FixedUpdate");
                Physics.Simulate(PhysicsStep);
            }
            Time.deltaTime = frameDelta;

            Broadcast("Update");
            RunCoroutines();
            Broadcast("LateUpdate");
            foreach (GameObject go in SceneObjects())
            {
                if (!go.active) { continue; }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Animation) { ((Animation)c).Advance(Time.deltaTime); }
                    else if (c is AudioSource) { ((AudioSource)c).Advance(FrameTime); }
                    else if (c is ParticleEmitter) { ((ParticleEmitter)c).Advance(Time.deltaTime); }
                }
            }
            RunDestroys();
            if (levelToLoad != null)
            {
                string name = levelToLoad;
                levelToLoad = null;
                LoadLevel(name);
            }
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour b in Behaviours())
                {
                    if (b.started || !b.enabled) { continue; }
                    b.started = true;
                    any = true;
                    Call(b, "Start", null);
                }
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
            {
                if (!go.active) { continue; }
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour && !c.destroyed) { list.Add((MonoBehaviour)c); }
                }
            }
            return list;
        }

        /// <summary>Sends a message to every started, enabled behaviour of every active object.</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.destroyed || !b.gameObject.active || !b.enabled || !b.started) { continue; }
                Call(b, message, arg);
            }
        }

        /// <summary>Calls a message method (any access) if the behaviour has one.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo method = FindMethod(b.GetType(), name);
            if (method == null) { return false; }
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                Errors.Add(inner);
                Report("Exception in " + b.GetType().Name + "." + name + ": " + inner.GetType().Name + ": " + inner.Message);
            }
            return true;
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) { return found; }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
                }
            }
            methods[key] = found;
            return found;
        }

        internal static void StartCoroutine(Coroutine co)
        {
            coroutines.Add(co);
            Advance(co);
        }

        private static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Errors.Add(e);
                Report("Exception in coroutine of " + co.owner.GetType().Name + ": " + e.GetType().Name + ": " + e.Message);
                more = false;
            }
            // Only WaitForSeconds delays a coroutine in this stub. Any other yielded value,
            // including a nested Coroutine, resumes it on the next frame, whereas Unity waits for
            // a nested coroutine to finish.
            if (!more) { co.done = true; return; }
            var wait = co.routine.Current as WaitForSeconds;
            co.resumeAt = wait != null ? Time.timeExact + wait.seconds : -1;
            co.resumeFrame = frame + 1;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) { continue; }
                if (co.owner.destroyed) { co.done = true; continue; }
                // A coroutine whose object is inactive is paused and resumes on reactivation.
                // Unity stops all of a behaviour's coroutines when its object is deactivated.
                if (!co.owner.gameObject.active || frame < co.resumeFrame) { continue; }
                if (co.resumeAt >= 0 && Time.timeExact < co.resumeAt - 1e-9) { continue; }
                Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void ScheduleDestroy(Object obj, float seconds)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.timeExact + seconds));
        }

        private static void RunDestroys()
        {
            foreach (KeyValuePair<Object, double> pending in destroys.ToArray())
            {
                if (pending.Value > Time.timeExact + 1e-9) { continue; }
                destroys.Remove(pending);
                DestroyNow(pending.Key);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) { return; }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                var c = (Component)obj;
                // Destroying sends only OnDisable, never OnDestroy. Unity sends OnDestroy to each
                // destroyed behaviour.
                if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && c.gameObject.active) { Call((MonoBehaviour)c, "OnDisable", null); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray()) { DestroyNow(child.gameObject); }
            if (go.active)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.destroyed) { Call((MonoBehaviour)c, "OnDisable", null); }
                }
            }
            MarkDestroyed(go);
            if (go.transform.parent != null) { go.transform.parent.children.Remove(go.transform); }
            scene.Remove(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) { c.destroyed = true; }
        }
    }

    public static class Time
    {
        internal static double timeExact;
        internal static double realtimeSinceStartupExact;

        public static float time { get { return (float)timeExact; } }
        public static float realtimeSinceStartup { get { return (float)realtimeSinceStartupExact; } }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsWebPlayer;
        public static string loadedLevelName { get; internal set; }
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(string name) { Engine.RequestLoad(name); }
        public static void LoadLevel(int index) { Engine.RequestLoad(index); }
        /// <summary>
        /// This stub opens nothing and only reports the URL, while Unity opens it in a browser.
        /// </summary>
        public static void OpenURL(string url) { Engine.Report("OpenURL " + url); }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Input of the current frame, set by the host before each Step.</summary>
    public static class Input
    {
        private static bool mouseDown, mouseUp;

        public static Vector3 mousePosition;
        public static DeviceOrientation deviceOrientation;
        public static Touch[] touches = new Touch[0];

        /// <summary>
        /// Only button 0 is modelled, so every other button reads false, unlike Unity, which
        /// reports the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        /// <summary>The mouse for the next frame: where it is, and whether the button goes down or up in it.</summary>
        public static void SetMouse(Vector3 position, bool down, bool up)
        {
            mousePosition = position;
            mouseDown = down;
            mouseUp = up;
        }

        internal static void Clear()
        {
            SetMouse(Vector3.zero, false, false);
            touches = new Touch[0];
            deviceOrientation = DeviceOrientation.Unknown;
        }
    }

    /// <summary>Whole-number prefs kept in a file of key=value lines, written on every change.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        private static string file;

        /// <summary>Reads the prefs kept in this file (none: kept in memory only).</summary>
        public static void Use(string path)
        {
            values.Clear();
            file = path;
            if (path == null || !File.Exists(path)) { return; }
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.LastIndexOf('=');
                int value;
                if (eq > 0 && int.TryParse(line.Substring(eq + 1), out value)) { values[line.Substring(0, eq)] = value; }
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// This stub writes the whole file on each changed value. Unity keeps changes in memory
        /// until PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            int old;
            if (values.TryGetValue(key, out old) && old == value) { return; }
            values[key] = value;
            if (file == null) { return; }
            var lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values) { lines.Add(pair.Key + "=" + pair.Value); }
            File.WriteAllLines(file, lines);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The path must exactly match a name registered with Engine.AddResource. Nothing is read
        /// from a Resources folder as in Unity, and an unknown name gives null.
        /// </summary>
        public static Object Load(string path) { return Engine.LoadResource(path); }
    }

    public static class Gizmos
    {
        /// <summary>Editor only: draws nothing.</summary>
        public static void DrawIcon(Vector3 center, string name) { }
    }
}
