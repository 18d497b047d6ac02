/*
 * Stores the multiplayer turn as an int under the room property "Turn" and reads it back. Reading
 * returns 0 when there is no room, no properties or no turn yet.
 */
using ExitGames.Client.Photon;

public static class TurnExtension
{
    public static readonly  string TurnPropKey = "Turn";

	public static void SetMulitplayerTurn(this Room room, int turn, bool setStartTime = false)
	{

		if (room == null || room.CustomProperties == null)
		{
			return;
		}
        
		Hashtable customProps = new Hashtable();
		customProps[TurnPropKey] = turn;
     
		room.SetCustomProperties(customProps);
	}
	
	public static int GetMulitplayerTurn(this RoomInfo room)
	{
		if (room == null || room.CustomProperties == null || !room.CustomProperties.ContainsKey(TurnPropKey))
		{
			return 0;
		}

		return (int)room.CustomProperties[TurnPropKey];
	}
}
