// Stand-in for Photon (the PUN client, Photon Cloud and ExitGames.Client.Photon): plays the cloud in this
// process, with no network. Rooms live in Cloud; PhotonNetwork is this phone's client and SecondPeer the
// other phone. Results reach the client in later frames, through the callbacks of every active PunBehaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    // Returns null for a missing key.
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get => TryGetValue(key, out var value) ? value : null;
            set => base[key] = value;
        }

        internal void Merge(Hashtable other)
        {
            foreach (var pair in other) base[pair.Key] = pair.Value;
        }
    }
}

namespace Photon
{
    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToPhoton() { }
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
        public virtual void OnConnectionFail(DisconnectCause cause) { }
        public virtual void OnDisconnectedFromPhoton() { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
        public virtual void OnReceivedRoomListUpdate() { }
    }
}

public enum ConnectionState { Disconnected, Connecting, Connected }

public enum ClientState { PeerCreated, ConnectingToNameServer, ConnectedToMaster, JoinedLobby, Joining, Joined, Leaving }

public enum DisconnectCause { ExceptionOnConnect, DisconnectByClientTimeout }

public class AuthenticationValues
{
    public string UserId;
}

public class TypedLobby
{
    public static TypedLobby Default = new TypedLobby();
}

public class RaiseEventOptions
{
}

public class RoomOptions
{
    public bool IsOpen = true, IsVisible = true, CleanupCacheOnLeave, PublishUserId;
    public byte MaxPlayers;
    public int EmptyRoomTtl, PlayerTtl;
}

public class RoomInfo
{
    public string Name { get; internal set; }
    public Hashtable CustomProperties { get; } = new Hashtable();
}

public class Room : RoomInfo
{
    internal RoomOptions options;
    internal List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int lastActor;

    public int PlayerCount => players.Count(p => !p.IsInactive);

    /// <summary>
    /// The properties are merged only into this object. No property-change callback is sent, and a
    /// null value is stored rather than removing the key, unlike PUN.
    /// </summary>
    public void SetCustomProperties(Hashtable properties) => CustomProperties.Merge(properties);
}

public class PhotonPlayer
{
    public string NickName, UserId;
    public int ID;
    public bool IsInactive;
    public Hashtable CustomProperties = new Hashtable();
    // What reaches this player's phone: an event raised to it, another player coming (true) or going (false).
    internal Action<byte, object, int> received;
    internal Action<PhotonPlayer, bool> othersChanged;

    public string ToStringFull() => "#" + ID + " '" + NickName + "' " + string.Join(", ", CustomProperties.Select(p => p.Key + "=" + p.Value));
}

public class NetworkingPeer
{
    /// <summary>
    /// Nothing reads this field in the stub; a connection is lost only when internet reachability
    /// drops.
    /// </summary>
    public int DisconnectTimeout;
}

public static class PhotonHandler
{
    /// <summary>
    /// This does nothing in the stub, whereas PUN stops its background thread that keeps sending
    /// acknowledgements.
    /// </summary>
    public static void StopFallbackSendAckThread() { }
}

// The rooms of the cloud.
internal static class Cloud
{
    internal static Dictionary<string, Room> rooms = new Dictionary<string, Room>();

    internal static Room[] Rooms() => rooms.Values.ToArray();

    static bool HasPlace(Room r) => r.options.IsOpen && (r.options.MaxPlayers == 0 || r.players.Count < r.options.MaxPlayers);

    internal static Room Create(PhotonPlayer player, string name, RoomOptions options)
    {
        name = name ?? Guid.NewGuid().ToString("N");
        if (rooms.ContainsKey(name)) return null;
        var room = new Room { Name = name, options = options };
        rooms[name] = room;
        return Enter(player, room);
    }

    internal static Room Join(PhotonPlayer player, string name) =>
        rooms.TryGetValue(name, out var room) && HasPlace(room) ? Enter(player, room) : null;

    internal static Room JoinRandom(PhotonPlayer player)
    {
        var room = rooms.Values.FirstOrDefault(r => r.options.IsVisible && HasPlace(r));
        return room == null ? null : Enter(player, room);
    }

    // A player who left the room inactive takes his place again.
    internal static Room Rejoin(PhotonPlayer player, string name)
    {
        if (!rooms.TryGetValue(name, out var room) || !room.players.Contains(player)) return Join(player, name);
        player.IsInactive = false;
        return room;
    }

    static Room Enter(PhotonPlayer player, Room room)
    {
        player.ID = ++room.lastActor;
        player.IsInactive = false;
        foreach (var other in room.players) other.othersChanged?.Invoke(player, true);
        room.players.Add(player);
        return room;
    }

    internal static void Leave(PhotonPlayer player, Room room, bool becomeInactive)
    {
        // The player becomes inactive whatever PlayerTtl is, and stays inactive with no time
        // limit. In Photon, a PlayerTtl of zero removes the player instead.
        if (becomeInactive) player.IsInactive = true; else room.players.Remove(player);
        foreach (var other in room.players.Where(p => p != player)) other.othersChanged?.Invoke(player, false);
        // A room is removed only when every player is inactive and EmptyRoomTtl is zero. A nonzero
        // EmptyRoomTtl keeps the room for good here, while Photon drops it once that time runs
        // out.
        if (room.players.All(p => p.IsInactive) && room.options.EmptyRoomTtl == 0) rooms.Remove(room.Name);
    }

    internal static void Raise(PhotonPlayer sender, Room room, byte code, object content)
    {
        foreach (var other in room.players.Where(p => p != sender && !p.IsInactive)) other.received?.Invoke(code, content, sender.ID);
    }
}

// This phone's client.
public static class PhotonNetwork
{
    public delegate void EventCallback(byte eventCode, object content, int senderId);

    public static EventCallback OnEventCall;
    public static bool autoJoinLobby, automaticallySyncScene;
    public static AuthenticationValues AuthValues;
    public static NetworkingPeer networkingPeer = new NetworkingPeer();
    public static ConnectionState connectionState;
    public static ClientState connectionStateDetailed;
    public static PhotonPlayer player;
    public static Room room;
    static string lastRoom;
    static int session;
    static Queue<(int session, Action step)> pending = new Queue<(int, Action)>();

    // A new client, and a cloud with no rooms.
    internal static void Reset()
    {
        Cloud.rooms.Clear();
        pending.Clear();
        OnEventCall = null;
        AuthValues = null;
        room = null;
        lastRoom = null;
        autoJoinLobby = true;
        connectionState = ConnectionState.Disconnected;
        connectionStateDetailed = ClientState.PeerCreated;
        player = NewPlayer();
    }

    public static string playerName { get => player.NickName; set => player.NickName = value; }
    public static bool inRoom => room != null;
    public static PhotonPlayer[] playerList => room == null ? new[] { player } : room.players.ToArray();
    public static PhotonPlayer[] otherPlayers => room == null ? new PhotonPlayer[0] : room.players.Where(p => p != player).ToArray();

    static PhotonPlayer NewPlayer()
    {
        var p = new PhotonPlayer();
        p.received = (code, content, sender) => Later(() => OnEventCall?.Invoke(code, content, sender));
        p.othersChanged = (other, came) => Later(() => Send(b =>
        {
            if (came) b.OnPhotonPlayerConnected(other); else b.OnPhotonPlayerDisconnected(other);
        }));
        return p;
    }

    static void Send(Action<Photon.PunBehaviour> callback)
    {
        // Only PunBehaviour components get callbacks here. PUN also calls the method by name on
        // any other MonoBehaviour that declares it.
        foreach (var b in UnityEngine.Object.FindObjectsOfType<Photon.PunBehaviour>()) callback(b);
    }

    // The step runs in the next frame, unless the connection is lost before.
    static void Later(Action step) => pending.Enqueue((session, step));

    static bool Online => Application.internetReachability != NetworkReachability.NotReachable;

    internal static void Tick()
    {
        if (connectionState != ConnectionState.Disconnected && !Online)
        {
            session++;
            if (room != null) Cloud.Leave(player, room, true);
            lastRoom = room?.Name ?? lastRoom;
            room = null;
            connectionState = ConnectionState.Disconnected;
            connectionStateDetailed = ClientState.PeerCreated;
            // Only OnConnectionFail is sent here, whereas PUN follows it with
            // OnDisconnectedFromPhoton.
            Send(b => b.OnConnectionFail(DisconnectCause.DisconnectByClientTimeout));
        }
        for (int n = pending.Count; n > 0; n--)
        {
            var (s, step) = pending.Dequeue();
            if (s == session) step();
        }
    }

    /// <summary>
    /// The game version is ignored, so all clients share one pool of rooms, unlike PUN, which keeps
    /// versions apart.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion) => Connect(() =>
    {
        if (autoJoinLobby) Later(() => InLobby(b => b.OnJoinedLobby()));
    });

    public static bool ReconnectAndRejoin() => lastRoom != null && Connect(() => Later(() => Entered(Cloud.Rejoin(player, lastRoom), false, 32758)));

    static bool Connect(Action atMaster)
    {
        if (connectionState != ConnectionState.Disconnected)
        {
            Debug.LogWarning("Photon: connecting needs a disconnected client");
            return false;
        }
        connectionState = ConnectionState.Connecting;
        connectionStateDetailed = ClientState.ConnectingToNameServer;
        Later(() =>
        {
            if (!Online)
            {
                connectionState = ConnectionState.Disconnected;
                connectionStateDetailed = ClientState.PeerCreated;
                Send(b => b.OnFailedToConnectToPhoton(DisconnectCause.ExceptionOnConnect));
                return;
            }
            connectionState = ConnectionState.Connected;
            player.UserId = AuthValues?.UserId ?? player.UserId ?? Guid.NewGuid().ToString();
            Send(b => b.OnConnectedToPhoton());
            Later(() =>
            {
                connectionStateDetailed = ClientState.ConnectedToMaster;
                Send(b => b.OnConnectedToMaster());
                atMaster();
            });
        });
        return true;
    }

    static void InLobby(Action<Photon.PunBehaviour> callback)
    {
        connectionStateDetailed = autoJoinLobby ? ClientState.JoinedLobby : ClientState.ConnectedToMaster;
        Send(callback);
    }

    // A room reached, or the failure with its code.
    static void Entered(Room reached, bool created, int failCode)
    {
        room = reached;
        if (room == null)
        {
            InLobby(b =>
            {
                if (failCode == 32760) b.OnPhotonRandomJoinFailed(new object[] { failCode, "No match found" });
                else b.OnPhotonJoinRoomFailed(new object[] { failCode, "Game does not exist" });
            });
            return;
        }
        connectionStateDetailed = ClientState.Joined;
        if (created) Send(b => b.OnCreatedRoom());
        Send(b => b.OnJoinedRoom());
    }

    static void Operation(Action step)
    {
        connectionStateDetailed = ClientState.Joining;
        Later(step);
    }

    public static void CreateRoom(string roomName, RoomOptions options, TypedLobby lobby) =>
        Operation(() => Entered(Cloud.Create(player, roomName, options), true, 32766));

    public static void JoinOrCreateRoom(string roomName, RoomOptions options, TypedLobby lobby) => Operation(() =>
    {
        var joined = Cloud.Join(player, roomName);
        Entered(joined ?? Cloud.Create(player, roomName, options), joined == null, 32765);
    });

    public static void JoinRoom(string roomName) => Operation(() => Entered(Cloud.Join(player, roomName), false, 32758));

    public static void JoinRandomRoom() => Operation(() => Entered(Cloud.JoinRandom(player), false, 32760));

    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (room == null) return false;
        Cloud.Leave(player, room, becomeInactive);
        lastRoom = room.Name;
        room = null;
        connectionStateDetailed = ClientState.Leaving;
        Later(() => InLobby(b => b.OnLeftRoom()));
        return true;
    }

    /// <summary>
    /// This reads the cloud directly at any time, in or out of the lobby, while PUN returns the
    /// list last sent to a client in the lobby.
    /// </summary>
    public static RoomInfo[] GetRoomList() => Cloud.Rooms().Where(r => r.options.IsVisible).ToArray();

    /// <summary>
    /// No callback is sent, and a null value is kept rather than removing the key. Peers in the
    /// room see the change only because they hold this same PhotonPlayer object.
    /// </summary>
    public static void SetPlayerCustomProperties(Hashtable properties) => player.CustomProperties.Merge(properties);

    /// <summary>
    /// sendReliable and options are ignored: the event always goes to every other active player in
    /// the room, so PUN's receiver groups and target actors have no effect here.
    /// </summary>
    public static bool RaiseEvent(byte eventCode, object content, bool sendReliable, RaiseEventOptions options)
    {
        if (room == null) return false;
        Cloud.Raise(player, room, eventCode, content);
        return true;
    }
}

// Stand-in only: the other phone, a second client in this process under its own name and custom properties.
public class SecondPeer
{
    public readonly PhotonPlayer player;
    public Room room;
    public readonly List<(byte code, object content)> received = new List<(byte, object)>();

    public SecondPeer(string name, Hashtable properties)
    {
        player = new PhotonPlayer { NickName = name, UserId = "peer " + name, CustomProperties = properties };
        player.received = (code, content, sender) =>
        {
            received.Add((code, content));
            Engine.Print("Peer received event " + code + ": " + content);
        };
        player.othersChanged = (other, came) => Engine.Print("Peer sees " + other.ToStringFull() + (came ? " join" : " leave"));
    }

    static RoomOptions Options(bool visible) => new RoomOptions { IsVisible = visible, MaxPlayers = 2 };

    public PhotonPlayer[] others => room == null ? new PhotonPlayer[0] : room.players.Where(p => p != player).ToArray();

    public bool JoinRandom() => (room = Cloud.JoinRandom(player) ?? Cloud.Create(player, null, Options(true))) != null;
    public bool Join(string code) => (room = Cloud.Join(player, code)) != null;
    public bool Create(string code) => (room = Cloud.Create(player, code, Options(false))) != null;

    public void Send(byte code, object content)
    {
        if (room != null) Cloud.Raise(player, room, code, content);
    }

    public void Leave()
    {
        if (room != null) Cloud.Leave(player, room, false);
        room = null;
    }
}
