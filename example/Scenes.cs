using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scene files' part: builds each scene as its file would hold it. Each object is named after the field
/// that holds it and carries the components that the code gets from it; screens, dialogs and effects start
/// hidden; art is blank and named.
/// </summary>
public static class Scenes
{
    // The components that the code gets from the object of a field, beside the field's own type.
    static readonly Dictionary<string, Type[]> parts = new Dictionary<string, Type[]>();

    static readonly HashSet<string> hidden = new HashSet<string>();

    // Starts the game: a fresh engine reading this PlayerPrefs file, then the entry scene.
    public static void Start(string prefsFile)
    {
        Engine.Reset(prefsFile);
        Engine.describe = Describe;
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        SceneManager.LoadScene(Config.ENTRYSCENE);
        Engine.Frame();
    }

    static string Describe(Component c) => c switch
    {
        _ => null
    };

    static void Build(string scene)
    {
        if (scene == "LoginScene") BuildLogin();
    }

    static void BuildLogin()
    {
        var net = Make("NetworkManager", null, typeof(NetworkManager), typeof(LogScript), typeof(PlayFabLogin), typeof(ToastMessage));
        var networkManager = net.GetComponent<NetworkManager>();
        networkManager.log = net.GetComponent<LogScript>();
        networkManager.playfabLoginObj = net.GetComponent<PlayFabLogin>();
        networkManager.toatMsgObj = net.GetComponent<ToastMessage>();
        Fill(networkManager);
        Fill(networkManager.log);

        var sound = Make("SoundManager", null, typeof(SoundManager));
        var soundManager = sound.GetComponent<SoundManager>();
        Fill(soundManager);
        soundManager.musicSource.clip = new AudioClip("music");
        soundManager.musicSource.loop = true;

        var assets = Make("AssetsManager", null, typeof(AssetsManager));
        assets.GetComponent<AssetsManager>().profileSprites = Sprites("profile", 0, 10).ToList();

        foreach (var g in new[] { net, sound, assets, Make("AdObject", null, typeof(AdObject)), Make("ToastManager", null, typeof(ToastManager), typeof(ToastMessage)), Make("Login", null, typeof(Login)) })
            g.SetActive(true);
    }

    static Sprite[] Sprites(string prefix, int first, int count) => Enumerable.Range(first, count).Select(i => new Sprite(prefix + " " + i)).ToArray();

    // A new object, inactive until its fields are filled.
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        g.transform.SetParent(parent);
        foreach (var t in components) g.AddComponent(t);
        return g;
    }

    // Fills each empty field of the script that a scene object would fill: objects, components, sounds, fonts.
    // The scene's own scripts are joined by the builders.
    static void Fill(MonoBehaviour script)
    {
        var fields = script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)));
        foreach (var f in fields)
        {
            var value = f.GetValue(script);
            if (value != null && !(value is IList list && list.Count == 0)) continue;
            var type = f.FieldType;
            if (type == typeof(AudioClip)) f.SetValue(script, new AudioClip(f.Name));
            else if (type == typeof(Font)) f.SetValue(script, new Font(f.Name));
            else if (IsPart(type)) f.SetValue(script, Part(f.Name, type, script.transform));
        }
    }

    static bool IsPart(Type type) => type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && !typeof(MonoBehaviour).IsAssignableFrom(type);

    static object Part(string name, Type type, Transform parent)
    {
        var g = Make(name, parent, parts.TryGetValue(name, out var more) ? more : new Type[0]);
        object made = type == typeof(GameObject) ? g : g.AddComponent(type);
        g.SetActive(!hidden.Contains(name));
        return made;
    }
}
