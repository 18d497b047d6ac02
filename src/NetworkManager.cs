/*
 * Keeps one Photon connection that survives scene loads, for two-player matches, and links it to
 * the game's EventHandler. Dice and coin values come in as EventHandler events and go out as
 * reliable Photon RaiseEvent calls. Incoming Photon events are decoded in OnEvent and raised again
 * as local events. Update checks the connection every frame and, after login, either rejoins the
 * last room or reconnects. Room callbacks fill Globals and Config with the room name, opponent and
 * turn identity, and LeaveRoom clears that state before leaving.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using Photon;
using Core;

using ExitGames.Client.Photon;
using UnityEngine.UI;

public class NetworkManager : PunBehaviour
{
    /// <summary>
    /// Each member goes over the network as a byte event code, so both clients need the same order.
    /// Inserting a member changes the code of every member after it.
    /// </summary>
    public enum EventCodes
    {
        ON_SEND_DICE_DATA,
        ON_SEND_COIN_DATA,
        ON_SEND_COIN_ANIMATION_COMPLETED,
		ON_SEND_PLAYER_LEFT_ROOM,
		ON_DICONNECTED_PLAYER_DATA_RECIEVED,
		ON_GAMEPLAY_PLAYER_TURN_TIMER,
		ON_GAMEPLAY_PLAYER_TURN_TIMER_RECIEVED,
        EVENT_CODES_COUNT
    }
	private static NetworkManager _instance;
	public string UserId;

    public string gameVersion = "1.0";
	/// <summary>
	/// Static, so every instance shares it. Awake adds both keys once. Later methods overwrite them
	/// through the indexer before setting them as the local player's custom properties.
	/// </summary>
	public static  ExitGames.Client.Photon.Hashtable playerHastable = new ExitGames.Client.Photon.Hashtable();
	public  string playerImgUrl = "0";
	public  string playerName = "Player";
	/// <summary>
	/// Sets the room capacity. A room count equal to this value is what starts a match in
	/// OnJoinedRoom and OnPhotonPlayerConnected.
	/// </summary>
	private const int MAX_PLAYERS = 2;

	public Font mFont;

	public UiManager uiManager;
	public LogScript log;
	public PlayFabLogin playfabLoginObj;
	public ToastMessage toatMsgObj;
	public static NetworkManager instance
	{
		get
		{
			return _instance;
		}
	}
  
	/// <summary>
	/// A copy that finds another NetworkManager already present destroys itself. Only the copy that
	/// stays registers OnEvent, survives scene loads and fills the property table, so Add never
	/// meets an existing key.
	/// </summary>
	void Awake ()
	{
		if (FindObjectsOfType<NetworkManager>().Length > 1)
		{
			Destroy(gameObject);
		}
		else
		{	
			_instance = this;		
			PhotonNetwork.OnEventCall = this.OnEvent;
			 PhotonNetwork.autoJoinLobby = true;
			DontDestroyOnLoad(gameObject);

			// A snapshot taken at startup. CheckForInternetConnection refreshes it.
			Config.isInternetAvailable = Application.internetReachability != NetworkReachability.NotReachable;

			
			NetworkManager.playerHastable.Add (Const.imgUrlKey ,PlayerPrefsManager.GetPlayerImgUrl());
			NetworkManager.playerHastable.Add (Const.outOffFocus ,false);
		}	
	}

	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps the send handlers attached only
		// while this component is enabled.
		EventHandler.AddListener(EEventID.EVENT_ON_SEND_MULITPLAYER_DICE_DATA ,CbEventOnSendDiceDataEvent);
        EventHandler.AddListener(EEventID.EVENT_ON_SEND_MULITPLAYER_COIN_DATA ,CbEventOnSendCoinDataEvent);
	}

	void OnDisable()
	{
		EventHandler.RemoveListener(EEventID.EVENT_ON_SEND_MULITPLAYER_DICE_DATA ,CbEventOnSendDiceDataEvent);
        EventHandler.RemoveListener(EEventID.EVENT_ON_SEND_MULITPLAYER_COIN_DATA ,CbEventOnSendCoinDataEvent);
	}

	/// <summary>
	/// Chooses a branch by event code. Each branch casts content to the type its sender raised: int
	/// for dice and coin, bool for the animation flag, float for the timer, and a Hashtable for the
	/// backup. A payload of another type makes the unboxing cast throw InvalidCastException.
	/// </summary>
	void OnEvent(byte eventcode, object content, int senderid)
	{
        // GetMulitplayerTurn returns 0 when there is no room or no turn property, so this log line
        // works even outside a room.
        Debug.Log("current Player Turn \"OnEvent\" : " + PhotonNetwork.room.GetMulitplayerTurn());
        if (Globals.roomName != string.Empty)
        {
            log.UpdateLblString("Cached event");
        }

		if(eventcode == (byte)EventCodes.ON_SEND_DICE_DATA)
		{
			int dicedata = (int)content;
			Debug.Log("onEvent Dice Data Recieved : " + dicedata);
			EventHandler.TriggerEvent(EEventID.EVENT_ON_RECIEVED_MULITPLAYER_DICE_DATA ,dicedata);
		}
		else if(eventcode == (byte)EventCodes.ON_SEND_COIN_DATA)
		{
			int coindata = (int)content;
			Debug.Log("onEvent Coin Data Recieved : " + coindata);
			EventHandler.TriggerEvent(EEventID.EVENT_ON_RECIEVED_MULITPLAYER_COIN_DATA, coindata);
		}
		else if(eventcode == (byte)EventCodes.ON_SEND_COIN_ANIMATION_COMPLETED)
		{
			bool flag = (bool)content;
			EventHandler.TriggerEvent(EEventID.EVENT_ON_RECIEVED_MULITPLAYER_COIN_ANIMATION_COMPLETE, flag);
		}else if(eventcode == (byte)EventCodes.ON_SEND_PLAYER_LEFT_ROOM)
		{
			EventHandler.TriggerEvent(EEventID.EVENT_ON_PLAYER_LEFT_ROOM_IN_GAME, string.Empty);
		}else if(eventcode == (byte)EventCodes.ON_DICONNECTED_PLAYER_DATA_RECIEVED)
		{
			// Expects the Globals.backUp table sent by OnDisconnectedDataSend. If "turn" is
			// missing, the int cast of a null value throws.
			Hashtable disconnectData = content as Hashtable;
			int turn = (int)disconnectData["turn"];
			var move = disconnectData["move"];
			log.TempLblString("ON_DICONNECTED_PLAYER_DATA_RECIEVED : "+move);
			
		}
		else if(eventcode == (byte)EventCodes.ON_GAMEPLAY_PLAYER_TURN_TIMER)
		{
			// This is the request half of a round trip. AskGameplayPlayerTurnTimer on the peer
			// raises this code, and here it becomes a local EVENT_ON_GAMEPLAY_PLAYER_TURN_TIME
			// event. A reply sent with SendPlayerTurnTimer arrives under the next branch's code.
			GetPlayerTurnTimer();

		}else if(eventcode == (byte)EventCodes.ON_GAMEPLAY_PLAYER_TURN_TIMER_RECIEVED)
		{
			float sendTime = (float)content;
			log.TempLblString("Time Recived from photon :"+sendTime);
			EventHandler.TriggerEvent(EEventID.EVENT_ON_RECIEVED_GAMEPLAY_PLAYER_TURN_TIME ,sendTime);
		}
	}

	public void SendPlayerTurnTimer(float time)
	{
		log.TempLblString("Time Sent from photon :"+time);
		byte eventCode = (byte)EventCodes.ON_GAMEPLAY_PLAYER_TURN_TIMER_RECIEVED;
		bool reliable = true;
		// With null options, Photon delivers the event to the other players in the room, not back
		// to this client.
		PhotonNetwork.RaiseEvent(eventCode, time, reliable, null);
	}

	public void GetPlayerTurnTimer()
	{
		EventHandler.TriggerEvent(EEventID.EVENT_ON_GAMEPLAY_PLAYER_TURN_TIME ,string.Empty);
	}
	public void AskGameplayPlayerTurnTimer()
	{
		// The receiver never reads this bool. Only the event code matters.
		bool flag = true;
		byte eventCode = (byte)EventCodes.ON_GAMEPLAY_PLAYER_TURN_TIMER;
		bool reliable = true;
		PhotonNetwork.RaiseEvent(eventCode, flag, reliable, null);
	}
	public void SendCoinAniamtionCompleteData(bool flag)
	{
		byte eventCode = (byte)EventCodes.ON_SEND_COIN_ANIMATION_COMPLETED;
		bool reliable = true;
		PhotonNetwork.RaiseEvent(eventCode, flag, reliable, null);
	}

	public void OnDisconnectedDataSend()
	{
		byte eventCode = (byte)EventCodes.ON_DICONNECTED_PLAYER_DATA_RECIEVED;
		bool reliable = true;
		PhotonNetwork.RaiseEvent(eventCode,Globals.backUp, reliable, null);
	}


	/// <summary>
	/// Passes the EventHandler payload on unchanged. The receiver unboxes it as int, so the sender
	/// must pass an int.
	/// </summary>
	private void CbEventOnSendDiceDataEvent(object data)
	{
		byte eventCode = (byte)EventCodes.ON_SEND_DICE_DATA;
		bool reliable = true;
		PhotonNetwork.RaiseEvent(eventCode, data,reliable, null);
	}

	private void CbEventOnSendCoinDataEvent(object data)
	{
        // This cast throws before anything is sent if the payload is not an int.
        Debug.Log("CbEventOnSendCoinDataEvent : " + (int)data);
		byte eventCode = (byte)EventCodes.ON_SEND_COIN_DATA;
		bool reliable = true;
        PhotonNetwork.RaiseEvent(eventCode, data,reliable, null );
	}
	
	void SendOnPlayerLeftRoom()
	{
		byte eventCode = (byte)EventCodes.ON_SEND_PLAYER_LEFT_ROOM;
		bool reliable = true;
		// The receiver ignores the payload 1 and raises EVENT_ON_PLAYER_LEFT_ROOM_IN_GAME with an
		// empty string.
		PhotonNetwork.RaiseEvent(eventCode, 1,reliable, null);
	}


    public void SetMulitplayerTurn()
    {
        // Through TurnExtension, this writes Config.currentMulitplayerTurn into the room's "Turn"
        // custom property, which other clients read with GetCurrentMultiplayerTurn.
        PhotonNetwork.room.SetMulitplayerTurn(Config.currentMulitplayerTurn, true);
    }
    public int GetCurrentMultiplayerTurn()
    {
        return PhotonNetwork.room.GetMulitplayerTurn();
    }


    //Photon Functions

    void Start()
    {
    }
    /// <summary>
    /// Runs every frame. It shows the connection state on the debug label and, once the user has
    /// logged in, treats the state Disconnected with detail PeerCreated as a dropped connection to
    /// recover from.
    /// </summary>
    void Update()
    {
        ConnectionState s = PhotonNetwork.connectionState;
        ClientState d = PhotonNetwork.connectionStateDetailed;
        string str = s.ToString() + "_" + d.ToString();
        log.UpdateLblString(str);
        if (Config.isUserLogedIn)
        {
            if (s == ConnectionState.Disconnected && d == ClientState.PeerCreated)
            {
                Globals.IsConnectedToPhoton = false;
                if (playfabLoginObj.IsInternetAvailable())
                {
                    // A remembered room means LeaveRoom has not run since the last join, so it
                    // rejoins the same room. roomName is set first so that OnJoinedRoom takes its
                    // reconnection branch.
                    if (Globals.previousRoomName != string.Empty)
                    {
                        Globals.roomName = Globals.previousRoomName;
                        //Rejoin Previous Room
                        log.TempLblString(string.Empty);
                        log.TempLblString("ReconnectAndRejoin");
						EventHandler.TriggerEvent(EEventID.EVENT_ON_DEMO_EVENT, "ReconnectAndRejoin");
                        // While the state stays Disconnected/PeerCreated, this branch runs again
                        // on each frame, so the attempt repeats until the state changes.
                        if(PhotonNetwork.ReconnectAndRejoin())
                        {
                            
                        }else
                        {
                            log.TempLblString("ReconnectAndRejoinFailed");
                        }
                    }
                    else
                    {
						EventHandler.TriggerEvent(EEventID.EVENT_ON_DEMO_EVENT ,"in Update");
						// From other scenes, outside the two online modes, a dropped connection is
						// left alone.
						if(SceneManager.GetActiveScene().name == Config.MAIN_MENU_SCENE || Config.currentGameMode == GameMode.MULITPLAYER 
						|| Config.currentGameMode == GameMode.PLAY_WITH_FRIENDS)
						{
							ConnectToPhoton();
						}
                        
                    }

                }
            }
        }
    }


    public void UpdatePlayerDetails()
    {
    }

    /// <summary>
    /// The guest-login path. The nickname becomes both the authentication user id and the player
    /// name. It connects with version "0.5" while the other overload uses gameVersion, and Photon
    /// only matches clients that use the same version string.
    /// </summary>
    public void ConnectToPhoton(string nickName)
    {

		if (PhotonNetwork.AuthValues == null)
		{
			PhotonNetwork.AuthValues = new AuthenticationValues();
		}

        PhotonNetwork.AuthValues.UserId = nickName;
        PhotonNetwork.playerName = nickName;

        PhotonNetwork.ConnectUsingSettings("0.5");

        PhotonHandler.StopFallbackSendAckThread();

    }
    /// <summary>
    /// The reconnect path called from Update. Globals.playFabLoginId needs at least 4 characters,
    /// or Substring(0, 4) throws ArgumentOutOfRangeException; its default empty value throws.
    /// Example: "abcd1234" gives "Guestabcd".
    /// </summary>
    public void ConnectToPhoton()
    {
        log.TempLblString(string.Empty);
        Debug.Log("ConnectToPhoton");
        Config.myName = "Guest" +  Globals.playFabLoginId.Substring(0 ,4);
		playerHastable[Const.imgUrlKey] = PlayerPrefsManager.GetPlayerImgUrl();
		playerHastable[Const.outOffFocus] = false;
		PhotonNetwork.playerName = PlayerPrefsManager.GetPlayerName();
		PhotonNetwork.player.NickName = PlayerPrefsManager.GetPlayerName();
		PhotonNetwork.SetPlayerCustomProperties(playerHastable);
		PhotonNetwork.ConnectUsingSettings(this.gameVersion);
        // The value is in milliseconds.
        PhotonNetwork.networkingPeer.DisconnectTimeout = 3000;
        PhotonNetwork.automaticallySyncScene = false;
    }

    
    public override void OnConnectedToMaster()
    {
        // Setting this flag turns on the connection recovery in Update.
        Config.isUserLogedIn = true;
        Globals.IsConnectedToPhoton = true;
    }

    public override void OnJoinedLobby()
    {
        base.OnJoinedLobby();
        Config.isUserLogedIn = true;
        Globals.IsConnectedToPhoton = true;
    }

    /// <summary>
    /// Switches from LoginScene to MainMenuScene after connecting. In any other scene it only
    /// records the user id.
    /// </summary>
    public override void OnConnectedToPhoton()
    {
        UserId = PhotonNetwork.player.UserId;

        if (SceneManager.GetActiveScene().name == "LoginScene")
        {
            SceneManager.LoadScene("MainMenuScene");
        }
    }

    public override void OnConnectionFail(DisconnectCause cause)
    {
        log.TempLblString(log.tempLbl.text + "\n" +cause.ToString());
        Debug.Log("OnConnectionFail");
    }

    public override void OnDisconnectedFromPhoton()
    {
    }

    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        Debug.Log(codeAndMsg[0]);
        Debug.Log(codeAndMsg[1]);
        int c = System.Convert.ToInt32(codeAndMsg[0]);
        // Only code 32758 is handled, and it is shown to the user as no table for the entered
        // code. Other failures are only logged.
        if (c == 32758)
        {
            EventHandler.TriggerEvent(EEventID.EVENT_ON_PRIVATE_DOES_NOT_EXISTS, string.Empty);
            Debug.Log("Room does not exists");
            ToastManager.instance.ShowToast("There is no empty table found with this code");

        }
    }

    public override void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
    }

    public override void OnCreatedRoom()
    {
        base.OnCreatedRoom();
        Debug.Log("OnCreatedRoom");
        // The room creator becomes multiplayer id 0 and OnJoinedRoom gives the joiner id 1. Both
        // start with RED to move.
        Config.currentPlayerTurn = PlayerID.RED;
        Config.myMulitplayerId = 0;
        Globals.previousRoomName = PhotonNetwork.room.Name;
    }

    /// <summary>
    /// Skips players flagged inactive, which PlayerTtl keeps in the room after they drop. Example:
    /// 2 players listed with 1 inactive returns 1.
    /// </summary>
    public int GetTotalPlayersInRoom()
    {
        int c =0;
        PhotonPlayer[] players = PhotonNetwork.playerList;
        for(int i=0;i<players.Length;i++)
        {
            if(players[i].IsInactive)
            {
                continue;
            }
            c++;
        }
        Debug.Log("Players Online Count :"+c);
        return c;
    }

    public void CheckForInternetConnection()
    {
        Config.isInternetAvailable = Application.internetReachability != NetworkReachability.NotReachable;
    }
    public override void OnLeftRoom()
    {
        Debug.Log("OnLeftRoom()");
        log.TempLblString(log.tempLbl.text + "\nOnLeftRoom");
    }

    /// <summary>
    /// Runs for both creating and joining. A creator sees one player and waits. The second player
    /// sees MAX_PLAYERS and starts the match from its side, while the creator starts it in
    /// OnPhotonPlayerConnected.
    /// </summary>
    public override void OnJoinedRoom()
    {
        Globals.previousRoomName = PhotonNetwork.room.Name;
        log.TempLblString("OnJoinedRoom : " + PhotonNetwork.room.Name);
		Debug.Log("OnJoinedRoom");
        if (PhotonNetwork.room.PlayerCount == MAX_PLAYERS)
        {
            
            // A fresh match: otherPlayers[0] is the only other player in a 2-player room. The
            // joiner takes id 1, joins the shared group and spends 100 currency.
            if (Globals.roomName == string.Empty)
            {
                
                Config.opponentName = PhotonNetwork.otherPlayers[0].NickName;
                Config.currentPlayerTurn = PlayerID.RED;
                Config.myMulitplayerId = 1;
                Globals.OpponentPlayfabId = PhotonNetwork.otherPlayers[0].UserId;
                playfabLoginObj.AddSharedGroupDataMemeber();
                playfabLoginObj.SubstractVirtualCurrency(100);
                Hashtable cpro = PhotonNetwork.otherPlayers[0].CustomProperties;
                EventHandler.TriggerEvent(EEventID.EVENT_ON_STOP_SEARCHING_ANIMATION, cpro);
            }

            // A reconnection: Update set roomName just before ReconnectAndRejoin.
            if(Globals.roomName != string.Empty) //For Player Reconnection Scenario
            {
                log.TempLblString("CurrentTurn : " + GetCurrentMultiplayerTurn());
                EventHandler.TriggerEvent(EEventID.EVENT_ON_PLAYER_RECONNECTED_AND_REJOIN ,string.Empty);
            }
        }
        else
        {
            Debug.Log("Waiting for another player");
        }
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
       Debug.Log("OnPhotonPlayerConnected");
        Globals.previousRoomName = PhotonNetwork.room.Name;
        log.TempLblString("OnPhotonPlayerConnected : " + PhotonNetwork.room.Name);
        // The creator's side of starting a match. It acts only while no shared group id is
        // recorded.
        if (PhotonNetwork.room.PlayerCount == MAX_PLAYERS && Globals.PlayfabSharedGroupId == string.Empty)
        {
            
            Debug.Log("OnPhotonPlayerConnected");

            // Set on reconnection too. UserId is visible here because the rooms use PublishUserId.
            Globals.OpponentPlayfabId = newPlayer.UserId;
            if(Globals.roomName == string.Empty)
            {
                Config.opponentName = newPlayer.NickName;
                playfabLoginObj.AddSharedGroupDataMemeber();
                playfabLoginObj.SubstractVirtualCurrency(100);
                Hashtable cpro = newPlayer.CustomProperties;
                
                EventHandler.TriggerEvent(EEventID.EVENT_ON_STOP_SEARCHING_ANIMATION, cpro);
            }
            
            
        }
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        log.TempLblString("#############OnPhotonPlayerDisconnected");
        // Skipped when the player is this client's own login id or after the game is marked
        // complete. Otherwise it counts as the opponent leaving.
        if(Globals.photonLoginId != otherPlayer.UserId && !Globals.IsMulitplayerGameCompleted)
        {
            Debug.Log("Other player disconnected! " + otherPlayer.ToStringFull());		
            log.TempLblString("OtherPlayer Disconnected : " + otherPlayer.ToStringFull());

            EventHandler.TriggerEvent(EEventID.EVENT_ON_PLAYER_LEFT_ROOM_IN_GAME, string.Empty);
        }
    }

    public int GenerateRandomNumber()
    {
        // The upper bound is exclusive for ints, so this returns 2 to 99.
        return UnityEngine.Random.Range(2,100);
    }

    public void JoinRapidGameRoom()
    {
		playerHastable[Const.imgUrlKey] = PlayerPrefsManager.GetPlayerImgUrl();
		playerHastable[Const.outOffFocus] = false;
		PhotonNetwork.playerName = PlayerPrefsManager.GetPlayerName();
		PhotonNetwork.player.NickName = PlayerPrefsManager.GetPlayerName();
		PhotonNetwork.SetPlayerCustomProperties(playerHastable);

        Debug.Log("JoinRapidGameRoom");
		// If no open, visible room exists, OnPhotonRandomJoinFailed creates one.
		PhotonNetwork.JoinRandomRoom();
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        Debug.Log("OnPhotonRandomJoinFailed");
        log.TempLblString("OnPhotonRandomJoinFailed");
        RoomOptions room = new RoomOptions();

        room.IsOpen = true;
        room.IsVisible = true;
        room.MaxPlayers = MAX_PLAYERS;
        room.CleanupCacheOnLeave = true;
        // EmptyRoomTtl 0 closes the room once it is empty. PlayerTtl 120000 keeps a dropped
        // player's slot for two minutes so ReconnectAndRejoin can bring them back. A null name
        // lets the server choose one.
        room.EmptyRoomTtl = 0;
        room.PlayerTtl = 120000;
        room.PublishUserId =true;
        PhotonNetwork.CreateRoom(null ,room, TypedLobby.Default);
        
    }

    public void CreatePrivateRoom(string roomName)
    {
		playerHastable[Const.imgUrlKey] = PlayerPrefsManager.GetPlayerImgUrl();
		playerHastable[Const.outOffFocus] = false;
		PhotonNetwork.playerName = PlayerPrefsManager.GetPlayerName();
		PhotonNetwork.player.NickName = PlayerPrefsManager.GetPlayerName();
		PhotonNetwork.SetPlayerCustomProperties(playerHastable);
        RoomOptions room = new RoomOptions();
        room.IsOpen = true;
        // The room is hidden from random matchmaking, so only a client that knows the name reaches
        // it. With JoinOrCreate, the first caller creates the room and a second caller with the
        // same name joins it. EmptyRoomTtl keeps an empty room for two minutes.
        room.IsVisible = false;
        
        room.MaxPlayers = MAX_PLAYERS;
        room.CleanupCacheOnLeave = true;
        room.EmptyRoomTtl = 120000;
        room.PlayerTtl = 120000;
        room.PublishUserId = true;

        PhotonNetwork.JoinOrCreateRoom(roomName, room, TypedLobby.Default);
        
    }

    public void JoinPrivateRoom(string roomName)
    {
		playerHastable[Const.imgUrlKey] = PlayerPrefsManager.GetPlayerImgUrl();
		playerHastable[Const.outOffFocus] = false;
		PhotonNetwork.playerName = PlayerPrefsManager.GetPlayerName();
		PhotonNetwork.player.NickName = PlayerPrefsManager.GetPlayerName();
		PhotonNetwork.SetPlayerCustomProperties(playerHastable);
        // An unknown name fails through OnPhotonJoinRoomFailed.
        PhotonNetwork.JoinRoom(roomName);
    }

    public override void OnReceivedRoomListUpdate()
    {
        base.OnReceivedRoomListUpdate();

        RoomInfo[] roomInfos = PhotonNetwork.GetRoomList();
        Debug.Log("OnReceivedRoomListUpdate : "+roomInfos.Length);
    }
    

    /// <summary>
    /// Clears all match state first, so Update no longer sees a previous room and will not try to
    /// rejoin. flag is Photon's becomeInactive argument, and the default false leaves the room for
    /// good.
    /// </summary>
    public void LeaveRoom(bool flag = false)
    {
        playfabLoginObj.RemoveSharedGroupDataMember();
        Globals.PlayfabSharedGroupId = string.Empty;
        Globals.previousRoomName = string.Empty;
        Globals.roomName = string.Empty;
        Globals.OpponentPlayfabId = string.Empty;
        Config.opponentName = "Opponent";
        Globals.turnSkipCount = 0;
        Globals.opponentSkipTurnCount = 0;
        PhotonNetwork.LeaveRoom(flag);
    }
}
