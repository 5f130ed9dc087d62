// Stand-in for Unity (UnityEngine): the frame loop, coroutines, scene loads and the engine's static
// services (Application, Time, Input, Screen, PlayerPrefs kept on disk, Debug, Resources, SceneManager).
// EngineHost is the host's handle on it: run frames, find any object, reset the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class CoroutineRun
    {
        public MonoBehaviour mOwner;
        public IEnumerator mRoutine;
        public object mWait;
        public double mResumeAt;
        public int mFrame;
        public bool mIsDone;
    }

    public static class EngineHost
    {
        /// <summary>Game time that passes each frame.</summary>
        public const float FRAME_TIME = 0.02f;

        internal static readonly List<GameObject> mObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> mBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> mDestroyQueue = new List<Object>();
        private static readonly List<CoroutineRun> mRoutines = new List<CoroutineRun>();
        private static readonly List<Tuple<double, Action>> mLater = new List<Tuple<double, Action>>();
        internal static double mTime;
        private static int mFrame;
        private static string mPendingScene;

        /// <summary>The scenes that can be loaded (the build's list); a load of any other is refused.</summary>
        public static readonly HashSet<string> Scenes = new HashSet<string>();

        /// <summary>What the phone, the ads and the other stand-ins were asked to show, in order.</summary>
        public static readonly List<string> Printed = new List<string>();

        /// <summary>Errors and exceptions the engine logged, as Unity's console would show them.</summary>
        public static readonly List<string> Errors = new List<string>();

        public static bool HasQuit { get; internal set; }

        public static void Print(string aText)
        {
            Printed.Add(aText);
            Console.WriteLine(aText);
        }

        public static void RunFrames(int aCount)
        {
            for (int i = 0; i < aCount && !HasQuit; i++)
            {
                RunFrame();
            }
        }

        public static void RunSeconds(float aSeconds)
        {
            RunFrames((int)Math.Ceiling(aSeconds / FRAME_TIME - 0.0001));
        }

        /// <summary>Runs one frame with the back key held.</summary>
        public static void PressBack()
        {
            Input.mHeld.Add(KeyCode.Escape);
            Input.mDown.Add(KeyCode.Escape);
            RunFrame();
            Input.mHeld.Clear();
            Input.mDown.Clear();
        }

        /// <summary>An object of that name, active ones first, else an inactive one; null when there is none.</summary>
        public static GameObject FindAny(string aName)
        {
            return mObjects.Find(delegate (GameObject o) { return o.name == aName && o.activeInHierarchy; })
                ?? mObjects.Find(delegate (GameObject o) { return o.name == aName; });
        }

        public static void Reset()
        {
            foreach (GameObject gameObject in mObjects.ToArray())
            {
                DestroyNow(gameObject);
            }
            mObjects.Clear();
            mBehaviours.Clear();
            mRoutines.Clear();
            mLater.Clear();
            mDestroyQueue.Clear();
            mPendingScene = null;
            mTime = 0;
            mFrame = 0;
            Scenes.Clear();
            Printed.Clear();
            Errors.Clear();
            HasQuit = false;
            PlayerPrefs.mValues = null;
            Input.mHeld.Clear();
            Input.mDown.Clear();
            Input.mousePosition = Vector3.zero;
            Application.mPersistentDataPath = null;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Screen.orientation = ScreenOrientation.Portrait;
            SceneManager.sceneLoaded = null;
        }

        public static void RunFrame()
        {
            mFrame++;
            mTime += FRAME_TIME;
            for (int i = 0; i < mBehaviours.Count; i++)
            {
                MonoBehaviour behaviour = mBehaviours[i];
                if (!behaviour.mIsStarted && IsLive(behaviour))
                {
                    behaviour.mIsStarted = true;
                    CallMessage(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in mBehaviours.ToArray())
            {
                if (behaviour.mIsStarted && IsLive(behaviour))
                {
                    // After Update this frame sends no LateUpdate or FixedUpdate, unlike Unity.
                    CallMessage(behaviour, "Update");
                }
            }
            StepRoutines(false);
            foreach (Tuple<double, Action> later in mLater.FindAll(delegate (Tuple<double, Action> l) { return mTime + 0.000001 >= l.Item1; }))
            {
                mLater.Remove(later);
                later.Item2();
            }
            StepRoutines(true);
            foreach (Object aObject in mDestroyQueue.ToArray())
            {
                DestroyNow(aObject);
            }
            mDestroyQueue.Clear();
            if (mPendingScene != null)
            {
                string scene = mPendingScene;
                mPendingScene = null;
                LoadPendingScene(scene);
            }
        }

        private static bool IsLive(MonoBehaviour aBehaviour)
        {
            return !aBehaviour.mIsDestroyed && aBehaviour.enabled && aBehaviour.gameObject.activeInHierarchy;
        }

        internal static List<MonoBehaviour> LiveBehaviours() { return mBehaviours.FindAll(IsLive); }

        /// <summary>Those of the scripts that were live and no longer are get OnDisable.</summary>
        internal static void TellDisabled(List<MonoBehaviour> aWereLive)
        {
            foreach (MonoBehaviour behaviour in aWereLive)
            {
                if (!IsLive(behaviour))
                {
                    CallMessage(behaviour, "OnDisable");
                }
            }
        }

        internal static void CallMessage(MonoBehaviour aBehaviour, string aMessage)
        {
            MethodInfo method = null;
            for (Type t = aBehaviour.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethod(aMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            try
            {
                if (method != null)
                {
                    // The return value is dropped, so an IEnumerator Start is not run as a
                    // coroutine, unlike Unity, which starts it.
                    method.Invoke(aBehaviour, null);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Runs the action in the first frame once that much game time has passed: a stand-in's answer that takes a while.</summary>
        internal static void After(float aSeconds, Action aAction)
        {
            mLater.Add(Tuple.Create(mTime + aSeconds, aAction));
        }

        internal static GameObject FindOrCreate(string aKey, Predicate<GameObject> aMatch, Action<GameObject> aInit)
        {
            bool isAny = false;
            foreach (GameObject gameObject in mObjects)
            {
                if (aMatch(gameObject))
                {
                    if (gameObject.activeInHierarchy)
                    {
                        return gameObject;
                    }
                    isAny = true;
                }
            }
            if (isAny)
            {
                return null;
            }
            GameObject created = new GameObject(aKey);
            aInit(created);
            return created;
        }

        internal static void DestroyNow(Object aObject)
        {
            if (aObject.mIsDestroyed)
            {
                return;
            }
            List<MonoBehaviour> live = LiveBehaviours();
            aObject.mIsDestroyed = true;
            if (aObject is GameObject)
            {
                GameObject gameObject = (GameObject)aObject;
                foreach (Transform child in gameObject.transform.mChildren.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component component in gameObject.mComponents)
                {
                    component.mIsDestroyed = true;
                }
                TellDestroyed(live, gameObject.GetComponents<MonoBehaviour>());
                mBehaviours.RemoveAll(delegate (MonoBehaviour b) { return ReferenceEquals(b.mGameObject, gameObject); });
                mObjects.Remove(gameObject);
                gameObject.transform.parent = null;
            }
            else if (aObject is Component && !ReferenceEquals(((Component)aObject).mGameObject, null))
            {
                if (aObject is MonoBehaviour)
                {
                    TellDestroyed(live, new[] { (MonoBehaviour)aObject });
                }
                ((Component)aObject).mGameObject.mComponents.Remove((Component)aObject);
                mBehaviours.Remove(aObject as MonoBehaviour);
            }
        }

        /// <summary>As in Unity, a destroyed script gets OnDisable when it was live, then OnDestroy.</summary>
        private static void TellDestroyed(List<MonoBehaviour> aWereLive, MonoBehaviour[] aBehaviours)
        {
            TellDisabled(aWereLive.FindAll(delegate (MonoBehaviour b) { return Array.IndexOf(aBehaviours, b) >= 0; }));
            foreach (MonoBehaviour behaviour in aBehaviours)
            {
                CallMessage(behaviour, "OnDestroy");
            }
        }

        internal static void RequestScene(string aName)
        {
            mPendingScene = aName;
        }

        private static void LoadPendingScene(string aName)
        {
            // With an empty Scenes set any name loads, whereas Unity never loads a scene missing
            // from the build list.
            if (Scenes.Count > 0 && !Scenes.Contains(aName))
            {
                Debug.LogError("Scene '" + aName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            // A load only destroys the objects whose root is not kept; no objects of the new scene
            // are made, unlike Unity.
            foreach (GameObject gameObject in mObjects.ToArray())
            {
                Transform root = gameObject.transform;
                while (!ReferenceEquals(root.parent, null))
                {
                    root = root.parent;
                }
                if (!root.gameObject.mIsKept)
                {
                    DestroyNow(gameObject);
                }
            }
            if (SceneManager.sceneLoaded != null)
            {
                SceneManager.sceneLoaded(new Scene(aName), LoadSceneMode.Single);
            }
        }

        internal static void StartRoutine(MonoBehaviour aOwner, IEnumerator aRoutine)
        {
            CoroutineRun run = new CoroutineRun { mOwner = aOwner, mRoutine = aRoutine };
            Advance(run);
            if (!run.mIsDone)
            {
                mRoutines.Add(run);
            }
        }

        internal static void StopRoutine(MonoBehaviour aOwner, IEnumerator aRoutine)
        {
            foreach (CoroutineRun run in mRoutines)
            {
                if (run.mOwner == (object)aOwner && run.mRoutine == aRoutine)
                {
                    run.mIsDone = true;
                }
            }
        }

        /// <summary>Moves on the coroutines that are due; as in Unity, one ends once its object is destroyed or inactive.</summary>
        private static void StepRoutines(bool aIsEndOfFrame)
        {
            foreach (CoroutineRun run in mRoutines.ToArray())
            {
                if (run.mOwner.mIsDestroyed || !run.mOwner.gameObject.activeInHierarchy)
                {
                    run.mIsDone = true;
                }
                if (!run.mIsDone && IsReady(run, aIsEndOfFrame))
                {
                    Advance(run);
                }
            }
            mRoutines.RemoveAll(delegate (CoroutineRun r) { return r.mIsDone; });
        }

        private static bool IsReady(CoroutineRun aRun, bool aIsEndOfFrame)
        {
            if (aRun.mWait is WaitForEndOfFrame)
            {
                return aIsEndOfFrame;
            }
            if (aIsEndOfFrame || aRun.mFrame == mFrame)
            {
                return false;
            }
            if (aRun.mWait is WaitForSeconds)
            {
                return mTime + 0.000001 >= aRun.mResumeAt;
            }
            if (aRun.mWait is WWW)
            {
                return ((WWW)aRun.mWait).WaitUntilDone();
            }
            // Anything else yielded, a nested coroutine or IEnumerator included, resumes the next
            // frame without waiting for it, unlike Unity, which waits until the nested coroutine
            // ends.
            return true;
        }

        private static void Advance(CoroutineRun aRun)
        {
            aRun.mFrame = mFrame;
            try
            {
                aRun.mIsDone = !aRun.mRoutine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                aRun.mIsDone = true;
            }
            if (!aRun.mIsDone)
            {
                aRun.mWait = aRun.mRoutine.Current;
                if (aRun.mWait is WaitForSeconds)
                {
                    aRun.mResumeAt = mTime + ((WaitForSeconds)aRun.mWait).mSeconds;
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get { return (float)EngineHost.mTime; } }
        /// <summary>
        /// deltaTime is always 0.02 and time grows by that much each frame, unlike Unity, where
        /// both follow the real frame time.
        /// </summary>
        public static float deltaTime { get { return EngineHost.FRAME_TIME; } }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> mHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> mDown = new HashSet<KeyCode>();

        /// <summary>Set by the host.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode aKey) { return mHeld.Contains(aKey); }
        public static bool GetKeyDown(KeyCode aKey) { return mDown.Contains(aKey); }
    }

    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080x1920 and does not swap when the orientation is set to
        /// landscape, unlike a Unity device screen.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static ScreenOrientation orientation { get; set; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        internal static string mPersistentDataPath;

        /// <summary>UNITY_PERSISTENT_DATA_PATH when given, else a new folder under the temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (mPersistentDataPath == null)
                {
                    string setting = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    // Without the variable each reset gives a new empty temp folder, so files
                    // written before are not seen again, unlike Unity's fixed path for one app.
                    mPersistentDataPath = string.IsNullOrEmpty(setting) ? Path.Combine(Path.GetTempPath(), "unity-" + Guid.NewGuid().ToString("N")) : setting;
                    Directory.CreateDirectory(mPersistentDataPath);
                }
                return mPersistentDataPath;
            }
        }

        /// <summary>Reachable unless the host sets it otherwise.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static bool isEditor { get { return false; } }

        public static void LoadLevel(string aName) { SceneManager.LoadScene(aName); }

        /// <summary>
        /// Quit only sets HasQuit, which stops RunFrames; a direct call to RunFrame still runs a
        /// frame.
        /// </summary>
        public static void Quit() { EngineHost.HasQuit = true; }
    }

    /// <summary>Kept as JSON in one file in the app's storage: read on first use, written on each set.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> mValues;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (mValues == null)
                {
                    mValues = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
                        {
                            mValues[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? (object)pair.Value.GetInt32() : pair.Value.GetString();
                        }
                    }
                }
                return mValues;
            }
        }

        private static void Set(string aKey, object aValue)
        {
            Values[aKey] = aValue;
            // Each set writes the whole file at once, whereas Unity writes its prefs on Save or at
            // quit.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(mValues));
        }

        public static int GetInt(string aKey, int aDefault) { object v; return Values.TryGetValue(aKey, out v) && v is int ? (int)v : aDefault; }
        public static void SetInt(string aKey, int aValue) { Set(aKey, aValue); }
        public static string GetString(string aKey, string aDefault) { object v; return Values.TryGetValue(aKey, out v) && v is string ? (string)v : aDefault; }
        public static void SetString(string aKey, string aValue) { Set(aKey, aValue); }
    }

    public static class Debug
    {
        /// <summary>Written to standard error only when UNITY_LOG is set.</summary>
        public static void Log(object aMessage)
        {
            // Log writes nothing unless UNITY_LOG is set and never goes into Errors, unlike Unity,
            // whose console always shows it.
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_LOG")))
            {
                Console.Error.WriteLine(aMessage);
            }
        }

        public static void LogError(object aMessage)
        {
            EngineHost.Errors.Add(aMessage + string.Empty);
            Console.Error.WriteLine("error: " + aMessage);
        }

        public static void LogException(Exception aException)
        {
            EngineHost.Errors.Add(aException.ToString());
            Console.Error.WriteLine("exception: " + aException);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The assets are not here: a prefab is an empty object outside the scene, an animation a
        /// blank controller, anything else a blank 420x420 picture.
        /// </summary>
        public static Object Load(string aPath)
        {
            string name = Path.GetFileName(aPath);
            // Load never returns null: a path that names no asset still gives a blank object,
            // unlike Unity, which returns null there.
            if (aPath.StartsWith("prefebs/"))
            {
                return new GameObject(name, false);
            }
            if (aPath.StartsWith("animations/"))
            {
                return new RuntimeAnimatorController { name = name };
            }
            return new Texture2D(420, 420) { name = name };
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        private readonly string mName;
        public Scene(string aName) { mName = aName; }
        public string name { get { return mName; } }
    }

    public static class SceneManager
    {
        public static UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string aName) { EngineHost.RequestScene(aName); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
