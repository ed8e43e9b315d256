// Stand-in for the Unity player's loop, and the host's side of it (not Unity API): scenes are
// registered and loaded, frames run at 60 a second with fixed steps of 0.02 s of scaled time, and
// the host feeds taps, keys, the pointer and focus changes. Each frame: Start, FixedUpdate with the
// 2D trigger step, Update, Invoke, coroutines, tweens, animators, then a requested scene load.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal const float FrameTime = 1f / 60;
        internal const float FixedTime = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static bool building;
        internal static int? sceneToLoad;
        internal static int frame;
        internal static bool inFixedStep, tapped;
        internal static KeyCode? keyDown;
        internal static Vector3 mousePosition;
        internal static float time, unscaledTime, fixedTime, timeScale = 1;
        public static bool quitRequested { get; internal set; }
        public static IReadOnlyList<GameObject> Objects => objects;

        // A fresh engine: no objects, time at zero, PlayerPrefs read from the file (none: empty).
        public static void Reset(string prefsFile = null)
        {
            foreach (var script in Live())
            {
                script.Send("OnDisable");
            }
            objects.Clear();
            scripts.Clear();
            scenes.Clear();
            touching.Clear();
            sceneToLoad = null;
            frame = 0;
            time = unscaledTime = fixedTime = 0;
            timeScale = 1;
            tapped = quitRequested = false;
            keyDown = null;
            Random.InitState(1);
            DG.Tweening.DOTween.tweens.Clear();
            Social.Reset();
            Unity.Notifications.Android.AndroidNotificationCenter.Reset();
            PlayerPrefs.Load(prefsFile);
        }

        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        public static void LoadScene(int index)
        {
            // Objects left behind get only OnDisable here; Unity also sends OnDestroy to each
            // script on a destroyed object.
            foreach (var script in Live().Where(s => !s.transform.root.gameObject.keptOnLoad))
            {
                script.Send("OnDisable");
            }
            objects.RemoveAll(g => !g.transform.root.gameObject.keptOnLoad);
            scripts.RemoveAll(s => !s.transform.root.gameObject.keptOnLoad);
            building = true;
            scenes[index]();
            building = false;
            foreach (var script in scripts.Where(s => !s.awoken && s.gameObject.activeInHierarchy).ToList())
            {
                Wake(script);
            }
            foreach (var animator in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Animator>()))
            {
                animator.Play(animator.entryState);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime) && !quitRequested; i++)
            {
                Frame();
            }
        }

        public static void Tap()
        {
            tapped = true;
            Frame();
        }

        public static void Key(KeyCode key)
        {
            keyDown = key;
            Frame();
        }

        public static void Mouse(float x, float y) => mousePosition = new Vector3(x, y, 0);

        public static void Focus(bool hasFocus)
        {
            foreach (var message in hasFocus ? new[] { "OnApplicationPause", "OnApplicationFocus" } : new[] { "OnApplicationFocus", "OnApplicationPause" })
            {
                foreach (var script in Live())
                {
                    script.Send(message, message == "OnApplicationFocus" ? hasFocus : !hasFocus);
                }
            }
        }

        public static void Frame()
        {
            frame++;
            unscaledTime += FrameTime;
            time += FrameTime * timeScale;
            foreach (var script in Live().Where(s => !s.started))
            {
                script.started = true;
                script.Send("Start");
            }
            while (fixedTime + FixedTime <= time + 0.0001f)
            {
                fixedTime += FixedTime;
                inFixedStep = true;
                foreach (var script in Live().Where(s => s.started))
                {
                    script.Send("FixedUpdate");
                }
                inFixedStep = false;
                Physics();
            }
            foreach (var script in Live().Where(s => s.started))
            {
                script.Send("Update");
            }
            foreach (var script in scripts.ToList())
            {
                foreach (var invoke in script.invokes.Where(i => i.time <= time).ToList())
                {
                    int index = script.invokes.IndexOf(invoke);
                    if (index < 0)
                    {
                        continue;
                    }
                    if (invoke.rate > 0)
                    {
                        script.invokes[index] = (invoke.method, invoke.time + invoke.rate, invoke.rate);
                    }
                    else
                    {
                        script.invokes.RemoveAt(index);
                    }
                    script.Send(invoke.method);
                }
            }
            foreach (var script in scripts.ToList())
            {
                foreach (var coroutine in script.coroutines.ToList())
                {
                    if (script.coroutines.Contains(coroutine) && frame >= coroutine.resumeFrame && time >= coroutine.resumeTime)
                    {
                        Step(script, coroutine);
                    }
                }
            }
            DG.Tweening.DOTween.Update(Time.deltaTime);
            foreach (var animator in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Animator>()).ToList())
            {
                animator.Advance();
            }
            tapped = false;
            keyDown = null;
            if (sceneToLoad is int scene)
            {
                sceneToLoad = null;
                LoadScene(scene);
            }
        }

        static IEnumerable<MonoBehaviour> Live() => scripts.Where(s => s.awoken && s.enabled && s.gameObject.activeInHierarchy).ToList();

        internal static void Step(MonoBehaviour script, Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                script.coroutines.Remove(coroutine);
                return;
            }
            coroutine.resumeFrame = frame + 1;
            coroutine.resumeTime = coroutine.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        internal static void Added(MonoBehaviour script)
        {
            scripts.Add(script);
            if (!building && script.gameObject.activeInHierarchy)
            {
                Wake(script);
            }
        }

        internal static void Created(GameObject root)
        {
            foreach (var g in root.Tree())
            {
                objects.Add(g);
                scripts.AddRange(g.GetComponents<MonoBehaviour>());
            }
            if (!building && root.activeInHierarchy)
            {
                ActiveChanged(root, true);
            }
        }

        static void Wake(MonoBehaviour script)
        {
            if (!script.awoken)
            {
                script.awoken = true;
                script.Send("Awake");
            }
            if (script.enabled)
            {
                script.Send("OnEnable");
            }
        }

        // Awake and OnEnable for what has just become active, OnDisable for what has just stopped.
        internal static void ActiveChanged(GameObject root, bool nowActive)
        {
            if (building)
            {
                return;
            }
            foreach (var g in root.Tree().Where(g => nowActive ? g.activeInHierarchy : g == root || WasActiveUnder(g, root)).ToList())
            {
                foreach (var component in g.components.ToList())
                {
                    if (component is MonoBehaviour script)
                    {
                        if (nowActive)
                        {
                            Wake(script);
                        }
                        else if (script.awoken)
                        {
                            script.coroutines.Clear();
                            if (script.enabled)
                            {
                                script.Send("OnDisable");
                            }
                        }
                    }
                    else if (component is Animator animator && nowActive)
                    {
                        animator.Play(animator.entryState);
                    }
                }
            }
        }

        static bool WasActiveUnder(GameObject g, GameObject root) => g.activeSelf && (g.transform.parent.gameObject == root || WasActiveUnder(g.transform.parent.gameObject, root));

        // Trigger messages for pairs of active, enabled boxes that begin or stop overlapping. A pair
        // that ends because one side was switched off ends without a message.
        static void Physics()
        {
            var boxes = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider2D>()).Where(b => b.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // Any two enabled boxes on different objects count, with no trigger flag and
                    // no Rigidbody2D needed; Unity sends trigger messages only when one collider
                    // of the pair is a trigger and at least one of them has a Rigidbody2D.
                    if (boxes[i].gameObject != boxes[j].gameObject && boxes[i].Overlaps(boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            var begun = now.Except(touching).ToList();
            var ended = touching.Except(now).Where(p => boxes.Contains(p.Item1) && boxes.Contains(p.Item2)).ToList();
            touching = now;
            foreach (var (a, b) in begun)
            {
                Trigger("OnTriggerEnter2D", a, b);
            }
            foreach (var (a, b) in ended)
            {
                Trigger("OnTriggerExit2D", a, b);
            }
        }

        static void Trigger(string message, BoxCollider2D a, BoxCollider2D b)
        {
            if (a.gameObject.activeInHierarchy)
            {
                a.gameObject.SendMessage(message, b);
            }
            if (b.gameObject.activeInHierarchy)
            {
                b.gameObject.SendMessage(message, a);
            }
        }
    }
}
