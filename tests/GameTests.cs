/*
 * Plays whole games through menu and game-screen commands and checks coin states, turn order,
 * captures, home arrival, the win screen and the saved win and loss counts. Dice values are either
 * forced through UiManager.OnButtonSIxClick or, for the computer, taken from a fixed Random seed.
 * Put places coins directly so that a single roll reaches the case under test.
 */
using System.Collections.Generic;
using System.Linq;
using Core;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GameTests
{
    const string Menu = "click MainMenuUiManager.";

    // The computer's rolls of this seed: 6, 1, 3, 2, 5, 4.
    const int SixThenOne = 8;

    /// <summary>
    /// Logs in, runs the menu commands and gives the next scene one second to load.
    /// </summary>
    static void Start(params string[] menuCommands)
    {
        Login();
        Do(menuCommands);
        Do("wait 1");
    }

    static void LocalGame(PlayerID firstTurn)
    {
        Login();
        Do(Menu + "OnLocalPlayerBtnClick");
        // Set between the two menu clicks, so the game that starts opens on this player's turn.
        Config.currentPlayerTurn = firstTurn;
        Do(Menu + "OnLocalPlayerPlayBtnClick", "wait 1");
    }

    static Coin CoinOf(string name) => Find<Coin>(name);

    // Stands the coin on that local square, as moves would.
    static void Put(string name, int square)
    {
        var coin = CoinOf(name);
        coin.ResetCoinVars();
        // The square is passed plus one. The tests then read currentIndexPosition back as the
        // square itself: a coin Put at 53 later reads 53.
        coin.SetCurrentIndexPosition(square + 1);
    }

    /// <summary>
    /// Forces the dice to show value, then waits two seconds for the roll and the turn logic that
    /// follows it.
    /// </summary>
    static void Roll(int value) => Do("click UiManager.OnButtonSIxClick " + value, "wait 2");

    /// <summary>
    /// State, local square and global square; a coin in the pocket reads (IN_POCKET, -1, -1).
    /// </summary>
    static (CoinStatus, int, int) Where(string name) => (CoinOf(name).coinState, CoinOf(name).currentIndexPosition, CoinOf(name).globalPositionIndex);

    static bool DiceEnabled => Find<Button>("diceButton").interactable;

    [Fact]
    public void VsComputerRedUnlocksOnASixAndTheComputerPlaysItsTurn()
    {
        Random.InitState(SixThenOne);
        Start(Menu + "OnSinglePlayerBtnClick");
        Assert.Equal((true, true, false, false), (Shown("RED"), Shown("YELLOW"), Shown("GREEN"), Shown("BLUE")));
        Assert.All(new[] { "Red coin 1", "Yellow coin 4" }, c => Assert.Equal((CoinStatus.IN_POCKET, -1, -1), Where(c)));
        Assert.Equal(Find<Transform>("DicePositions 0").position, Find<Transform>("diceButton").position);
        Assert.True(DiceEnabled);

        // A 3 with every red coin in the pocket leaves nothing to move, so the turn passes to the
        // computer.
        Roll(3);
        Assert.Equal(PlayerID.YELLOW, Config.currentPlayerTurn);
        Do("wait 5");
        // With this seed the computer's 6 takes a yellow coin out and its 1 moves it on, to local
        // square 1, which is global square 27.
        Assert.Equal((CoinStatus.PLAYING, 1, 27), Where("Yellow coin 1"));
        Assert.Equal((PlayerID.RED, true), (Config.currentPlayerTurn, DiceEnabled));

        Roll(6);
        Assert.All(Enumerable.Range(1, 4), i => Assert.True(CoinOf("Red coin " + i).collider.enabled));
        Do("tap Red coin 1", "wait 1");
        Assert.Equal((CoinStatus.OUT_OF_POCKET, 0, 0), Where("Red coin 1"));
        Assert.Equal(Find<Transform>("square 0").position, Find<Transform>("Red coin 1").position);
        // A six keeps the turn with Red. Once one coin is chosen, the other coins are no longer
        // tappable.
        Assert.Equal((PlayerID.RED, true, false), (Config.currentPlayerTurn, DiceEnabled, CoinOf("Red coin 2").collider.enabled));
    }

    [Fact]
    public void LocalFourPlayersTakeTurnsInOrderAndTheDroidPlaysItself()
    {
        Start(Menu + "FourplayerPlayer1NameChanged Ann", Menu + "FourplayerPlayer2NameChanged Ben", Menu + "FourplayerPlayer3NameChanged Cid",
            Menu + "OnLocalPlayerBtnClick", "toggle fourPlayerToggleObj", "toggle fourPlayerToogleBotObj", Menu + "OnLocalPlayerPlayBtnClick");
        Assert.Equal(new[] { "Ann", "Ben", "Cid", "Droid" }, new[] { "RED", "GREEN", "YELLOW", "BLUE" }.Select(p => Find<Player>(p).playerName));
        Assert.Equal(Player_type.PT_COMPUTER, Find<Player>("BLUE").GetPlayerType());
        var turns = new List<int>();
        // Records the dice position index at each change of turn. After Ann, Ben and Cid (1, 2,
        // 3), the bot's turn must hand the dice back to position 0.
        EventHandler.AddListener(EEventID.EVENT_ON_UPDATE_DICE_POSITION, d => turns.Add((int)d));
        Roll(1);
        Roll(1);
        Roll(1);
        Do("wait 15");
        Assert.Equal(new[] { 1, 2, 3 }, turns.Take(3));
        Assert.Equal(0, turns.SkipWhile(t => t != 3).First(t => t != 3));
        Assert.True(Printed("Analytics event: Four_Player_Droid"));
    }

    [Fact]
    public void ACaptureSendsTheCoinHomeAndGivesAnotherRollButNotOnASafeSquare()
    {
        LocalGame(PlayerID.YELLOW);
        Put("Red coin 1", 30);
        Put("Red coin 2", 34);
        Put("Yellow coin 1", 0);
        Put("Yellow coin 2", 2);
        Roll(4);
        Do("tap Yellow coin 1", "wait 1");
        // Yellow coin 1 goes from local 0 by 4 to local 4, which is global 30, where Red coin 1
        // stands. Red goes back to its pocket at (-5, -5) and Yellow keeps the turn.
        Assert.Equal((CoinStatus.PLAYING, 4, 30), Where("Yellow coin 1"));
        Assert.Equal(Find<Transform>("square 30").position.ToString(), Find<Transform>("Yellow coin 1").position.ToString());
        Assert.Equal((CoinStatus.IN_POCKET, -1, -1), Where("Red coin 1"));
        Assert.Equal(new Vector3(-5, -5).ToString(), Find<Transform>("Red coin 1").position.ToString());
        Assert.Equal((PlayerID.YELLOW, true), (Config.currentPlayerTurn, DiceEnabled));

        Roll(6);
        Do("tap Yellow coin 2", "wait 1");
        Assert.Equal((CoinStatus.PLAYING, 8, 34), Where("Yellow coin 2"));
        // Yellow coin 2 goes from 2 by 6 to local 8, global 34, onto Red coin 2. Both stay in play
        // there.
        Assert.Equal((CoinStatus.PLAYING, 34, 34), Where("Red coin 2"));
    }

    [Fact]
    public void ACoinNearHomeMovesOnlyWithinTheLastSquare()
    {
        LocalGame(PlayerID.RED);
        Put("Red coin 1", 53);
        Roll(4);
        // 53 + 4 = 57 passes the last square, 56, so the tap is refused and the turn goes to
        // Yellow.
        Assert.False(Engine.Tap("Red coin 1"));
        Assert.Equal((53, PlayerID.YELLOW), (CoinOf("Red coin 1").currentIndexPosition, Config.currentPlayerTurn));
        Roll(1);
        // After Yellow's 1, Red's 3 gives 53 + 3 = 56, an exact landing on the last square, and
        // Red keeps the turn.
        Roll(3);
        Do("tap Red coin 1", "wait 1");
        Assert.Equal(CoinStatus.REACHED_HOME, CoinOf("Red coin 1").coinState);
        Assert.Equal(Find<Transform>("square 56").position, Find<Transform>("Red coin 1").position);
        Assert.Equal(PlayerID.RED, Config.currentPlayerTurn);
    }

    [Fact]
    public void TheComputerMovesTheCoinThatCaptures()
    {
        Random.InitState(SixThenOne);
        Start(Menu + "OnSinglePlayerBtnClick");
        Put("Red coin 1", 31);
        Put("Red coin 2", 33);
        Put("Yellow coin 1", 0);
        Put("Yellow coin 2", 10);
        // Red moves coin 1 from 31 to 32. The computer's seeded 6 can then take Yellow coin 1 from
        // 0 to local 6, global 32, capturing it, while Yellow coin 2 stays on 10.
        Roll(1);
        Do("tap Red coin 1", "wait 3.2");
        Assert.Equal((CoinStatus.PLAYING, 6, 32), Where("Yellow coin 1"));
        Assert.Equal((CoinStatus.IN_POCKET, 10), (CoinOf("Red coin 1").coinState, CoinOf("Yellow coin 2").currentIndexPosition));
    }

    [Fact]
    public void AGameLostToTheComputerEndsOnTheWinScreenAndCountsOnce()
    {
        Random.InitState(SixThenOne);
        Start(Menu + "OnSinglePlayerBtnClick");
        foreach (var i in new[] { 1, 2, 3 }) Put("Yellow coin " + i, 56);
        Put("Yellow coin 4", 55);
        // Three yellow coins are already home and the fourth needs a 1. A roll of 1 is forced
        // every second, up to 30 times, until the win panel shows.
        for (int i = 0; i < 30 && !Shown("winPannel"); i++) Do("click UiManager.OnButtonSIxClick 1", "wait 1");
        Do("wait 2");
        Assert.True(Shown("winPannel"));
        Assert.Equal(("Droid", "Yellow coin", "WonByDroid"), (Text("winPlayerNames 0"), Sprite("winCoins 0"), FirebaseAnalytics.events.Last()));
        Do("click UiManager.OnBtnClickMenu", "wait 1", Menu + "OnProfileBtnClick");
        // After the extra waits and the trip back to the menu, the profile shows exactly one loss
        // against the computer and nothing else.
        Assert.Equal(new[] { "0", "1", "0", "0" }, new[] { "lblVsComputerWin", "lblVsComputerLose", "lblVsMultiplayerWin", "lblVsMultiplayerLose" }.Select(Text));
    }

    [Fact]
    public void LeavingAGameAndReplayingIt()
    {
        Start(Menu + "OnSinglePlayerBtnClick");
        Do("key Escape");
        Assert.True(Shown("exitGameDlg"));
        // Escape opens the exit dialog and a second Escape closes it; ContinueGame closes it as
        // well.
        Do("key Escape");
        Assert.False(Shown("exitGameDlg"));
        Do("key Escape", "click UiManager.ContinueGame");
        Assert.False(Shown("exitGameDlg"));

        foreach (var i in new[] { 1, 2, 3 }) Put("Red coin " + i, 56);
        Put("Red coin 4", 53);
        Roll(3);
        // 53 + 3 brings the last red coin home, so Red wins against the computer.
        Do("tap Red coin 4", "wait 3");
        Assert.Equal(("Player", "WonByPlayer", 1), (Text("winPlayerNames 0"), FirebaseAnalytics.events.Last(), PlayerPrefsManager.GetVsComputerWinStats()));
        Do("click UiManager.OnBtnClickReplay", "wait 1");
        // Replay reloads the game scene with the coins back in their pockets and the win panel
        // hidden.
        Assert.Equal(("GameplayScene", CoinStatus.IN_POCKET, false), (SceneManager.GetActiveScene().name, CoinOf("Red coin 4").coinState, Shown("winPannel")));
        Do("click UiManager.QuitGame", "wait 1");
        Assert.Equal("MainMenuScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheSkipTurnRollAndTheDiceRollTakeTheDicePath()
    {
        Start(Menu + "OnSinglePlayerBtnClick");
        // The seed is set after Start, so only rolls from here on follow it. A 6 keeps the turn
        // with Red and lets a coin be tapped; seed 1 gives a 2, which passes the turn.
        Random.InitState(SixThenOne);
        Do("click UiManager.OnSkipTurnDiceRool", "wait 2");
        Assert.Equal(("dice 6", PlayerID.RED, true), (Sprite("diceButton"), Config.currentPlayerTurn, CoinOf("Red coin 1").collider.enabled));
        Start(Menu + "OnSinglePlayerBtnClick");
        Random.InitState(1);
        Do("click UiManager.OnSkipTurnDiceRool", "wait 2");
        Assert.Equal(("dice 2", 2, PlayerID.YELLOW), (Sprite("diceButton"), Config.DiceRoolValue, Config.currentPlayerTurn));
        // Waits up to 20 seconds for the turn to come back to Red with the dice enabled.
        for (int i = 0; i < 20 && !(Config.currentPlayerTurn == PlayerID.RED && DiceEnabled); i++) Do("wait 1");
        Do("click UiManager.OnDiceRoolClick", "wait 2");
        Assert.Equal("dice " + Config.DiceRoolValue, Sprite("diceButton"));
        // A six makes a red coin tappable; any other value passes the turn to Yellow.
        Assert.True(Config.DiceRoolValue == 6 ? CoinOf("Red coin 1").collider.enabled : Config.currentPlayerTurn == PlayerID.YELLOW);
    }
}
