// Stand-in only: the engine's loop, which the example and the tests call where the Unity player would run
// the game. Game time is simulated: each frame advances a fixed step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 0.05f;
        public static int frame { get; private set; }
        public static double time { get; private set; }
        public static readonly List<string> output = new List<string>();
        // The host's own lines for the dump (the game's components it knows).
        public static Func<Component, string> describe;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(Object obj, double at)> doomed = new List<(Object, double)>();
        internal static KeyCode? pressed;
        static KeyCode? nextPress;
        internal static string sceneToLoad, activeScene;

        public static void Print(string line)
        {
            output.Add(line);
            Console.WriteLine(line);
        }

        // Destroys every object and resets every stand-in, then reads the PlayerPrefs file.
        public static void Reset(string prefsFile)
        {
            foreach (var g in objects.ToArray()) Remove(g);
            objects = new List<GameObject>();
            coroutines = new List<Coroutine>();
            doomed = new List<(Object, double)>();
            output.Clear();
            frame = 0;
            time = 0;
            pressed = nextPress = null;
            sceneToLoad = activeScene = null;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.quitting = false;
            Firebase.Analytics.FirebaseAnalytics.events.Clear();
            Advertisements.Advertisement.ready.Clear();
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
            PhotonNetwork.Reset();
            SceneManager.Clear();
            PlayerPrefs.Open(prefsFile);
        }

        public static void Frame()
        {
            frame++;
            time = frame * (double)step;
            pressed = nextPress;
            nextPress = null;
            PhotonNetwork.Tick();
            foreach (var b in Behaviours())
                if (!b.started && b.gameObject.live) { b.started = true; Call(b, "Start"); }
            foreach (var b in Behaviours())
                if (b.started && b.gameObject.live) Call(b, "Update");
            foreach (var c in coroutines.ToArray())
                if (!c.done && frame >= c.resumeFrame && time >= c.resumeAt && (c.waitingOn == null || c.waitingOn.done)) Resume(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var d in doomed.Where(d => d.at <= time + 1e-4).ToArray())
            {
                doomed.Remove(d);
                Remove(d.obj);
            }
            if (sceneToLoad != null) LoadScene();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0 && !Application.quitting; i--) Frame();
        }

        public static void Press(KeyCode key) { nextPress = key; }

        // A mouse press reaches OnMouseDown only through an enabled Collider2D.
        public static bool Tap(string objectName)
        {
            var g = Live().FirstOrDefault(o => o.name == objectName);
            // A 3D Collider does not count here, though Unity also sends OnMouseDown through one.
            if (g?.GetComponent<Collider2D>() is not { enabled: true }) return false;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToArray()) Call(b, "OnMouseDown");
            return true;
        }

        public static string Dump()
        {
            var text = new StringBuilder("Scene " + activeScene + "\n");
            foreach (var g in Live())
            {
                var parts = g.components.Select(c => describe?.Invoke(c) ?? Describe(c)).Where(s => s != null).ToArray();
                text.AppendLine("  " + g.name + (parts.Length > 0 ? ": " + string.Join(", ", parts) : ""));
            }
            return text.ToString();
        }

        static string Describe(Component c) => c switch
        {
            TMPro.TMP_Text t => "\"" + t.text + "\"",
            TMPro.TMP_InputField f => "field \"" + f.text + "\"" + (f.interactable ? "" : " locked"),
            Text t => "\"" + t.text + "\"",
            TextMesh t => "\"" + t.text + "\"",
            Image i => "sprite " + i.sprite?.name,
            SpriteRenderer r => "sprite " + r.sprite?.name,
            Button b => b.interactable ? "enabled" : "disabled",
            Toggle t => t.isOn ? "on" : "off",
            Animator a => "animator " + a.state + " speed " + a.speed,
            Animation a => a.isPlaying ? "animation playing" : null,
            ParticleSystem p => p.isPlaying ? "particles playing" : null,
            AudioSource s => s.isPlaying ? "playing " + s.clip?.name : null,
            Transform t => t.position.ToString() is var p && p != "(0, 0, 0)" ? "at " + p : null,
            _ => null
        };

        public static GameObject[] Live() => objects.Where(g => g.live).ToArray();

        static MonoBehaviour[] Behaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToArray();

        // Calls a life-cycle or message method by name, private ones too.
        internal static void Call(MonoBehaviour b, string methodName)
        {
            for (var t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // Only methods without parameters are found, so a message that takes arguments is
                // never called here, unlike Unity.
                var m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    // A Start or other message declared to return IEnumerator is only invoked
                    // here, so its body never runs. Unity instead starts such a method as a
                    // coroutine.
                    m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.gameObject.live) Call(b, "OnEnable");
        }

        internal static void Sleep(MonoBehaviour b)
        {
            Call(b, "OnDisable");
            b.StopAllCoroutines();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        // Runs the routine to its next yield and sets what it waits for.
        static void Resume(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            c.resumeFrame = frame + 1;
            c.resumeAt = 0;
            c.waitingOn = null;
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.resumeAt = time + w.seconds - 1e-4; break;
                case IEnumerator e: c.waitingOn = StartCoroutine(c.owner, e); break;
                case Coroutine k: c.waitingOn = k; break;
            }
        }

        internal static void Destroy(Object obj, float delay) => doomed.Add((obj, time + delay));

        static void Remove(Object obj)
        {
            if (obj is GameObject g)
            {
                if (g.destroyed) return;
                g.destroyed = true;
                g.Refresh();
                foreach (var child in g.transform.children.ToArray()) Remove(child.gameObject);
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && c.gameObject.live) Sleep(b);
                c.gameObject.components.Remove(c);
            }
        }

        // At the end of the frame: every object not kept by DontDestroyOnLoad goes, then the scene's handlers run.
        static void LoadScene()
        {
            activeScene = sceneToLoad;
            sceneToLoad = null;
            foreach (var g in objects.Where(o => o.transform.parent == null && !o.kept).ToArray()) Remove(g);
            SceneManager.Loaded(new Scene { name = activeScene });
        }
    }
}
