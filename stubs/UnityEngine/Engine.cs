// Stand-in for the Unity engine: the engine host, application, time, input, screen, logging and player prefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    #region Engine host

    /// <summary>
    /// What the start and the tests use to play the engine's part: scenes, resources, frames and
    /// the player's input.
    /// </summary>
    public static class Engine
    {
        private const double WAIT_EPSILON = 1e-5;

        private sealed class LifeCycle
        {
            public MethodInfo Awake;
            public MethodInfo Start;
            public MethodInfo Update;
            public MethodInfo OnDestroy;
        }

        private sealed class CoroutineRun
        {
            public MonoBehaviour Owner;
            public IEnumerator Routine;
            public int MinFrame;
            public double ResumeTime;
        }

        private static readonly List<GameObject> mObjects = new List<GameObject>();
        private static readonly List<Object> mPendingDestroy = new List<Object>();
        private static readonly List<CoroutineRun> mCoroutines = new List<CoroutineRun>();
        private static readonly Dictionary<string, Action> mScenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Object> mResources = new Dictionary<string, Object>();
        private static readonly Dictionary<Type, LifeCycle> mLifeCycles = new Dictionary<Type, LifeCycle>();
        private static string mPendingLevel;
        private static bool mBuilding;

        #region Host API

        /// <summary>Set by Application.Quit; the host may clear it.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>
        /// Application.LoadLevel(name) runs build, which makes the scene's objects; Awake waits
        /// until it returns.
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            mScenes[name] = build;
        }

        /// <summary>
        /// Resources.Load(path) returns the asset. A game object given here leaves the scene: it
        /// is a prefab, never awoken, updated, found or unloaded (make it inactive before adding
        /// its components, so that they are not awoken before this call).
        /// </summary>
        public static void RegisterResource(string path, Object asset)
        {
            mResources[path] = asset;
            if (asset is GameObject prefab)
            {
                foreach (GameObject member in Hierarchy(prefab))
                {
                    member.mIsAsset = true;
                }
                mObjects.RemoveAll(gameObject => gameObject.mIsAsset);
            }
        }

        /// <summary>
        /// One frame: Starts, Updates, coroutines, then pending Destroys and a pending LoadLevel.
        /// </summary>
        public static void Frame(float step)
        {
            Time.BeginFrame(step);
            Input.BeginFrame();
            RunStarts();
            RunUpdates();
            RunCoroutines();
            ProcessDestroys();
            if (mPendingLevel != null)
            {
                LoadPendingLevel();
            }
        }

        /// <summary>The pointer's state from the next frame on.</summary>
        public static void SetPointer(bool down, Vector3 screenPosition)
        {
            Input.SetPointer(down, screenPosition);
        }

        /// <summary>GetKeyDown(key) is true during the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        #endregion

        #region Objects

        internal static List<GameObject> SceneObjects
        {
            get { return mObjects; }
        }

        internal static void Register(GameObject gameObject)
        {
            mObjects.Add(gameObject);
        }

        internal static Object LoadResource(string path)
        {
            Object asset;
            return mResources.TryGetValue(path, out asset) ? asset : null;
        }

        /// <summary>The object and its descendants, depth first.</summary>
        internal static List<GameObject> Hierarchy(GameObject root)
        {
            List<GameObject> members = new List<GameObject>();
            AddHierarchy(root, members);
            return members;
        }

        private static void AddHierarchy(GameObject gameObject, List<GameObject> members)
        {
            members.Add(gameObject);
            foreach (Transform child in gameObject.transform.Children)
            {
                AddHierarchy(child.gameObject, members);
            }
        }

        #endregion

        #region Life cycle

        internal static void Awaken(MonoBehaviour behaviour)
        {
            GameObject owner = behaviour.gameObject;
            if (mBuilding || behaviour.mAwoken || behaviour.mDestroyed || owner.mIsAsset || owner.mDestroyed || !owner.activeInHierarchy)
            {
                return;
            }
            behaviour.mAwoken = true;
            Call(behaviour, LifeCycleOf(behaviour).Awake);
        }

        internal static void AwakenHierarchy(GameObject root)
        {
            if (mBuilding || root.mIsAsset || root.mDestroyed)
            {
                return;
            }
            foreach (GameObject member in Hierarchy(root))
            {
                AwakenComponents(member);
            }
        }

        private static void AwakenComponents(GameObject gameObject)
        {
            foreach (Component component in gameObject.Components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Awaken(behaviour);
                }
            }
        }

        private static void RunStarts()
        {
            List<MonoBehaviour> pending;
            while ((pending = Runnable(false)).Count > 0)
            {
                foreach (MonoBehaviour behaviour in pending)
                {
                    if (!behaviour.mStarted && IsRunnable(behaviour))
                    {
                        behaviour.mStarted = true;
                        Call(behaviour, LifeCycleOf(behaviour).Start);
                    }
                }
            }
        }

        private static void RunUpdates()
        {
            foreach (MonoBehaviour behaviour in Runnable(true))
            {
                if (IsRunnable(behaviour))
                {
                    Call(behaviour, LifeCycleOf(behaviour).Update);
                }
            }
        }

        /// <summary>Awoken, enabled behaviours on active objects, started or not.</summary>
        private static List<MonoBehaviour> Runnable(bool started)
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject gameObject in mObjects)
            {
                if (gameObject.mDestroyed || !gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in gameObject.Components)
                {
                    if (component is MonoBehaviour behaviour && behaviour.mAwoken && !behaviour.mDestroyed
                        && behaviour.enabled && behaviour.mStarted == started)
                    {
                        found.Add(behaviour);
                    }
                }
            }
            return found;
        }

        private static bool IsRunnable(MonoBehaviour behaviour)
        {
            GameObject owner = behaviour.gameObject;
            return !behaviour.mDestroyed && behaviour.enabled && !owner.mDestroyed && !owner.mIsAsset && owner.activeInHierarchy;
        }

        private static LifeCycle LifeCycleOf(MonoBehaviour behaviour)
        {
            Type type = behaviour.GetType();
            LifeCycle lifeCycle;
            if (!mLifeCycles.TryGetValue(type, out lifeCycle))
            {
                lifeCycle = new LifeCycle
                {
                    Awake = FindMessage(type, "Awake"),
                    Start = FindMessage(type, "Start"),
                    Update = FindMessage(type, "Update"),
                    OnDestroy = FindMessage(type, "OnDestroy"),
                };
                mLifeCycles[type] = lifeCycle;
            }
            return lifeCycle;
        }

        /// <summary>The most derived parameterless instance method of that name, private ones included.</summary>
        private static MethodInfo FindMessage(Type type, string name)
        {
            const BindingFlags METHODS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type current = type; current != typeof(MonoBehaviour); current = current.BaseType)
            {
                MethodInfo method = current.GetMethod(name, METHODS, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        private static void Call(MonoBehaviour behaviour, MethodInfo method)
        {
            if (method != null)
            {
                // Exceptions from Awake, Start, Update or OnDestroy pass out of Engine.Frame
                // unwrapped and stop the rest of that frame. Unity instead logs them and goes on
                // with the other behaviours.
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        #endregion

        #region Coroutines

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            CoroutineRun run = new CoroutineRun { Owner = owner, Routine = routine };
            if (Step(run))
            {
                mCoroutines.Add(run);
            }
        }

        /// <summary>Resumes the routine; false once it has ended.</summary>
        private static bool Step(CoroutineRun run)
        {
            if (!run.Routine.MoveNext())
            {
                return false;
            }
            WaitForSeconds wait = run.Routine.Current as WaitForSeconds;
            run.MinFrame = Time.frameCount + 1;
            run.ResumeTime = wait == null ? double.NegativeInfinity : Time.mTime + wait.mSeconds;
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (CoroutineRun run in mCoroutines.ToArray())
            {
                GameObject owner = run.Owner.gameObject;
                if (run.Owner.mDestroyed || owner.mDestroyed)
                {
                    mCoroutines.Remove(run);
                    continue;
                }
                // A coroutine whose object is inactive waits here and resumes once the object is
                // active again. Unity instead stops an object's coroutines when the object is
                // deactivated.
                if (!owner.activeInHierarchy || Time.frameCount < run.MinFrame || Time.mTime + WAIT_EPSILON < run.ResumeTime)
                {
                    continue;
                }
                bool goesOn = false;
                try
                {
                    goesOn = Step(run);
                }
                finally
                {
                    if (!goesOn)
                    {
                        mCoroutines.Remove(run);
                    }
                }
            }
        }

        #endregion

        #region Destroy and scene loading

        internal static void RequestDestroy(Object target)
        {
            if (target is not null && !target.mDestroyed)
            {
                mPendingDestroy.Add(target);
            }
        }

        internal static void RequestLevel(string name)
        {
            mPendingLevel = name;
        }

        private static void ProcessDestroys()
        {
            while (mPendingDestroy.Count > 0)
            {
                Object[] batch = mPendingDestroy.ToArray();
                mPendingDestroy.Clear();
                foreach (Object target in batch)
                {
                    if (target.mDestroyed)
                    {
                        continue;
                    }
                    if (target is GameObject gameObject)
                    {
                        DestroyGameObject(gameObject);
                    }
                    else if (target is Transform)
                    {
                        Debug.LogError("Destroying a Transform is not allowed; destroy its game object instead.");
                    }
                    else if (target is Component component)
                    {
                        DestroyComponent(component);
                    }
                    else
                    {
                        target.mDestroyed = true;
                    }
                }
            }
        }

        /// <summary>OnDestroy on each awoken behaviour of the hierarchy, then all of it is gone.</summary>
        private static void DestroyGameObject(GameObject root)
        {
            List<GameObject> doomed = Hierarchy(root);
            foreach (GameObject member in doomed)
            {
                foreach (Component component in member.Components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && behaviour.mAwoken && !behaviour.mDestroyed)
                    {
                        Call(behaviour, LifeCycleOf(behaviour).OnDestroy);
                    }
                }
            }
            foreach (GameObject member in doomed)
            {
                foreach (Component component in member.Components)
                {
                    component.mDestroyed = true;
                }
                member.mDestroyed = true;
            }
            root.transform.SetParent(null);
            mObjects.RemoveAll(gameObject => gameObject.mDestroyed);
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour && behaviour.mAwoken)
            {
                Call(behaviour, LifeCycleOf(behaviour).OnDestroy);
            }
            component.mDestroyed = true;
            component.gameObject.Components.RemoveAll(candidate => ReferenceEquals(candidate, component));
        }

        private static void LoadPendingLevel()
        {
            string level = mPendingLevel;
            mPendingLevel = null;
            Action build;
            if (!mScenes.TryGetValue(level, out build))
            {
                Debug.LogError("Scene '" + level + "' is not registered.");
                return;
            }
            foreach (GameObject gameObject in mObjects.ToArray())
            {
                if (!gameObject.mDestroyed && gameObject.transform.ParentInternal is null && !gameObject.mDontDestroyOnLoad)
                {
                    DestroyGameObject(gameObject);
                }
            }
            ProcessDestroys();
            Application.loadedLevelName = level;
            mBuilding = true;
            try
            {
                build();
            }
            finally
            {
                mBuilding = false;
            }
            foreach (GameObject gameObject in mObjects.ToArray())
            {
                if (!gameObject.mDestroyed)
                {
                    AwakenComponents(gameObject);
                }
            }
        }

        #endregion
    }

    public sealed class WaitForSeconds
    {
        internal readonly float mSeconds;

        /// <summary>Seconds of scaled time.</summary>
        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    #endregion

    #region Application and resources

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        private static string mPersistentDataPath;

        public static string loadedLevelName { get; internal set; } = string.Empty;

        public static bool isEditor
        {
            // Always false in this stub, so code that checks for the editor takes the player's
            // path.
            get { return false; }
        }

        /// <summary>
        /// Settable here, and LocalAreaNetwork until set. In Unity the property is read-only and
        /// reports the device's connection.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The folder is made if missing; PlayerPrefs re-read their file when it changes.</summary>
        public static string persistentDataPath
        {
            // Unity gives a read-only folder chosen by the platform. Here the default is a
            // per-process folder under the system temp path, and the setter can move it.
            get { return mPersistentDataPath ?? (mPersistentDataPath = CreateDirectory(Path.Combine(Path.GetTempPath(), "UnityStandIn-" + Environment.ProcessId))); }
            set { mPersistentDataPath = CreateDirectory(value); }
        }

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            Engine.RequestLevel(name);
        }

        public static void OpenURL(string url)
        {
            // Only logs the URL, whereas Unity opens it in the browser or the matching app.
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Only sets Engine.QuitRequested, and nothing stops, whereas Unity shuts the player
            // down.
            Engine.QuitRequested = true;
        }

        private static string CreateDirectory(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
    }

    public static class Resources
    {
        /// <summary>The asset registered under the path with Engine.RegisterResource, or null.</summary>
        public static Object Load(string path)
        {
            // Unity searches the project's Resources folders. Here only assets given to
            // Engine.RegisterResource are found, and a missing path gives null as in Unity.
            return Engine.LoadResource(path);
        }
    }

    #endregion

    #region Time and input

    public static class Time
    {
        internal static double mTime;

        /// <summary>The frame's step times timeScale.</summary>
        public static float deltaTime { get; private set; }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; private set; }

        internal static void BeginFrame(float step)
        {
            deltaTime = step * timeScale;
            mTime += deltaTime;
            frameCount++;
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Escape is the only key defined here, while Unity's KeyCode covers every key.
        /// </summary>
        Escape,
    }

    public static class Input
    {
        private static bool mPointerDown;
        private static bool mPointerWasDown;
        private static bool mPendingDown;
        private static Vector3 mPendingPosition;
        private static readonly HashSet<KeyCode> mKeysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> mPendingKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return mKeysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 is modelled, driven by Engine.SetPointer. Every other button number
            // gives false here, unlike Unity's right and middle buttons.
            return button == 0 && mPointerDown && !mPointerWasDown;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mPointerDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !mPointerDown && mPointerWasDown;
        }

        internal static void SetPointer(bool down, Vector3 position)
        {
            mPendingDown = down;
            mPendingPosition = position;
        }

        internal static void PressKey(KeyCode key)
        {
            mPendingKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            mPointerWasDown = mPointerDown;
            mPointerDown = mPendingDown;
            mousePosition = mPendingPosition;
            mKeysDown.Clear();
            mKeysDown.UnionWith(mPendingKeys);
            mPendingKeys.Clear();
        }
    }

    #endregion

    #region Screen

    public enum ScreenOrientation
    {
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight,
        AutoRotation,
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 960 by 640 here, whereas Unity's width and height follow the display or window.
        /// Setting orientation below changes neither of them.
        /// </summary>
        public static int width { get; } = 960;
        public static int height { get; } = 640;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        /// <summary>
        /// The autorotate flags and sleepTimeout are only stored here, while Unity applies them to
        /// the device.
        /// </summary>
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static int sleepTimeout { get; set; }
    }

    #endregion

    #region Debug and Random

    public static class Debug
    {
        public static void Log(object message)
        {
            // Log and LogError both write to standard output, the error with a prefix. Unity sends
            // them to its own log and console, marked with their message type.
            Console.Out.WriteLine(Text(message));
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + Text(message));
        }

        /// <summary>
        /// Does nothing here, while in Unity it pauses the editor.
        /// </summary>
        public static void Break()
        {
        }

        private static string Text(object message)
        {
            return message is null ? "Null" : message.ToString();
        }
    }

    public static class Random
    {
        /// <summary>
        /// Only stores the number and no generator reads it, unlike Unity, where setting it reseeds
        /// Random.
        /// </summary>
        public static int seed { get; set; }
    }

    #endregion

    #region PlayerPrefs

    /// <summary>Kept in persistentDataPath/PlayerPrefs.txt, one key=value a line, written at each SetInt.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Only int values exist here, while Unity's PlayerPrefs also hold floats and strings and
        /// offer Save and DeleteKey.
        /// </summary>
        private const string FILE_NAME = "PlayerPrefs.txt";
        private static readonly Dictionary<string, int> mValues = new Dictionary<string, int>();
        private static string mLoadedFrom;

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            Load();
            int value;
            return mValues.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            Load();
            return mValues.ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            Load();
            mValues[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in mValues)
            {
                lines.Add(pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(mLoadedFrom, lines);
        }

        private static void Load()
        {
            string path = Path.Combine(Application.persistentDataPath, FILE_NAME);
            if (path == mLoadedFrom)
            {
                return;
            }
            mLoadedFrom = path;
            mValues.Clear();
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                int split = line.LastIndexOf('=');
                int value;
                if (split > 0 && int.TryParse(line.Substring(split + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    mValues[line.Substring(0, split)] = value;
                }
            }
        }
    }

    #endregion
}
