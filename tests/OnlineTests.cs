/*
 * Drives matchmaking and private rooms through Play's command strings, with the other player
 * acting through the "peer" commands and the connection switched by "internet off" and "internet
 * on". After the steps, the tests read labels, the scene, saved coins and the messages the peer
 * received. Every test begins with Login, and FriendsGame and WinAsRed are shared steps: the first
 * starts a private match, the second ends a game with red winning. Coin amounts follow one
 * balance: 1000 at the start, 900 once a match is found and 1100 after a win, so a match takes 100
 * and a win pays 200.
 */
using System.Linq;
using Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class OnlineTests
{
    const string Menu = "click MainMenuUiManager.";

    static string Scene => SceneManager.GetActiveScene().name;

    // A private room made here, joined by the other phone: the game starts.
    static void FriendsGame()
    {
        Login();
        Do(Menu + "OnPlayWithFriendsBtnClick", Menu + "OnCreateRoomBtnClick", "wait 1.5");
        Do("peer join " + Config.RoomCode, "wait 1");
    }

    static void WinAsRed()
    {
        // Coins 1 to 3 go to square 57, where RulesTests shows a coin stops. Coin 4 goes to 54, so
        // one roll of 3 (54 + 3 = 57) brings the last red coin home.
        foreach (var i in new[] { 1, 2, 3 })
        {
            var coin = Find<Coin>("Red coin " + i);
            coin.ResetCoinVars();
            coin.SetCurrentIndexPosition(57);
        }
        Find<Coin>("Red coin 4").SetCurrentIndexPosition(54);
        Do("click UiManager.OnButtonSIxClick 3", "wait 2", "tap Red coin 4", "wait 3");
    }

    [Fact]
    public void RandomMatchAgainstAnotherPhone()
    {
        Login();
        Do(Menu + "OnMultiPlayerBtnClick");
        Assert.True(Shown("MultiplayerInfoUi"));
        Do(Menu + "OnMultiPlayerPlayBtnClick");
        Assert.Equal("00:45", Text("lblSearchingTimer"));
        Do("wait 2", "peer random", "wait 0.2");
        // The found opponent shows the peer's name, picture and a balance of 900, which is 1000
        // less the 100 a match takes, with the coin particle playing.
        Assert.Equal(("Rival", "profile 5", "900", true), (Text("lblMulitplayerOpponentName"), Sprite("OpponetProfileImg"), Text("lblCoinsCount"), Find<ParticleSystem>("coinParticle1").isPlaying));
        Do("wait 2");
        // A random match makes this phone id 0 and red; joining a friend's room makes it id 1 and
        // yellow.
        Assert.Equal(("GameplayScene", 0, "Player", "Rival"), (Scene, Config.myMulitplayerId, Find<Player>("RED").playerName, Find<Player>("YELLOW").playerName));

        Do("click UiManager.OnButtonSIxClick 3", "wait 2");
        Assert.Equal(((byte)0, (object)3), Program.peer.received.Last());
        // A code-0 message of 6 from the peer shows the rival's roll and moves the dice to the
        // second dice position. Code 1 with 0 then brings yellow's first coin out.
        Do("peer send 0 6", "wait 2");
        Assert.Equal(("dice 6", Find<Transform>("DicePositions 2").position), (Sprite("diceButton"), Find<Transform>("diceButton").position));
        Do("peer send 1 0", "wait 1");
        Assert.Equal(CoinStatus.OUT_OF_POCKET, Find<Coin>("Yellow coin 1").coinState);
    }

    [Fact]
    public void AnOpponentWithAPictureAddressStillStartsTheMatch()
    {
        Login();
        Program.peer.player.CustomProperties[Const.imgUrlKey] = "https://example.com/rival.png";
        Do(Menu + "OnMultiPlayerBtnClick", Menu + "OnMultiPlayerPlayBtnClick", "wait 2", "peer random", "wait 2.2");
        Assert.Equal(("GameplayScene", "https://example.com/rival.png"), (Scene, Globals.OpponentImgUrl));
    }

    [Fact]
    public void NoOpponentBringsABotWhoseDefeatPays200()
    {
        Login();
        // After 12.9 seconds the search is still waiting for a human. By 17.1 seconds it has
        // switched to a bot named from Const.BotNames, and the 100 stake is already taken.
        Do(Menu + "OnMultiPlayerBtnClick", Menu + "OnMultiPlayerPlayBtnClick", "wait 12.9");
        Assert.Equal(GameMode.MULITPLAYER, Config.currentGameMode);
        Do("wait 4.2");
        Assert.Equal(GameMode.MULTIPLAYER_WITH_BOT, Config.currentGameMode);
        Assert.Contains(Config.opponentName, Const.BotNames);
        Assert.NotEqual("0", Globals.OpponentImgUrl);
        Assert.Equal(900, PlayerPrefsManager.GetTotalGoldCoins());
        Do("wait 2");
        Assert.Equal((Config.opponentName, Player_type.PT_COMPUTER), (Find<Player>("YELLOW").playerName, Find<Player>("YELLOW").GetPlayerType()));
        WinAsRed();
        // 1100 is 900 plus the 200 a win pays, and the win is counted in the multiplayer stats.
        Assert.Equal((1100, 1), (PlayerPrefsManager.GetTotalGoldCoins(), PlayerPrefsManager.GetVsMultiplayerWinStats()));
    }

    [Fact]
    public void NotEnoughCoinsForAMatch()
    {
        Login();
        // 99 coins is below the 100 a match takes, so the menu shows a message instead of the info
        // screen.
        PlayerPrefsManager.SetGoldCoins(99);
        Do(Menu + "OnMultiPlayerBtnClick");
        Assert.True(Printed("Insufficient coins, Watch rewarded video to get coins!"));
        Assert.False(Shown("MultiplayerInfoUi"));
    }

    [Fact]
    public void NoConnectionWaitsForIt()
    {
        Login();
        Do("internet off", Menu + "OnMultiPlayerBtnClick");
        // Offline, the button shows a spinner and a mask, and after 15.5 seconds it gives up with
        // a message. The second try succeeds once the connection returns during it.
        Assert.True(Shown("progressCircleObj") && Shown("mulitplayerBtnMask"));
        Do("wait 15.5");
        Assert.True(Printed("No Internet Connection"));
        Assert.False(Shown("progressCircleObj"));
        Do(Menu + "OnMultiPlayerBtnClick", "wait 2", "internet on", "wait 3");
        Assert.True(Shown("MultiplayerInfoUi"));
        Assert.False(Shown("progressCircleObj"));
    }

    [Fact]
    public void PlayWithFriendsByCreatingARoom()
    {
        Login();
        Do(Menu + "OnPlayWithFriendsBtnClick", Menu + "OnCreateRoomBtnClick");
        string code = Config.RoomCode;
        // The room code is four digits and doubles as the Photon room name.
        Assert.Matches("^[0-9]{4}$", Text("LblRoomCode"));
        Assert.Equal(code, Text("LblRoomCode"));
        Do("wait 1.5", Menu + "ShareRoomCode");
        Assert.Equal(code, PhotonNetwork.room.Name);
        Assert.Equal("Waiting for opponent . . .", Text("lblWaitingForOpponent"));
        Assert.True(Printed("EXTRA_TEXT") && Printed("Room name \"" + code + "\""));
        Do("peer join " + code, "wait 1");
        Assert.Equal(("GameplayScene", GameMode.PLAY_WITH_FRIENDS, 0), (Scene, Config.currentGameMode, Config.myMulitplayerId));
        Assert.Equal("0", Program.peer.others[0].CustomProperties[Const.imgUrlKey]);
    }

    [Fact]
    public void PlayWithFriendsByJoiningARoom()
    {
        Login();
        Do(Menu + "OnPlayWithFriendsBtnClick", Menu + "OnCreateRoomBtnClick", "wait 1.5", Menu + "OnCreateRoomBackBtnClick", Menu + "OnExitMultiplayerYesBtnClick");
        Assert.False(PhotonNetwork.inRoom);
        // An empty code, a two-digit code and a well-formed code with no room behind it each fail
        // with their own message before a real join.
        Do(Menu + "OnJoinRoomBtnClick", Menu + "OnOpponetJoinRoomBtnClick");
        Assert.True(Printed("Please, enter private room code!"));
        Do(Menu + "OnRoomCodeEntry 12", Menu + "OnOpponetJoinRoomBtnClick");
        Assert.True(Printed("Invalid private room code!"));
        Do(Menu + "OnRoomCodeEntry 5555", Menu + "OnOpponetJoinRoomBtnClick", "wait 1");
        Assert.True(Printed("There is no empty table found with this code"));
        Assert.False(Shown("lblWaitingForOpponent"));
        // Once the peer creates room 4321, joining it makes this phone the second player, yellow.
        Do("peer create 4321", Menu + "OnRoomCodeEntry 4321", Menu + "OnOpponetJoinRoomBtnClick", "wait 1");
        Assert.Equal(("GameplayScene", 1, "Player", "Rival"), (Scene, Config.myMulitplayerId, Find<Player>("YELLOW").playerName, Find<Player>("RED").playerName));
        Assert.Equal("0", Program.peer.others[0].CustomProperties[Const.imgUrlKey]);
    }

    [Fact]
    public void AnOpponentLeavingGivesTheWin()
    {
        FriendsGame();
        // When the peer leaves, this player wins and is paid: 900 after the stake plus 200 gives
        // 1100.
        Do("peer leave", "wait 3");
        Assert.True(Shown("winPannel"));
        Assert.Equal(("Player", 1100), (Text("winPlayerNames 0"), PlayerPrefsManager.GetTotalGoldCoins()));
    }

    [Fact]
    public void ReconnectingConnectsAgainAndRejoinsTheRoom()
    {
        Login();
        Do("internet off", "wait 0.5", "internet on", "wait 1");
        Assert.Equal(("Guest" + SystemInfo.deviceUniqueIdentifier.Substring(0, 4), true), (Config.myName, Globals.IsConnectedToPhoton));
        // Losing the connection while in a room leaves the room; once back online, the game
        // rejoins the room named by the stored code.
        Do(Menu + "OnPlayWithFriendsBtnClick", Menu + "OnCreateRoomBtnClick", "wait 1.5", "internet off", "wait 0.5");
        Assert.False(PhotonNetwork.inRoom);
        Do("internet on", "wait 1");
        Assert.Equal(Config.RoomCode, PhotonNetwork.room?.Name);
    }
}
