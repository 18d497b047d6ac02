/*
 * Holds project-wide settings and game state as static fields shared by every scene: scene names,
 * the current turn, the last dice value, game and player modes, login and profile data, currency
 * and stat names.
 */
using Core;
using UnityEngine;

/// <summary>
/// static class which hold the project wide configuration
/// </summary>
public static class Config
{

	public static string MAIN_MENU_SCENE = "MainMenuScene";

	public static string GAMEPLAY_SCENE = "GameplayScene";

    public static string ENTRYSCENE = "LoginScene";

	public static string sceneToLoad = "GameplayScene";

	public static bool isNewUser = false;

	public static PlayerMode currentPlayerMode;

	/// <summary>
	/// Yellow moves first until another value is assigned.
	/// </summary>
	public static PlayerID currentPlayerTurn = PlayerID.YELLOW;//by default

	/// <summary>
	/// Last rolled dice value; Coin reads it to let a pocketed coin be picked only on a 6 and to
	/// decide whether a coin's collider may be toggled.
	/// </summary>
	public static int DiceRoolValue = 0;

	public static bool botEnabled = false;

	public static GameMode currentGameMode = GameMode.LOCAL_PLAYER;

	public static int currentMulitplayerTurn = 0;

	public static int myMulitplayerId = 0;

	/// <summary>
	/// Board rotations in degrees, one quarter turn apart per colour.
	/// </summary>
	public static float GreenPlayerBoardRotation = 90;
	public static float YellowPlayerBoardRotation = 180;
	public static float BluePlayerBoardRotation = 270;

	public const string botName = "Droid";

	public static bool isProcessCompleted = false;

	public static bool isInternetAvailable = false;

	public static bool isUserLogedIn = false;

	public static Core.LoginType loginType;
	public static string myName = "You";
	public static string opponentName = "Opponent";
	/// <summary>
	/// Empty until a value is assigned, so code reading it must handle the empty case.
	/// </summary>
	public static string PlayerPlayFabId = string.Empty;

	public static string PlayerName = "Player";
	public static Texture2D playerIcon;
	public static string playerImageURL = string.Empty;

	public static int playerProfielIndex = 0;
	public static string RoomCode = string.Empty;

	/// <summary>
	/// Starting amount of the currency named by GoldVirtualCurrencyName.
	/// </summary>
	public static int totalVirtualCurrency = 1000;

	public static string GoldVirtualCurrencyName = "GC";

	/// <summary>
	/// Time given to each player's turn.
	/// </summary>
	public static float gameplayPlayerTurnTime = 31f;
	public static string vsComputerWinStats = "VsComputerWin";
	public static string vsComputerLoseStats = "VsComputerLose";
	public static string vsMultiplayerWinStats = "VsMultiplayerWin";
	public static string vsMultiplayerLoseStats = "VsMultiplayerLose";
}
