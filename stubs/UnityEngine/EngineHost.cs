// Stand-in for the Unity player loop, scene management, time, screen, input and application
// services. EngineHost is the host's part (not Unity API): whoever plays the host calls Frame()
// and builds each scene's objects in code when SceneManager.sceneLoaded reports it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly HashSet<int> s_LoadedScenes = new HashSet<int> { 0 };
        internal static readonly List<AsyncOperation> s_SceneOperations = new List<AsyncOperation>();
        internal static int s_SceneForNewObjects = 0;

        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>One frame in Unity's order: scene operations, physics, Start, Update, coroutines
        /// and invokes, LateUpdate, then the end-of-frame destroys.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            // deltaTime is whatever the caller passes, 1/60 s by default, where Unity measures
            // real frame time.
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            RunSceneOperations();
            foreach (GameObject go in s_Objects.ToArray())
                foreach (AudioSource source in go.GetComponents<AudioSource>()) source.Advance(deltaTime);
            Physics2D.Simulate(deltaTime);
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (!mb.m_Started) { mb.m_Started = true; mb.SendMessageIfPresent("Start"); }
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (mb.m_Started && mb.isActiveAndEnabled && !mb.m_Destroyed) mb.SendMessageIfPresent("Update");
            foreach (MonoBehaviour mb in AllBehaviours())
            {
                foreach (Coroutine c in mb.m_Coroutines.ToArray())
                    if (!mb.m_Destroyed) Step(c);
                mb.m_Coroutines.RemoveAll(c => c.m_Done);
                foreach (KeyValuePair<string, float> invoke in mb.m_Invokes.ToArray())
                    if (Time.time >= invoke.Value && !mb.m_Destroyed && mb.m_Invokes.Remove(invoke)) mb.SendMessageIfPresent(invoke.Key);
            }
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (mb.m_Started && mb.isActiveAndEnabled && !mb.m_Destroyed) mb.SendMessageIfPresent("LateUpdate");
            foreach (Object o in s_PendingDestroy.ToArray()) o.DestroyNow();
            s_PendingDestroy.Clear();
        }

        /// <summary>Destroys every object, unloads every scene and clears time, touches and URLs.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray()) go.DestroyNow();
            s_Objects.Clear();
            s_PendingDestroy.Clear();
            s_LoadedScenes.Clear();
            s_LoadedScenes.Add(0);
            s_SceneOperations.Clear();
            s_SceneForNewObjects = 0;
            SceneManager.ClearHandlers();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            Input.SetTouches();
            OpenedUrls.Clear();
        }

        static List<MonoBehaviour> AllBehaviours()
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects.ToArray())
                foreach (Component c in go.m_Components)
                    if (c is MonoBehaviour mb && !mb.m_Destroyed) all.Add(mb);
            return all;
        }
        static List<MonoBehaviour> ActiveBehaviours()
        {
            return AllBehaviours().FindAll(mb => mb.m_Awoken && mb.isActiveAndEnabled);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
        }

        /// <summary>Runs Awake/OnEnable or OnDisable for an object whose place in an active hierarchy changed.</summary>
        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (wasActive == isActive) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    if (isActive) mb.RunAwakeAndEnable();
                    else
                    {
                        if (mb.enabled && mb.m_Awoken) mb.SendMessageIfPresent("OnDisable");
                        mb.StopAllCoroutines();
                    }
                }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, wasActive);
        }

        /// <summary>Resumes a coroutine once what it yielded is through: null, the next frame; an
        /// AsyncOperation (a scene load, an asset bundle request), once it is done.</summary>
        internal static void Step(Coroutine c)
        {
            if (c.m_Done) return;
            if (c.m_Waiting is AsyncOperation op && !op.isDone) return;
            if (c.m_Waiting == (object)c && Time.frameCount <= c.m_YieldFrame) return;
            if (!c.m_Routine.MoveNext()) { c.m_Done = true; return; }
            c.m_YieldFrame = Time.frameCount;
            // Any other yielded value, such as a wait instruction, resumes on the next frame with
            // no waiting of its own, unlike Unity.
            c.m_Waiting = c.m_Routine.Current ?? c;
        }

        static void RunSceneOperations()
        {
            foreach (AsyncOperation op in s_SceneOperations.ToArray())
            {
                if (op.m_Unload)
                {
                    s_SceneOperations.Remove(op);
                    foreach (GameObject go in s_Objects.ToArray())
                        if (go.m_Scene == op.m_BuildIndex && go.transform.parent == null) go.DestroyNow();
                    s_LoadedScenes.Remove(op.m_BuildIndex);
                    op.Complete();
                    SceneManager.RaiseUnloaded(new Scene(op.m_BuildIndex));
                }
                else if (op.progress < 0.9f) op.progress = 0.9f;
                else if (op.allowSceneActivation)
                {
                    s_SceneOperations.Remove(op);
                    s_LoadedScenes.Add(op.m_BuildIndex);
                    op.Complete();
                    s_SceneForNewObjects = op.m_BuildIndex;
                    try { SceneManager.RaiseLoaded(new Scene(op.m_BuildIndex), LoadSceneMode.Additive); }
                    finally { s_SceneForNewObjects = 0; }
                }
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int m_BuildIndex;
        internal bool m_Unload;
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
        internal void Complete() { progress = 1f; isDone = true; }
    }

    public class YieldInstruction { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values, where Unity reports the device's screen; SetResolution ignores fullscreen.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static float dpi { get; private set; } = 326f;
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Application
    {
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// Only records the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Console.WriteLine(message); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] s_Touches = new Touch[0];
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        /// <summary>Host's part: the touches that the device reports from now on.</summary>
        public static void SetTouches(params Touch[] touches) { s_Touches = touches; }
    }

    namespace Events
    {
        public delegate void UnityAction();
        public delegate void UnityAction<T0>(T0 arg0);
        public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public Scene(int buildIndex) { this.buildIndex = buildIndex; }
        public int buildIndex { get; }
        public bool isLoaded { get { return EngineHost.s_LoadedScenes.Contains(buildIndex); } }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode) { sceneLoaded?.Invoke(scene, mode); }
        internal static void RaiseUnloaded(Scene scene) { sceneUnloaded?.Invoke(scene); }
        internal static void ClearHandlers() { sceneLoaded = null; sceneUnloaded = null; }

        public static Scene GetSceneByBuildIndex(int buildIndex) { return new Scene(buildIndex); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            // mode is ignored and sceneLoaded always reports Additive, so other scenes stay
            // loaded, unlike Unity, where Single unloads them.
            AsyncOperation op = new AsyncOperation { m_BuildIndex = sceneBuildIndex };
            EngineHost.s_SceneOperations.Add(op);
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation { m_BuildIndex = sceneBuildIndex, m_Unload = true };
            EngineHost.s_SceneOperations.Add(op);
            return op;
        }
    }
}
