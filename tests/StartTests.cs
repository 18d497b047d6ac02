/*
 * Covers the main menu after a guest login: first-start profile editing, sound and music switches,
 * profile name and picture, local and vs-computer setup, the info, quit, rate and more-games
 * actions, and rewarded video coins. Persistence is checked by ending with "quit" and calling
 * Login again with the value the first Login returned, so later assertions see only what the
 * restart kept. Analytics events, printed output and the ad's loaded flag are read or set directly
 * to check side effects.
 */
using System.Linq;
using Core;
using Firebase.Analytics;
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class StartTests
{
    const string Menu = "click MainMenuUiManager.";

    [Fact]
    public void GuestLoginOpensTheMenuAndTheProfileEditorOnlyOnTheFirstStart()
    {
        var prefs = Login();
        Assert.Equal("MainMenuScene", SceneManager.GetActiveScene().name);
        Assert.Equal(("Player", "1000"), (Text("lblPlayerName"), Text("lblCoinsCount")));
        Assert.Equal(("sound on", "music on"), (Sprite("btnSoundImg"), Sprite("btnMusicImg")));
        Assert.True(SoundManager.instance.musicSource.isPlaying);
        // The profile editor opens only on the first start; the second login with the same saved
        // state skips it.
        Assert.True(Shown("EditProfileUi"));
        Do("quit");
        Login(prefs);
        Assert.False(Shown("EditProfileUi"));
    }

    [Fact]
    public void SettingsSwitchSoundAndMusicAndKeepThem()
    {
        var prefs = Login();
        Do(Menu + "OnSettingBtnClick", Menu + "OnSoundBtnClick", Menu + "OnMusicBtnClick", "quit");
        Login(prefs);
        // Both switches were turned off before quitting and are still off after the restart, with
        // the music silent.
        Assert.Equal(("sound off", "music off", false, false), (Sprite("btnSoundImg"), Sprite("btnMusicImg"), SoundManager.isSoundOn, SoundManager.instance.musicSource.isPlaying));
        Do(Menu + "OnSoundBtnClick", Menu + "OnMusicBtnClick");
        Assert.Equal(("sound on", "music on", true, true), (Sprite("btnSoundImg"), Sprite("btnMusicImg"), SoundManager.isSoundOn, SoundManager.instance.musicSource.isPlaying));
        // Turning them back on stores a volume of 1 for each.
        Assert.Equal((1, 1), (PlayerPrefsManager.GetSoundVolume(), PlayerPrefsManager.GetMusicVolume()));
    }

    [Fact]
    public void ProfileNameAndImageAreShownAndKept()
    {
        var prefs = Login();
        Do(Menu + "OnEditPlayerNameChanged Alice", Menu + "OnPlayerProfileImageSelected 3");
        Assert.All(new[] { "lblPlayerName", "lblPlayerStatsPlayerName", "lblMultiplayerSerachPlayerName" }, label => Assert.Equal("Alice", Text(label)));
        Do("quit");
        Login(prefs);
        Do(Menu + "OnProfileBtnClick");
        Assert.True(Shown("PlayerProfileUi"));
        // Stats start at zero and the balance at its starting 1000.
        Assert.Equal(new[] { "Alice", "0", "0", "0", "0", "1000" },
            new[] { "lblStatsPlayerName", "lblVsComputerWin", "lblVsComputerLose", "lblVsMultiplayerWin", "lblVsMultiplayerLose", "lblTotalCoins" }.Select(Text));
        Assert.All(new[] { "editProfileImg", "playerStatsProfileImg", "mainmenuPlayerProfileImg", "mulitplayerPlayerImg" }, image => Assert.Equal("profile 3", Sprite(image)));
    }

    [Fact]
    public void LocalGameSetUpWithTheDroid()
    {
        var prefs = Login();
        Do(Menu + "OnLocalPlayerBtnClick", "toggle threePlayerToggleObj", "toggle threePlayerToogleBotObj");
        var third = Find<TMP_InputField>("threePlayerInputFields 2");
        Assert.True(Shown("ThreePlayerUi"));
        // With three players and the bot option on, the third seat is named Droid and its name
        // field is locked.
        Assert.Equal((PlayerMode.THREE_PLAYER, "Droid", false), (Config.currentPlayerMode, third.text, third.interactable));
        Do("toggle threePlayerToogleBotObj", Menu + "ThreeplayerPlayer1NameChanged Bob", Menu + "OnLocalPlayerBackBtnClick");
        // Turning the bot off restores the default name and unlocks the field.
        Assert.Equal(("Player 3", true, false), (third.text, third.interactable, Shown("LocalPlayerUi")));
        Do(Menu + "OnLocalPlayerBtnClick", "toggle threePlayerToogleBotObj", Menu + "OnLocalPlayerPlayBtnClick", "wait 1");
        // The analytics event names the mode chosen: three players with the droid.
        Assert.Equal(("GameplayScene", "Three_Player_Droid"), (SceneManager.GetActiveScene().name, FirebaseAnalytics.events.Last()));
        Do("quit");
        Login(prefs);
        // The first player's name, typed before the game, is still there after a restart.
        Assert.Equal("Bob", Find<TMP_InputField>("threePlayerInputFields 0").text);
    }

    [Fact]
    public void VsComputerStartsASinglePlayerGame()
    {
        Login();
        Do(Menu + "OnSinglePlayerBtnClick", "wait 1");
        Assert.Equal(("GameplayScene", GameMode.SINGLE_PLAYER, "SinglePlayerMode"), (SceneManager.GetActiveScene().name, Config.currentGameMode, FirebaseAnalytics.events.Last()));
    }

    [Fact]
    public void InfoQuitRateAndMoreGames()
    {
        var prefs = Login();
        Do(Menu + "OnBtnClickInfoPannel");
        Assert.True(Shown("infoPanel"));
        Do(Menu + "OnInfoPanelCloseBtnClick", Menu + "ShowQuitDlg");
        Assert.Equal((false, true), (Shown("infoPanel"), Shown("quitDlg")));
        Do(Menu + "OnCloseQuitDlg", Menu + "OnBtnRateUsClick", Menu + "OnMoreGamesBtnClick", Menu + "OnGameAdBtnClick some.package");
        Assert.False(Shown("quitDlg"));
        // Store links are printed for this game's page, the developer page and the package passed
        // to the ad button.
        Assert.True(Printed("details?id=com.examplegames.") && Printed("developer?id=") && Printed("details?id=some.package"));
        Assert.Equal("MoreGames", FirebaseAnalytics.events.Last());
        // The name changes just before quitting, so it must be saved on the quit path.
        Do(Menu + "OnEditPlayerNameChanged Zed", Menu + "OnQuitGameButtonClick");
        Assert.True(Application.quitting);
        Login(prefs);
        Assert.Equal("Zed", Text("lblPlayerName"));
    }

    [Fact]
    public void RewardedVideoAddsCoinsOrSaysWhyNot()
    {
        Login();
        Do(Menu + "OnRewardedVideoBtnClick");
        Assert.True(Printed("Rewarded video ad not available"));
        // Without a loaded ad, and then offline, the button only says why no video plays.
        Do("internet off", Menu + "OnRewardedVideoBtnClick", "internet on");
        Assert.True(Printed("No internet connection!"));
        RewardBasedVideoAd.Instance.loaded = true;
        Do(Menu + "OnRewardedVideoBtnClick", "wait 0.6");
        // A watched video adds 100 coins, from 1000 to 1100, on all three balance labels.
        Assert.Equal(new[] { "1100", "1100", "1100" }, new[] { "lblCoinsCount", "lblTotalCoins", "lblMulitplayerCoinsCount" }.Select(Text));
        Assert.True(Find<ParticleSystem>("rewardedCoinParticle").isPlaying);
    }
}
