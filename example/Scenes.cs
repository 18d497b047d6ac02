/*
 * Builds each scene's objects in code as the scene loads: Start resets the engine, hooks Build to
 * sceneLoaded and loads the entry scene. Every builder makes its objects inactive with Make, adds
 * the managers, lets Fill set each empty serialised field by reflection, wires some references by
 * hand and only then activates, so Awake and OnEnable see filled fields. Fill looks up parts,
 * hidden, counts and sprites by field name to choose extra components, starting visibility,
 * collection lengths and sprite names. Spawn does the same for a single script.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Core;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scene files' part: builds each scene as its file would hold it. Each object is named after the field
/// that holds it and carries the components that the code gets from it; screens, dialogs and effects start
/// hidden; art is blank and named.
/// </summary>
public static class Scenes
{
    // The components that the code gets from the object of a field, beside the field's own type.
    static readonly Dictionary<string, Type[]> parts = new Dictionary<string, Type[]>
    {
        ["toast"] = new[] { typeof(ToastMessage) },
        ["searchingPlayerAnimObj"] = new[] { typeof(Animator) },
        ["lblWaitingForOpponent"] = new[] { typeof(TextMeshProUGUI) },
        ["multiplayerPlayBtn"] = new[] { typeof(Button) },
        ["diceButton"] = new[] { typeof(Button), typeof(Image) },
        ["diceAnimObj"] = new[] { typeof(Animator), typeof(AudioSource) },
        ["DiceRool"] = new[] { typeof(SpriteRenderer), typeof(Collider2D) },
    };

    /// <summary>
    /// Runs after the field initialisers, so parts already holds its entries; each listed toggle,
    /// image and effect field gets one extra component of that kind.
    /// </summary>
    static Scenes()
    {
        foreach (var toggle in new[] { "twoPlayerToggleObj", "threePlayerToggleObj", "fourPlayerToggleObj", "twoPlayerToogleBotObj", "threePlayerToogleBotObj", "fourPlayerToogleBotObj" })
            parts[toggle] = new[] { typeof(Toggle) };
        foreach (var image in new[] { "editProfileImg", "playerStatsProfileImg", "mainmenuPlayerProfileImg", "mulitplayerPlayerImg", "OpponetProfileImg", "playerImg", "OpponentImg" })
            parts[image] = new[] { typeof(Image) };
        foreach (var effect in new[] { "coinParticle1", "coinParticle2", "rewardedCoinParticle", "confettiOne", "confettiTwo", "winParticles" })
            parts[effect] = new[] { typeof(ParticleSystem) };
    }

    /// <summary>
    /// Field names whose objects start inactive. Part checks by field name, so generated collection
    /// items share the rule: winCoins 0 to winCoins 3 all start hidden. Every other made part
    /// starts active.
    /// </summary>
    static readonly HashSet<string> hidden = new HashSet<string>
    {
        "SinglePlayerUi", "LocalPlayerUi", "MultiplayerInfoUi", "MulitplayerUi", "PlayerWithFriendsUi", "TwoPlayerUi", "ThreePlayerUi",
        "FourPlayerUi", "PlayerProfileUi", "EditProfileUi", "settingUi", "infoPanel", "quitDlg", "createOrJoinRoomUi", "createRoomUi",
        "joinRoomUi", "mulitplayerBtnMask", "playWithFriendsMask", "progressCircleObj", "searchingPlayerAnimObj", "lblWaitingForOpponent",
        "multiplayerExitDlg", "coinParticle1", "coinParticle2", "rewardedVideoDlg", "toast",
        "diceAnimObj", "winPannel", "exitGameDlg", "confettiOne", "confettiTwo", "playerImg", "OpponentImg",
        "winCoins", "winPlayerNameBgs", "winPlayerCups", "winPlayerNames", "winPlayerInfo",
    };

    /// <summary>
    /// Lengths for collection fields of parts; Fill leaves a part collection empty when its field
    /// name is missing here.
    /// </summary>
    static readonly Dictionary<string, int> counts = new Dictionary<string, int>
    {
        ["twoPlayerInputFields"] = 2, ["threePlayerInputFields"] = 3, ["fourPlayerInputFields"] = 4, ["DicePositions"] = 4, ["DiceBackgroundImg"] = 2,
        ["winParticles"] = 2, ["winCoins"] = 4, ["winPlayerNameBgs"] = 4, ["winPlayerCups"] = 4, ["winPlayerNames"] = 4, ["winPlayerInfo"] = 4,
    };

    static readonly string[] colours = { "Red", "Green", "Yellow", "Blue" };

    /// <summary>
    /// Sprite names per collection field; Fill looks up each empty sprite array or list field here
    /// by its name, so such a field needs an entry.
    /// </summary>
    static readonly Dictionary<string, string[]> sprites = new Dictionary<string, string[]>
    {
        ["profileSprites"] = Enumerable.Range(0, 10).Select(i => "profile " + i).ToArray(),
        ["diceSprites"] = Enumerable.Range(1, 6).Select(i => "dice " + i).ToArray(),
        ["btnSoundSprites"] = new[] { "sound on", "sound off" },
        ["btnMusicSprites"] = new[] { "music on", "music off" },
        ["coinSprites"] = colours.Select(c => c + " coin").ToArray(),
        ["playerNameBgSprites"] = colours.Select(c => c + " name").ToArray(),
    };

    // A quarter of the track, in squares from the board's centre: red's first 13 squares. Each next quarter is
    // this one turned by 90 degrees, as the colours' boards are.
    static readonly (int x, int y)[] quarter = { (-6, -1), (-5, -1), (-4, -1), (-3, -1), (-2, -1), (-1, -2), (-1, -3), (-1, -4), (-1, -5), (-1, -6), (-1, -7), (0, -7), (1, -7) };
    static readonly (int x, int y)[] pocket = { (-5, -5), (-3, -5), (-5, -3), (-3, -3) };

    // Starts the game: a fresh engine reading this PlayerPrefs file, then the entry scene.
    public static void Start(string prefsFile)
    {
        // The sceneLoaded handler is added before LoadScene, so the entry scene and every later
        // one is built as it loads; describe lets the engine's dump show coin and player state.
        Engine.Reset(prefsFile);
        Engine.describe = Describe;
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        SceneManager.LoadScene(Config.ENTRYSCENE);
        Engine.Frame();
    }

    static string Describe(Component c) => c switch
    {
        Coin coin => "coin " + coin.coinState + ", local " + coin.currentIndexPosition + ", global " + coin.globalPositionIndex + (coin.collider.enabled ? ", can be tapped" : ""),
        Player player => "player " + player.playerName,
        _ => null
    };

    static void Build(string scene)
    {
        if (scene == "LoginScene") BuildLogin();
        if (scene == "MainMenuScene") BuildMainMenu();
        if (scene == "GameplayScene") BuildGameplay();
    }

    static void BuildLogin()
    {
        // The log, login and toast fields get the components on this same object before Fill, and
        // Fill only fills empty fields, so no separate child objects are made for them.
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
        Fill(assets.GetComponent<AssetsManager>());

        // Nothing is activated until everything is made and filled, so each Awake sees its fields
        // set; AdObject, ToastManager and Login are not filled.
        foreach (var g in new[] { net, sound, assets, Make("AdObject", null, typeof(AdObject)), Make("ToastManager", null, typeof(ToastManager), typeof(ToastMessage)), Make("Login", null, typeof(Login)) })
            g.SetActive(true);
    }

    static void BuildMainMenu()
    {
        var menu = Make("MainMenuUiManager", null, typeof(MainMenuUiManager));
        var m = menu.GetComponent<MainMenuUiManager>();
        Fill(m);
        m.playerNameInputField.transform.SetParent(m.EditProfileUi.transform);
        Make("progressCircle", m.progressCircleObj.transform).SetActive(true);
        Make("progressCircleAnimation", m.progressCircleObj.transform, typeof(Animation)).SetActive(true);
        m.twoPlayerToggleObj.GetComponent<Toggle>().isOn = true;
        menu.SetActive(true);
    }

    // An object with that component in the active scene, its fields filled as the scene builders fill them.
    public static MonoBehaviour Spawn(string typeName)
    {
        var g = Make(typeName, null, parts.TryGetValue(typeName, out var more) ? more : new Type[0]);
        // Extra components come from parts by the type name. The script type is found by its short
        // name in the assembly holding Config, and Single throws if no type or more than one has
        // that name. The script is added while the object is inactive, so Awake waits for Fill.
        var script = (MonoBehaviour)g.AddComponent(typeof(Config).Assembly.GetTypes().Single(t => t.Name == typeName));
        Fill(script);
        if (script is CoinMover mover) mover.targetPosition = new Vector3(5, 5);
        g.SetActive(true);
        return script;
    }

    static Vector3 Turn((int x, int y) square, int quarters)
    {
        // Each quarter maps (x, y) to (-y, x), a 90 degree turn counter-clockwise: (-6, -1) turned
        // once is (1, -6), twice (6, 1).
        for (int i = 0; i < quarters; i++) square = (-square.y, square.x);
        return new Vector3(square.x, square.y);
    }

    static void BuildGameplay()
    {
        var board = Make("Board", null, typeof(Board));
        board.GetComponent<Board>().redCoinPos = Enumerable.Range(0, 57).Select(i =>
        {
            var square = Make("square " + i, board.transform);
            // Squares 0 to 50 come from quarter: i % 13 picks the square and i / 13 the number of
            // turns, so square 14 is (-5, -1) turned once, (1, -5). Squares 51 to 56 lie on the x
            // axis at i - 57, from (-6, 0) to (-1, 0), red's path to the centre.
            square.transform.localPosition = i <= 50 ? Turn(quarter[i % 13], i / 13) : new Vector3(i - 57, 0);
            square.SetActive(true);
            return square.transform;
        }).ToArray();

        // The board comes first and the four players next in PlayerID order, which Skip(1) below
        // depends on.
        var objects = new List<GameObject> { board };
        for (int id = 0; id < 4; id++)
        {
            var playerObj = Make(((PlayerID)id).ToString(), null, typeof(Player));
            var player = playerObj.GetComponent<Player>();
            player.playerId = (PlayerID)id;
            for (int i = 0; i < 4; i++)
            {
                var coinObj = Make(colours[id] + " coin " + (i + 1), playerObj.transform, typeof(Coin), typeof(Collider2D));
                coinObj.GetComponent<Coin>().collider = coinObj.GetComponent<Collider2D>();
                coinObj.transform.localPosition = Turn(pocket[i], id);
                coinObj.SetActive(true);
                player.childCoins.Add(coinObj);
            }
            objects.Add(playerObj);
        }

        // GamePlayManager is not filled: its players, board and uiManager are set by hand, and
        // UiManager's gameplay reference is set after its Fill.
        var gameplay = Make("GamePlayManager", null, typeof(GamePlayManager));
        var ui = Make("UiManager", null, typeof(UiManager));
        var uiManager = ui.GetComponent<UiManager>();
        Fill(uiManager);
        var gamePlayManager = gameplay.GetComponent<GamePlayManager>();
        uiManager.gameplayObj = gamePlayManager;
        gamePlayManager.players = objects.Skip(1).Select(o => o.GetComponent<Player>()).ToList();
        gamePlayManager.board = board.GetComponent<Board>();
        gamePlayManager.uiManager = uiManager;
        // DicePositions holds four transforms because of counts; each colour's dice spot is (-8,
        // -8) turned by the colour's index.
        for (int id = 0; id < 4; id++) uiManager.DicePositions[id].localPosition = Turn((-8, -8), id);
        objects.Add(gameplay);
        objects.Add(ui);
        foreach (var g in objects) g.SetActive(true);
    }

    // A new object, inactive until its fields are filled.
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var g = new GameObject(name);
        // The object is inactive before any component is added, so no Awake or OnEnable runs until
        // the caller activates it; a null parent leaves it at the root.
        g.SetActive(false);
        g.transform.SetParent(parent);
        foreach (var t in components) g.AddComponent(t);
        return g;
    }

    // Fills each empty field of the script that a scene object would fill: objects, components, sounds, fonts,
    // and the scene's own scripts that are already active.
    static void Fill(MonoBehaviour script)
    {
        var fields = script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)));
        foreach (var f in fields)
        {
            var value = f.GetValue(script);
            // A set field is kept, but an empty list counts as unset, so AssetsManager's
            // initialised profileSprites list is still filled.
            if (value != null && !(value is IList list && list.Count == 0)) continue;
            var type = f.FieldType;
            // Clips and fonts are named after the field. Parts become a new child of the script's
            // object named after the field. Script fields get the first such component among live
            // objects, or null. Collections of sprites or counted parts are built in the last
            // branch.
            if (type == typeof(AudioClip)) f.SetValue(script, new AudioClip(f.Name));
            else if (type == typeof(Font)) f.SetValue(script, new Font(f.Name));
            else if (IsPart(type)) f.SetValue(script, Part(f.Name, f.Name, type, script.transform));
            else if (typeof(MonoBehaviour).IsAssignableFrom(type)) f.SetValue(script, Engine.Live().SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(type.IsInstanceOfType));
            else if (Element(type) is Type item && (item == typeof(Sprite) || IsPart(item) && counts.ContainsKey(f.Name)))
            {
                var items = item == typeof(Sprite)
                    ? sprites[f.Name].Select(n => (object)new Sprite(n)).ToArray()
                    : Enumerable.Range(0, counts[f.Name]).Select(i => Part(f.Name + " " + i, f.Name, item, script.transform)).ToArray();
                // Array.CreateInstance gives an array of the element type; an array field takes it
                // as it is, and another generic type such as List<Sprite> is constructed from it.
                var array = Array.CreateInstance(item, items.Length);
                Array.Copy(items, array, items.Length);
                f.SetValue(script, type.IsArray ? array : Activator.CreateInstance(type, array));
            }
        }
    }

    static Type Element(Type type) => type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;

    static bool IsPart(Type type) => type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && !typeof(MonoBehaviour).IsAssignableFrom(type);

    static object Part(string name, string field, Type type, Transform parent)
    {
        var g = Make(name, parent, parts.TryGetValue(field, out var more) ? more : new Type[0]);
        // A Transform field gets the object's own transform, since every object has one; a
        // GameObject field gets the object itself.
        object made = type == typeof(GameObject) ? g : type == typeof(Transform) ? g.transform : g.AddComponent(type);
        g.SetActive(!hidden.Contains(field));
        return made;
    }
}
