using UnityEngine;
using UnityEngine.Events;
using Core;

/// <summary>
/// Coin.
/// 1.Handles the Players coin movement and its state
/// </summary>
public class Coin : MonoBehaviour
{
	public int playerId;
	public int coindIndex;
	public int currentIndexPosition;
	public int coinId;
	public int prevPosIndex;

	public Collider2D collider;

	/// <summary>
	/// Stays -1 while in pocket. Otherwise it is a square on the shared 52-square loop, worked out
	/// from coinId.
	/// </summary>
	public int globalPositionIndex = -1; //coinGlobal position on board.
	public Core.CoinStatus coinState;

	/// <summary>
	/// list of safe position indexs in which coin cannot be killed as well as cannot get trapped.
	/// </summary>
	private int[] savePositionIndexs = { 8, 21, 34, 47 };

	private bool isInSafePosition;

	private bool isOutOfIndex;

    public int slotNumber = 1;
    private void OnEnable()
    {
        this.gameObject.transform.rotation = Quaternion.identity;
    }
	public void SetPlayerId(int id)
	{
		this.playerId = id;
	}

	public void SetCoinIndex(int index)
	{
		this.coindIndex = index;
	}

	/// <summary>
	/// Moves the coin by the provided steps unless it would cross the 57th position
	/// or the coin has already reached its home.
	/// </summary>

	public void SetCurrentIndexPosition(int indexPos)
	{
		// Rejects a move that would pass position 57 or that starts from home. For example, 54 + 3
		// = 57 is applied, but 54 + 4 = 58 is rejected and nothing changes.
		if (this.currentIndexPosition + indexPos >= 58 || this.coinState == Core.CoinStatus.REACHED_HOME)
		{
			isOutOfIndex = true;
		}
		else
		{
			isOutOfIndex = false;
			// The old index is saved before adding, so the previous square stays available after
			// the move.
			this.prevPosIndex = this.currentIndexPosition;
			this.currentIndexPosition += indexPos;
			// Global index, safe flag and status are all derived from the new local index, so they
			// must run after the addition.
			SetCoinGlobalPositionIndex(currentIndexPosition);
			SetSafePositionState(currentIndexPosition);
			SetCoinStatus(currentIndexPosition);
		}
	}

	public bool GetCanMoveCoin()
	{
		return isOutOfIndex;
	}

	public int GetCoinGlobalPositionIndex()
	{
		return this.globalPositionIndex;
	}

	public int GetCurrentIndex()
	{
		return this.currentIndexPosition;
	}

	public void SetPrevPosIndex(int indexPos)
	{
		if (this.currentIndexPosition + indexPos <= CompileTimeConstants.COIN_MAX_POSITION)
		{
			this.prevPosIndex = this.currentIndexPosition;
		}
	}

	public int GetPrevPosIndex()
	{
		return this.prevPosIndex;
	}

	public void ToggleCollider(bool flag)
	{
        // The collider only changes when the current dice roll keeps the coin at or below 56. At
        // 52 with a roll of 5 the call does nothing.
        if(this.currentIndexPosition + Config.DiceRoolValue <= CompileTimeConstants.COIN_HOME_POCKET )
		    this.collider.enabled = flag;
	}

	public bool GetSafePositonState()
	{
		return this.isInSafePosition;
	}

	public Core.CoinStatus GetCoinState()
	{
		return this.coinState;
	}

	public void ResetCoinVars()
	{
		//reset the coin global index and current position 
		this.currentIndexPosition = -1;
		// -1 is the pocket index, which matches the IN_POCKET branch of SetCoinStatus.
		this.globalPositionIndex = -1;
		this.coinState = Core.CoinStatus.IN_POCKET;
	}

	public bool IsCoinReachedHome()
	{
		if (this.coinState == Core.CoinStatus.REACHED_HOME)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Checks if the coin is in safe position then update the
	/// variable to indicate that it is in safe position
	/// </summary>
	private void SetSafePositionState(int index)
	{
		// Safe squares are checked against the coin's own local index, not the global one.
		for (int i = 0; i < this.savePositionIndexs.Length; i++)
		{
			if (index == this.savePositionIndexs[i])
			{
				this.isInSafePosition = true;
				return;
			}
		}
		this.isInSafePosition = false;
	}

	/// <summary>
	/// Sets the coin status according to the   current coin index
	/// </summary>
	/// <param name="index">Current Coin index</param>
	private void SetCoinStatus(int index)
	{
		// Local ranges are -1 pocket, 0 just out, 1..50 common track, 51..55 home path, and 56 or
		// more home.
		if (index == -1)
		{
			this.coinState = Core.CoinStatus.IN_POCKET;
		}
		else if (index == 0)
		{
			this.coinState = Core.CoinStatus.OUT_OF_POCKET;
		}
		else if (index >= 1 && index <= CompileTimeConstants.COIN_COMMON_POSITIONS)
		{
			this.coinState = Core.CoinStatus.PLAYING;
		}
		else if (index >= 51 && index <= 55)
		{
			this.coinState = Core.CoinStatus.IN_HOME_PATH;
		}
		else if (index >= CompileTimeConstants.COIN_HOME_POCKET)
		{
			this.coinState = Core.CoinStatus.REACHED_HOME;
			// Turning off the collider stops a coin that is home from being clicked.
			this.collider.enabled = false;
		}
	}

	/// <summary>
	/// Formula for getting the global index of coin for every specific player
	/// This method will be used to decide the paths for specific players.
	/// </summary>
	/// <param name="currentCoinIndex"></param>
	private void SetCoinGlobalPositionIndex(int currentCoinIndex)
	{
		if (this.coinId == 0)
		{
			RedCoinCurrentBoardPostion(currentCoinIndex);
			return;
		}

		if (this.coinId == 1)
		{
			GreenCoinCurrentBoardPosition(currentCoinIndex);
			return;
		}

		if (this.coinId == 2)
		{
			YellowCoinCurrentBoardPosition(currentCoinIndex);
			return;
		}

		if (this.coinId == 3)
		{
			BlueCoinCurrentBoardPosition(currentCoinIndex);
			return;
		}
	}

	/// <summary>
	/// Calculate global position index for red coin
	/// </summary>
	/// <param name="currentCoinIndex"></param>
	private void RedCoinCurrentBoardPostion(int currentCoinIndex)
	{
		this.globalPositionIndex = currentCoinIndex;

	}

	/// <summary>
	/// Calculate global position index for green coin
	/// </summary>
	/// <param name="currentCoinIndex"></param>
	private void GreenCoinCurrentBoardPosition(int currentCoinIndex)
	{
		// Green starts 13 squares ahead of red. Local 0 maps to global 13, and local 39 wraps to
		// global 0.
		if (currentCoinIndex >= 39)
		{
			this.globalPositionIndex = currentCoinIndex - 39;
		}
		else
		{
			this.globalPositionIndex = currentCoinIndex + CompileTimeConstants.GREEN_PLAYER_START_INDEX;
		}
	}

	/// <summary>
	/// Calculate global position index for yellow coin
	/// </summary>
	/// <param name="currentCoinIndex"></param>
	private void YellowCoinCurrentBoardPosition(int currentCoinIndex)
	{
		// Yellow is offset by 26: local 25 maps to global 51, and local 26 wraps to 0.
		if (currentCoinIndex >= 26)
		{
			this.globalPositionIndex = currentCoinIndex - 26;
		}
		else
		{
			this.globalPositionIndex = currentCoinIndex + CompileTimeConstants.YELLOW_PLAYER_START_INDEX;
		}
	}

	/// <summary>
	/// Calculate global position index for blue coin
	/// </summary>
	/// <param name="currentCoinIndex"></param>
	private void BlueCoinCurrentBoardPosition(int currentCoinIndex)
	{
		// Blue is offset by 39: local 12 maps to global 51, and local 13 wraps to 0.
		if (currentCoinIndex >= 13)
		{
			this.globalPositionIndex = currentCoinIndex - 13;
		}
		else
		{
			this.globalPositionIndex = currentCoinIndex + CompileTimeConstants.BLUE_PLAYER_START_INDEX;
		}
	}

	private void OnMouseDown()
	{
		// A coin in the pocket can only be selected when the last roll was a 6.
		if (this.coinState == CoinStatus.IN_POCKET)
		{
			if (Config.DiceRoolValue == CompileTimeConstants.COIN_UNLOCKABLE)
			{
				EventHandler.TriggerEvent(EEventID.EVENT_ON_COIN_SELECTED, coindIndex);
			}
			else
				return;
		}
		else
		{
			EventHandler.TriggerEvent(EEventID.EVENT_ON_COIN_SELECTED, coindIndex);
		}
	}
}
