/*
 * Restores every writable static field of the game's assembly to the value it held when Play was
 * first used, then starts the game on a preferences file, so each test begins fresh; tests run one
 * at a time because they share those statics.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, with the game's static state as it was before its first start.
/// </summary>
public static class Play
{
    /// <summary>
    /// Taken once; constants and readonly fields are skipped.
    /// </summary>
    static readonly (FieldInfo field, object value)[] initial = typeof(Config).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToArray();

    public static string Start(string prefsFile = null)
    {
        foreach (var (field, value) in initial)
        {
            // The snapshot holds the same collection objects, so resetting a reference alone would
            // keep an earlier run's entries; resizable ones are emptied too.
            field.SetValue(null, value);
            if (value is IDictionary table) table.Clear();
            if (value is IList list && !list.IsFixedSize) list.Clear();
        }
        // Without a file, a new empty temporary file gives a first start.
        prefsFile = prefsFile ?? Path.GetTempFileName();
        Program.Start(prefsFile);
        return prefsFile;
    }

    // Starts the game and logs in as a guest: the main menu is up.
    public static string Login(string prefsFile = null)
    {
        prefsFile = Start(prefsFile);
        Do("click Login.OnLoginAsGuest", "wait 1");
        return prefsFile;
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    /// <summary>
    /// Single throws unless exactly one live object has that name.
    /// </summary>
    public static T Find<T>(string name) => Engine.Live().Single(g => g.name == name).GetComponent<T>();

    public static bool Shown(string name) => Engine.Live().Any(g => g.name == name);

    public static string Text(string name) => Find<TMPro.TMP_Text>(name).text;

    public static string Sprite(string name) => Find<UnityEngine.UI.Image>(name).sprite?.name;

    public static bool Printed(string text) => Engine.output.Any(line => line.Contains(text));
}
