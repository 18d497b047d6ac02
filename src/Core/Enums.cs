namespace Core
{
	public enum CoinStatus
	{
		IN_POCKET,
		OUT_OF_POCKET,
		PLAYING,
		IN_HOME_PATH,
		REACHED_HOME
	}

	/// <summary>
	/// In this order: Coin.coinId, the dice positions and the sprite lists are indexed by it.
	/// </summary>
	public enum PlayerID
	{
		RED,
		GREEN,
		YELLOW,
		BLUE
	}

	public enum PlayerMode
	{
		TWO_PLAYER,
		THREE_PLAYER,
		FOUR_PLAYER
	}

	public enum GameMode
	{
		SINGLE_PLAYER,
		LOCAL_PLAYER,
		AI_SINGLE_PLAYER,
		MULITPLAYER,
		MULTIPLAYER_WITH_BOT,
		PLAY_WITH_FRIENDS
	}

	public enum LoginType
	{
		GUEST,
		FACEBOOK
	}

	public enum Player_type
	{
		PT_HUMAN,
		PT_COMPUTER
	}
}
