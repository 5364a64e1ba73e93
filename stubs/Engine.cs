// The host's part of the Unity stand-in (not a Unity type): the example and the tests call it to
// load a scene and run frames, and read from it what the device was asked to do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class Engine
    {
        public static string[] scenes = new string[0];
        // Links opened, ads shown, scores reported, Android calls and quits, in order.
        public static readonly List<string> events = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<(GameObject obj, float due)> destroys = new List<(GameObject, float)>();
        internal static readonly List<UnityEngine.Coroutine> coroutines = new List<UnityEngine.Coroutine>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static int pendingScene = -1;
        internal static Scene activeScene;
        static int frameCount;

        // A fresh engine: no objects, empty PlayerPrefs, time at 0 and running, no ad ready.
        public static void Reset(params string[] sceneNames)
        {
            scenes = sceneNames;
            events.Clear();
            objects.Clear();
            kept.Clear();
            destroys.Clear();
            coroutines.Clear();
            loads.Clear();
            pendingScene = -1;
            activeScene = new Scene();
            frameCount = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            PlayerPrefs.DeleteAll();
            SceneManager.ClearListeners();
            AndroidJavaClass.currentActivity = new AndroidJavaObject("currentActivity");
            UnityEngine.Advertisements.Advertisement.ready = false;
            Heyzap.HZIncentivizedAd.available = false;
            admob.Admob.Instance().interstitialReady = false;
            admob.Admob.Instance().rewardedVideoReady = false;
            AppLovin.ready = false;
        }

        public static void Record(string text)
        {
            events.Add(text);
        }

        // Switches to the scene now, as Unity does at launch: the old scene's objects go and
        // SceneManager.sceneLoaded lets the host make the new scene's objects.
        public static void LoadScene(int buildIndex)
        {
            pendingScene = -1;
            loads.Clear();
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && !kept.Contains(o)).ToList())
            {
                DestroyNow(root);
            }
            activeScene = new Scene { buildIndex = buildIndex, name = scenes[buildIndex] };
            SceneManager.Loaded(activeScene);
        }

        public static void Frame(float step = 0.02f)
        {
            frameCount++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = Active();
            // Awake waits for the next frame here; Unity calls it as soon as the object is made or
            // activated.
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in Active().Where(b => b.awoken && !b.started && b.enabled))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Active().Where(b => b.started && b.enabled))
            {
                Call(behaviour, "Update");
            }
            // FixedUpdate runs once per frame after Update and is skipped while time is paused;
            // Unity runs it on its own fixed step, before Update and any number of times per
            // frame.
            if (Time.timeScale > 0f)
            {
                foreach (MonoBehaviour behaviour in Active().Where(b => b.started && b.enabled))
                {
                    Call(behaviour, "FixedUpdate");
                }
            }
            foreach (UnityEngine.Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.owner.gameObject != null && coroutine.owner.gameObject.destroyed)
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutine.frame < frameCount && Time.time >= coroutine.resumeAt && coroutines.Contains(coroutine))
                {
                    Step(coroutine);
                }
            }
            foreach (AsyncOperation operation in loads.ToList())
            {
                // An async load gains 0.1 per frame and, on reaching 0.9 after nine frames,
                // switches the scene at that frame's end.
                operation.progress = Math.Min(0.9f, operation.progress + 0.1f);
                if (operation.progress >= 0.9f)
                {
                    loads.Remove(operation);
                    pendingScene = operation.sceneBuildIndex;
                }
            }
            foreach (var destroy in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(destroy);
                DestroyNow(destroy.obj);
            }
            if (pendingScene >= 0)
            {
                LoadScene(pendingScene);
            }
        }

        // Runs frames for the given unscaled seconds.
        public static void Run(float seconds, float step = 0.02f)
        {
            // 0.5 seconds at 0.02 is 25 frames; with timeScale 0 the frames still run but game
            // time stays still.
            for (int i = (int)Math.Round(seconds / step); i > 0; i--)
            {
                Frame(step);
            }
        }

        internal static UnityEngine.Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            UnityEngine.Coroutine coroutine = new UnityEngine.Coroutine { owner = owner, routine = routine };
            Step(coroutine);
            return coroutine;
        }

        static void Step(UnityEngine.Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.resumeAt = Time.time + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
            coroutine.frame = frameCount;
            if (!coroutines.Contains(coroutine))
            {
                coroutines.Add(coroutine);
            }
        }

        // Lifecycle and message methods are found by name, public or private, as Unity does.
        internal static void Call(object target, string methodName, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && method.GetParameters().Length == args.Length)
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }

        static List<MonoBehaviour> Active()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed).ToList();
        }

        static void DestroyNow(GameObject obj)
        {
            obj.transform.parent = null;
            MarkDestroyed(obj);
        }

        static void MarkDestroyed(GameObject obj)
        {
            obj.destroyed = true;
            objects.Remove(obj);
            kept.Remove(obj);
            foreach (Component component in obj.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in obj.transform)
            {
                MarkDestroyed(child.gameObject);
            }
        }
    }
}
