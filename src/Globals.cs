/*
 * Static state shared for the whole process. Globals holds the player and opponent identity, the
 * current and previous Photon room names, a backup table and skip-turn counters, which
 * NetworkManager reads, sets and resets. Keys gathers string keys in one place so code that writes
 * a value and code that reads it use the same key. WinnerInfo groups one player's result.
 */
using System.Collections;
using UnityEngine;



public static class Globals
{
	public static int onlinePlayerIndex;
	public static string playerName = "You";
	public static string oppName = "Opponent";
	// Photon
	public static string photonLoginId = string.Empty;
	
	//Playfab
	public static string playFabLoginId= string.Empty;
	/// <summary>
	/// NetworkManager sets this whenever a room is created or joined, or another player arrives.
	/// While it is non-empty, a dropped connection makes NetworkManager.Update rejoin this room,
	/// and LeaveRoom clears it.
	/// </summary>
	public static string previousRoomName =string.Empty;
	/// <summary>
	/// Non-empty only after Update copies previousRoomName here before ReconnectAndRejoin.
	/// OnJoinedRoom and OnPhotonPlayerConnected use it to tell a reconnection from a fresh match.
	/// </summary>
	public static string roomName =string.Empty;
	/// <summary>
	/// OnDisconnectedDataSend sends this table as it is, and the receiver casts its "turn" entry to
	/// int.
	/// </summary>
	public static ExitGames.Client.Photon.Hashtable backUp = new ExitGames.Client.Photon.Hashtable();
	
	/// <summary>
	/// OnPhotonPlayerConnected acts only while this is empty, and LeaveRoom resets it.
	/// </summary>
	public static string PlayfabSharedGroupId = string.Empty;
	public static string OpponentPlayfabId = string.Empty;
	/// <summary>
	/// NetworkManager.LeaveRoom sets both counters back to 0.
	/// </summary>
	public static int turnSkipCount = 0;
	public static int opponentSkipTurnCount = 0;
	public static int maxSkipTurnCount = 3;

    //Game Completed
    public static bool IsMulitplayerGameCompleted = false;

	public static bool IsConnectedToPhoton = false;
	
	public static string OpponentImgUrl = "0";
}

public static class Keys
{
	public static string PLAYER_IMG_URL = "PLAYER_IMG_URL";
	public static string PLAYER_NAME = "PLAYER_NAME";
	public static string IS_NEW_USER= "IS_NEW_USER";
	public static string LOGIN_TYPE= "LOGIN_TYPE";
	public static string MUSIC_ENABLED = "MUSIC_ENABLED";
	public static string SOUND_ENABLED = "SOUND_ENABLED";
	
	public static string TOTAL_GOLD_COINS = "TOTAL_GOLD_COINS";
	public static string VS_COMPUTER_WIN_STATS = "VS_COMPUTER_WIN_STATS";
	public static string VS_COMPUTER_LOSE_STATS = "VS_COMPUTER_LOSE_STATS";
	public static string VS_MULTIPLAYER_WIN_STATS = "VS_MULTIPLAYER_WIN_STATS";
	public static string VS_MULTIPLAYER_LOSE_STATS = "VS_MULTIPLAYER_LOSE_STATS";
	public static string IS_MUSIC_ON = "IS_MUSIC_ON";
	public static string IS_SOUND_ON = "IS_SOUND_ON";

	//GameHistory
	public static string TWO_PLAYER_PLAYER1_NAME = "TWO_PLAYER1";
	/// <summary>
	/// The stored strings differ from the field names (for example TWO_PLAYER1), so any saved data
	/// depends on the string values, not the field names.
	/// </summary>
	public static string TWO_PLAYER_PLAYER2_NAME = "TWO_PLAYER2";
	public static string THREE_PLAYER_PLAYER1_NAME = "THREE_PLAYER1";
	public static string THREE_PLAYER_PLAYER2_NAME = "THREE_PLAYER2";
	public static string THREE_PLAYER_PLAYER3_NAME = "THREE_PLAYER3";
	public static string FOUR_PLAYER_PLAYER1_NAME = "FOUR_PLAYER1";
	public static string FOUR_PLAYER_PLAYER2_NAME = "FOUR_PLAYER2";
	public static string FOUR_PLAYER_PLAYER3_NAME = "FOUR_PLAYER3";
	public static string FOUR_PLAYER_PLAYER4_NAME = "FOUR_PLAYER4";

	public static string IS_PRIVACY_POLICY_SHOWN = "IS_PRIVACY_POLICY_SHOWN";
	
}


public class WinnerInfo
{
    public Core.PlayerID  playerId;
    public string playerName;
    public bool isWinner;
    public Core.GameMode gameMode;
}
