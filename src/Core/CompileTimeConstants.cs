namespace Core
{
	internal class CompileTimeConstants
	{
		/// <summary>
		/// A coin leaves the pocket only on this roll value.
		/// </summary>
		public const int COIN_UNLOCKABLE = 6;
		public const int COIN_MAX_POSITION = 57;
		public const int HOME_TRACK = 50;
		public const int GREEN_PLAYER_START_INDEX = 13; //this for global
		public const int RED_PLAYER_START_INDEX = 0; //this for global
		public const int BLUE_PLAYER_START_INDEX = 39; //this for global
		public const int YELLOW_PLAYER_START_INDEX = 26; //this for global

		public const int COIN_HOME_POCKET = 56;
		public const int COIN_COMMON_POSITIONS = 50;

		//definition of priority constants
		public const int PRIORITY_KILL = 600;
		public const int PRIORITY_RUNAWAY = 500;
		public const int PRIORITY_SAFE = 400;
		public const int PRIORITY_REACHHOME = 300;
		public const int PRIORITY_UNLOCK = 200;
		public const int PRIORITY_CHASE = 100;
	}
}
