/*
 * Holds one player's state on the board: its id, player type, name, coin objects and winner flag.
 * It also keeps fixed initial and offset scale vectors and returns them through getters.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    private Vector3 InitialScale = new Vector3(0.29148f,0.29148f,0.29148f);
    private Vector3 OffsetScale = new Vector3(0.15f,0.15f,0.15f);

    /// <summary>
    /// One slot per coin, matching the starting coinCount and totalPocketCoins of 4.
    /// </summary>
    int[] coinsReachedHome = new int[4]{0,0,0,0};
    int totalPocketCoins = 4;

    public int coinCount = 4;
    
    public Core.Player_type playerType = Core.Player_type.PT_HUMAN;

    public string playerName = "Player";

    public Core.PlayerID playerId;
    public List<GameObject> childCoins = new List<GameObject>();

    public int GetTotalCoinsInPocket()
    {
        return totalPocketCoins;
    }
    
    /// <summary>
    /// Adds count to the total instead of replacing it. Starting from 4, a count of -1 leaves 3.
    /// </summary>
    public void SetTotalPocketCoins(int count)
    {
        totalPocketCoins += count;
    }
    public Vector3 GetInitialScale()
    {
        return InitialScale;
    }

    public Vector3 GetOffsetScale()
    {
        return OffsetScale;
    }
    
    public void AddOffsetToCoins()
    {
        
    }

    public void SetPlayerType(Core.Player_type pType)
    {
        playerType = pType;
    }

    public Core.Player_type GetPlayerType()
    {
        return playerType;
    }

    public Core.PlayerID GetPlayerId()
    {
        return playerId;
    }

    public bool isWinner = false;
}
