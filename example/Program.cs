/*
 * Drives the game from standard input. Main starts the engine with a PlayerPrefs file and the
 * second peer, then reads one command per line until input ends or the application is quitting.
 * Command splits off the first word and dispatches on it. Commands that break out of the switch
 * get one Engine.Frame afterwards, while wait, show, quit, blank and unknown lines return without
 * it. Any exception from a line is printed and reading goes on.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. Loads the entry scene, then reads commands, one per line, and runs a
/// frame after each.
/// </summary>
public static class Program
{
    // The other phone.
    public static SecondPeer peer;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "playerprefs.txt");
        string line;
        // Application.quitting is tested before each read, so after a quit line no further line is
        // read; a null from ReadLine at end of input also ends the loop.
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            try
            {
                Command(line.Trim());
            }
            catch (Exception e)
            {
                Engine.Print("Error: " + e);
            }
        }
    }

    public static void Start(string prefsFile)
    {
        Scenes.Start(prefsFile);
        peer = new SecondPeer("Rival", new ExitGames.Client.Photon.Hashtable { [Const.imgUrlKey] = "5", [Const.outOffFocus] = false });
    }

    public static void Command(string line)
    {
        // Splitting into at most two parts keeps the argument whole: "peer join room1" gives the
        // word peer and the rest "join room1".
        var words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click": Click(rest); break;
            case "toggle": Engine.Live().Single(g => g.name == rest).GetComponent<Toggle>().isOn ^= true; break;
            case "tap": if (!Engine.Tap(rest)) Engine.Print("Nothing to tap: " + rest); break;
            case "key": Engine.Press(Enum.Parse<KeyCode>(rest)); break;
            case "internet": Application.internetReachability = rest == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
            case "peer": Peer(rest.Split(' ')); break;
            case "spawn": Scenes.Spawn(rest); break;
            case "wait": Engine.Run(float.Parse(rest)); return;
            case "show": Console.Write(Engine.Dump()); return;
            case "quit": Application.Quit(); return;
            case "": return;
            default: Engine.Print("Unknown command: " + words[0]); return;
        }
        Engine.Frame();
    }

    static void Peer(string[] words)
    {
        // Only random, join and create can set done to false; send, leave and unknown subcommands
        // always report as done.
        bool done = true;
        switch (words[0])
        {
            case "random": done = peer.JoinRandom(); break;
            case "join": done = peer.Join(words[1]); break;
            case "create": done = peer.Create(words[1]); break;
            case "send": peer.Send(byte.Parse(words[1]), int.Parse(words[2])); break;
            case "leave": peer.Leave(); break;
        }
        Engine.Print(done ? "Peer: " + string.Join(" ", words) + (peer.room != null ? " in room " + peer.room.Name + " with " + string.Join("; ", peer.others.Select(o => o.ToStringFull())) : "") : "Peer: no such room");
    }

    // Calls that public method of the active component of that type, as a button or field bound to it would.
    static void Click(string rest)
    {
        var words = rest.Split(' ', 2);
        var name = words[0].Split('.');
        var target = Engine.Live().SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == name[0]);
        if (target == null)
        {
            Engine.Print("No active " + name[0]);
            return;
        }
        var method = target.GetType().GetMethod(name[1]);
        var parameters = method.GetParameters();
        // Only the method's first parameter gets a value: the rest of the line, converted to that
        // parameter's type, so "3" becomes an int. DoNotWrapExceptions lets the method's own
        // exception reach Main's error print unwrapped.
        method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, parameters.Length == 0 ? null : new[] { Convert.ChangeType(words[1], parameters[0].ParameterType) }, null);
    }
}
