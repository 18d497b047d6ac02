/*
 * Runs a match as a small state machine driven by events and coroutines. Start numbers the coins,
 * records their pocket spots, seats players by the Config mode and begins the first turn. Each
 * turn waits, through wait, for a roll, the dice animation and a coin choice; MoveCoin then steps
 * the coin, captures, and either gives the same player another turn or calls NextTurn. Computer
 * turns roll in a coroutine, while remote rolls and choices arrive as events. Finish and EndGame
 * fill UiManager.winnerInfoList and record stats.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core;
using UnityEngine;

/// <summary>
/// Runs the game on the board: the seats, the turns, the rolls, the coin moves, captures, the computer player
/// and the end.
/// </summary>
public class GamePlayManager : MonoBehaviour
{
    /// <summary>
    /// What the turn waits for: a roll on this device or from the other device, the roll's dice animation,
    /// or the coin to move.
    /// </summary>
    enum Wait
    {
        NONE,
        /// <summary>
        /// Also accepts a roll event directly when the current player is not on this device.
        /// </summary>
        ROLL,
        DICE,
        COIN
    }

    /// <summary>
    /// Each square of a move lasts this long, so a move of 6 takes 0.6 s.
    /// </summary>
    const float COIN_STEP_TIME = 0.1f;
    const float AI_ROLL_DELAY = 0.5f;
    // UpdateAiDiceRoll shows the roll 0.5 s later, for 0.58 s.
    const float AI_ROLL_SHOW_TIME = 1.6f;

    // Coin's safe squares, by local index.
    static readonly int[] safeSquares = { 8, 21, 34, 47 };

    /// <summary>
    /// RED, GREEN, YELLOW and BLUE, in this order.
    /// </summary>
    public List<Player> players;
    public Board board;
    public UiManager uiManager;

    /// <summary>
    /// The players in this match, in PlayerID order; the others are deactivated.
    /// </summary>
    List<Player> seated = new List<Player>();
    Dictionary<Coin, Vector3> pocketPositions = new Dictionary<Coin, Vector3>();
    Player currentPlayer;
    /// <summary>
    /// Every handler checks it; it is NONE while a coin moves or the computer rolls, so late dice
    /// or coin events are ignored.
    /// </summary>
    Wait wait = Wait.NONE;
    bool isGameOver;

    private void OnEnable()
    {
        EventHandler.AddListener(EEventID.EVENT_ON_CHECK_FOR_DICE_VALUE, CbEventOnCheckForDiceValue);
        EventHandler.AddListener(EEventID.EVENT_ON_DICE_ROLL, CbEventOnDiceRoll);
        EventHandler.AddListener(EEventID.EVENT_ON_COIN_SELECTED, CbEventOnCoinSelected);
        EventHandler.AddListener(EEventID.EVENT_ON_RECIEVED_MULITPLAYER_COIN_DATA, CbEventOnMultiplayerCoinDataRecieved);
        EventHandler.AddListener(EEventID.EVENT_ON_PLAYER_LEFT_ROOM_IN_GAME, CbEventOnPlayerLeftRoom);
    }

    private void OnDisable()
    {
        EventHandler.RemoveListener(EEventID.EVENT_ON_CHECK_FOR_DICE_VALUE, CbEventOnCheckForDiceValue);
        EventHandler.RemoveListener(EEventID.EVENT_ON_DICE_ROLL, CbEventOnDiceRoll);
        EventHandler.RemoveListener(EEventID.EVENT_ON_COIN_SELECTED, CbEventOnCoinSelected);
        EventHandler.RemoveListener(EEventID.EVENT_ON_RECIEVED_MULITPLAYER_COIN_DATA, CbEventOnMultiplayerCoinDataRecieved);
        EventHandler.RemoveListener(EEventID.EVENT_ON_PLAYER_LEFT_ROOM_IN_GAME, CbEventOnPlayerLeftRoom);
    }

    void Start()
    {
        UiManager.winnerInfoList = new List<WinnerInfo>();
        foreach (Player player in players)
        {
            for (int i = 0; i < player.childCoins.Count; i++)
            {
                Coin coin = player.childCoins[i].GetComponent<Coin>();
                coin.SetPlayerId((int)player.playerId);
                // The coin's index in childCoins is the index that coin selection events carry.
                coin.SetCoinIndex(i);
                coin.coinId = (int)player.playerId;
                coin.ResetCoinVars();
                coin.ToggleCollider(false);
                pocketPositions[coin] = coin.transform.position;
            }
        }
        SeatPlayers();
        // The first seated player whose id is at least the stored turn, else the first seated: a
        // stored GREEN in a RED against YELLOW game starts YELLOW.
        Player first = seated.FirstOrDefault(p => p.playerId >= Config.currentPlayerTurn) ?? seated[0];
        StartTurn(first);
    }

    void SeatPlayers()
    {
        // By default RED is this device's player and YELLOW the computer; lastIsComputer marks the
        // last seat as computer.
        PlayerID[] ids = { PlayerID.RED, PlayerID.YELLOW };
        string myName = PlayerPrefsManager.GetPlayerName();
        string[] names = { myName, Config.botName };
        bool lastIsComputer = true;
        if (Config.currentGameMode == GameMode.LOCAL_PLAYER)
        {
            if (Config.currentPlayerMode == PlayerMode.TWO_PLAYER)
            {
                names = new[] { PlayerPrefsManager.GetTwoPlayer1Name(), PlayerPrefsManager.GetTwoPlayer2Name() };
            }
            else if (Config.currentPlayerMode == PlayerMode.THREE_PLAYER)
            {
                ids = new[] { PlayerID.RED, PlayerID.GREEN, PlayerID.YELLOW };
                names = new[] { PlayerPrefsManager.GetThreePlayer1Name(), PlayerPrefsManager.GetThreePlayer2Name(), PlayerPrefsManager.GetThreePlayer3Name() };
            }
            else
            {
                ids = new[] { PlayerID.RED, PlayerID.GREEN, PlayerID.YELLOW, PlayerID.BLUE };
                names = new[] { PlayerPrefsManager.GetFourPlayer1Name(), PlayerPrefsManager.GetFourPlayer2Name(), PlayerPrefsManager.GetFourPlayer3Name(), PlayerPrefsManager.GetFourPlayer4Name() };
            }
            // Local games get a computer only when the bot is enabled, and it takes the last seat
            // and name: three players with the bot are RED and GREEN by hand and YELLOW the
            // computer.
            lastIsComputer = Config.botEnabled;
            if (lastIsComputer)
            {
                names[names.Length - 1] = Config.botName;
            }
        }
        else if (IsOnline())
        {
            // Device 0 plays RED; the other device lists the names the other way round, so both
            // devices agree on who is RED.
            names = Config.myMulitplayerId == 0 ? new[] { myName, Config.opponentName } : new[] { Config.opponentName, myName };
            lastIsComputer = false;
        }
        else if (Config.currentGameMode == GameMode.MULTIPLAYER_WITH_BOT)
        {
            // YELLOW shows the opponent's name but stays a computer.
            names[1] = Config.opponentName;
        }

        for (int i = 0; i < ids.Length; i++)
        {
            Player player = players[(int)ids[i]];
            player.playerName = names[i];
            if (lastIsComputer && i == ids.Length - 1)
            {
                player.SetPlayerType(Player_type.PT_COMPUTER);
            }
            seated.Add(player);
        }
        foreach (Player player in players.Except(seated))
        {
            player.gameObject.SetActive(false);
        }
    }

    static bool IsOnline()
    {
        return Config.currentGameMode == GameMode.MULITPLAYER || Config.currentGameMode == GameMode.PLAY_WITH_FRIENDS;
    }

    /// <summary>
    /// A player who rolls and chooses on this device, by hand.
    /// </summary>
    bool IsLocalHuman(Player player)
    {
        if (IsOnline())
        {
            // Online, device 0 plays RED and device 1 YELLOW, whatever the player type.
            return player.playerId == (Config.myMulitplayerId == 0 ? PlayerID.RED : PlayerID.YELLOW);
        }
        return player.GetPlayerType() == Player_type.PT_HUMAN;
    }

    static IEnumerable<Coin> Coins(Player player)
    {
        return player.childCoins.Select(c => c.GetComponent<Coin>());
    }

    void StartTurn(Player player)
    {
        currentPlayer = player;
        Config.currentPlayerTurn = player.playerId;
        if (IsOnline())
        {
            Config.currentMulitplayerTurn = player.playerId == PlayerID.RED ? 0 : 1;
        }
        EventHandler.TriggerEvent(EEventID.EVENT_ON_UPDATE_DICE_POSITION, (int)player.playerId);
        // A computer turn leaves wait at NONE, so dice events are ignored while its coroutine
        // runs; a remote player's roll arrives as EVENT_ON_DICE_ROLL while wait is ROLL.
        if (player.GetPlayerType() == Player_type.PT_COMPUTER)
        {
            wait = Wait.NONE;
            StartCoroutine(ComputerTurn());
            return;
        }
        wait = Wait.ROLL;
        if (IsLocalHuman(player))
        {
            EventHandler.TriggerEvent(EEventID.EVENT_ON_ENABLE_DICE_BUTTON);
        }
    }

    /// <summary>
    /// The next seated player who has not finished, in the order RED, GREEN, YELLOW, BLUE. Online, the device
    /// whose turn it was publishes the turn.
    /// </summary>
    void NextTurn()
    {
        // Read before StartTurn changes currentPlayer.
        bool wasMine = IsLocalHuman(currentPlayer);
        int id = (int)currentPlayer.playerId;
        Player next;
        do
        {
            // Wraps after BLUE: from YELLOW in a RED against YELLOW game, 3 is BLUE, not seated,
            // then 0 is RED. The loop stops at the first seated player who has not won; Finish
            // ends the game once only one is left unfinished.
            id = (id + 1) % players.Count;
            next = players[id];
        } while (!seated.Contains(next) || next.isWinner);
        StartTurn(next);
        if (IsOnline() && wasMine)
        {
            // Only the device that just played publishes the turn, so each change is sent once.
            NetworkManager.instance.SetMulitplayerTurn();
        }
    }

    /// <summary>
    /// The roll that the turn uses.
    /// </summary>
    public int RollingDices(int value)
    {
        return value;
    }

    IEnumerator ComputerTurn()
    {
        yield return new WaitForSeconds(AI_ROLL_DELAY);
        // Random.Range with ints excludes the top, giving 1 to 6; the roll goes straight to Rolled
        // without dice events.
        int roll = RollingDices(Random.Range(1, 7));
        uiManager.UpdateAiDiceRoll(roll);
        yield return new WaitForSeconds(AI_ROLL_SHOW_TIME);
        Rolled(roll);
    }

    /// <summary>
    /// A roll on this device: the dice shows it, then EVENT_ON_DICE_ROLL brings it back.
    /// </summary>
    void CbEventOnCheckForDiceValue(object data)
    {
        // Ignored unless a local player's roll is awaited, so a second roll during the animation
        // is dropped.
        if (wait != Wait.ROLL || !IsLocalHuman(currentPlayer))
        {
            return;
        }
        wait = Wait.DICE;
        uiManager.DiceValue((int)data);
    }

    void CbEventOnDiceRoll(object data)
    {
        // Taken after a local roll's animation or as a remote player's roll; in a computer turn
        // wait is NONE, so neither applies.
        if (wait == Wait.DICE || wait == Wait.ROLL && !IsLocalHuman(currentPlayer))
        {
            Rolled((int)data);
        }
    }

    void Rolled(int roll)
    {
        // Stored so that ChooseCoin can use it when the coin is picked later.
        Config.DiceRoolValue = roll;
        List<Coin> movable = Coins(currentPlayer).Where(c => CanMove(c, roll)).ToList();
        // With no coin able to move, the turn passes, even on a roll that would give another turn.
        if (movable.Count == 0)
        {
            NextTurn();
        }
        else if (currentPlayer.GetPlayerType() == Player_type.PT_COMPUTER)
        {
            // The highest priority wins; OrderByDescending keeps the order of equals, so ties go
            // to the earlier coin.
            StartCoroutine(MoveCoin(movable.OrderByDescending(c => Priority(c, roll)).First(), roll));
        }
        else
        {
            wait = Wait.COIN;
            // Only movable coins can be tapped; for a remote player the choice comes as an event
            // instead.
            if (IsLocalHuman(currentPlayer))
            {
                foreach (Coin coin in movable)
                {
                    coin.ToggleCollider(true);
                }
            }
        }
    }

    static bool CanMove(Coin coin, int roll)
    {
        if (coin.GetCoinState() == CoinStatus.IN_POCKET)
        {
            // A pocketed coin needs exactly the unlock roll; any other coin may move only if it
            // does not pass the home pocket.
            return roll == CompileTimeConstants.COIN_UNLOCKABLE;
        }
        return coin.GetCurrentIndex() + roll <= CompileTimeConstants.COIN_HOME_POCKET;
    }

    void CbEventOnCoinSelected(object data)
    {
        if (IsLocalHuman(currentPlayer))
        {
            ChooseCoin((int)data);
        }
    }

    /// <summary>
    /// The other device's player chose this coin.
    /// </summary>
    void CbEventOnMultiplayerCoinDataRecieved(object data)
    {
        if (!IsLocalHuman(currentPlayer))
        {
            ChooseCoin((int)data);
        }
    }

    /// <summary>
    /// A coin chosen on this device in its own turn goes to the other device too.
    /// </summary>
    void ChooseCoin(int index)
    {
        Coin coin = Coins(currentPlayer).ElementAt(index);
        // Checked again so a repeated or late choice after the move started does nothing.
        if (wait != Wait.COIN || !CanMove(coin, Config.DiceRoolValue))
        {
            return;
        }
        if (IsOnline() && IsLocalHuman(currentPlayer))
        {
            // Sent before moving, so the other device starts the same move.
            uiManager.iControllerManager.SendCoinData(index);
        }
        StartCoroutine(MoveCoin(coin, Config.DiceRoolValue));
    }

    /// <summary>
    /// The player on this device wins a game that the other player left.
    /// </summary>
    void CbEventOnPlayerLeftRoom(object data)
    {
        if (isGameOver)
        {
            return;
        }
        // The local player and the other are found by this device's seat; earlier finishes are
        // cleared so the one who left always loses.
        Player me = seated.First(IsLocalHuman);
        Player other = seated.First(p => p != me);
        UiManager.winnerInfoList.Clear();
        AddToWinners(me, true);
        AddToWinners(other, false);
        EndGame();
    }

    IEnumerator MoveCoin(Coin coin, int roll)
    {
        // No choice is taken and no coin can be tapped while the steps run.
        wait = Wait.NONE;
        foreach (Coin c in Coins(currentPlayer))
        {
            c.ToggleCollider(false);
        }
        if (coin.GetCoinState() == CoinStatus.IN_POCKET)
        {
            coin.SetCurrentIndexPosition(1);
            currentPlayer.SetTotalPocketCoins(-1);
            // A coin leaving the pocket goes to square 0 in a single step.
            coin.transform.position = SquarePosition(currentPlayer.playerId, 0);
            yield return new WaitForSeconds(COIN_STEP_TIME);
        }
        else
        {
            coin.SetCurrentIndexPosition(roll);
            // Shows every square passed: from previous index 10 to 14 the coin stops on 11, 12, 13
            // and 14, 0.1 s each.
            for (int square = coin.GetPrevPosIndex() + 1; square <= coin.GetCurrentIndex(); square++)
            {
                coin.transform.position = SquarePosition(currentPlayer.playerId, square);
                yield return new WaitForSeconds(COIN_STEP_TIME);
            }
        }

        // Capture comes after landing. Reaching home with the last coin finishes the player, and
        // the unlock roll, a capture or reaching home gives the same player another turn.
        bool captured = Capture(coin);
        bool reachedHome = coin.IsCoinReachedHome();
        if (reachedHome && Coins(currentPlayer).All(c => c.IsCoinReachedHome()))
        {
            Finish(currentPlayer);
            if (!isGameOver)
            {
                NextTurn();
            }
        }
        else if (roll == CompileTimeConstants.COIN_UNLOCKABLE || captured || reachedHome)
        {
            StartTurn(currentPlayer);
        }
        else
        {
            NextTurn();
        }
    }

    /// <summary>
    /// Red's square, turned about the board's centre for the other colours.
    /// </summary>
    Vector3 SquarePosition(PlayerID id, int square)
    {
        float rotation = id == PlayerID.GREEN ? Config.GreenPlayerBoardRotation :
            id == PlayerID.YELLOW ? Config.YellowPlayerBoardRotation :
            id == PlayerID.BLUE ? Config.BluePlayerBoardRotation : 0;
        Vector3 centre = board.transform.position;
        return Quaternion.Euler(0, 0, rotation) * (board.GetRedCoinTransform(square).position - centre) + centre;
    }

    /// <summary>
    /// A coin that ends its move on the common track and not on a safe square sends every other player's coin
    /// there back to its pocket.
    /// </summary>
    bool Capture(Coin coin)
    {
        // Only a coin on the common track off a safe square can capture, and it takes every
        // exposed opponent coin on its global square, two at once if two stand there.
        if (coin.GetCoinState() != CoinStatus.PLAYING || coin.GetSafePositonState())
        {
            return false;
        }
        bool captured = false;
        foreach (Player owner in seated.Where(p => p != currentPlayer))
        {
            foreach (Coin other in Coins(owner).Where(c => IsCapturable(c, coin.GetCoinGlobalPositionIndex())))
            {
                other.ResetCoinVars();
                other.transform.position = pocketPositions[other];
                owner.SetTotalPocketCoins(1);
                captured = true;
            }
        }
        return captured;
    }

    static bool IsCapturable(Coin coin, int globalSquare)
    {
        return coin.GetCoinState() == CoinStatus.PLAYING && !coin.GetSafePositonState() && coin.GetCoinGlobalPositionIndex() == globalSquare;
    }

    /// <summary>
    /// The computer's reason to move the coin, by CompileTimeConstants' priorities; 0 for none.
    /// </summary>
    int Priority(Coin coin, int roll)
    {
        bool inPocket = coin.GetCoinState() == CoinStatus.IN_POCKET;
        int target = inPocket ? 0 : coin.GetCurrentIndex() + roll;
        bool onTrack = target <= CompileTimeConstants.COIN_COMMON_POSITIONS;
        // Local index plus 13 per colour, modulo 52: GREEN's local 45 is global (45 + 13) % 52 =
        // 6.
        int targetGlobal = (target + 13 * (int)currentPlayer.playerId) % 52;
        // Opponent coins with a local index from 0 up to the last common square, the ones that may
        // be on the shared track.
        List<Coin> others = seated.Where(p => p != currentPlayer).SelectMany(Coins)
            .Where(c => c.GetCurrentIndex() >= 0 && c.GetCurrentIndex() <= CompileTimeConstants.COIN_COMMON_POSITIONS).ToList();

        // The checks run in this order and the first match returns. A kill lands on a non-safe
        // track square with an exposed opponent; target > 0 keeps unlocking out.
        if (target > 0 && onTrack && !safeSquares.Contains(target) && others.Any(c => IsCapturable(c, targetGlobal)))
        {
            return CompileTimeConstants.PRIORITY_KILL;
        }
        // Run away when this coin is exposed with an opponent 1 to 6 squares behind.
        if (coin.GetCoinState() == CoinStatus.PLAYING && !coin.GetSafePositonState() && others.Any(c => IsWithinSix(c.GetCoinGlobalPositionIndex(), coin.GetCoinGlobalPositionIndex())))
        {
            return CompileTimeConstants.PRIORITY_RUNAWAY;
        }
        if (safeSquares.Contains(target))
        {
            return CompileTimeConstants.PRIORITY_SAFE;
        }
        if (target == CompileTimeConstants.COIN_HOME_POCKET)
        {
            return CompileTimeConstants.PRIORITY_REACHHOME;
        }
        if (inPocket)
        {
            return CompileTimeConstants.PRIORITY_UNLOCK;
        }
        // Chase when landing 1 to 6 squares behind an opponent.
        if (onTrack && others.Any(c => IsWithinSix(targetGlobal, c.GetCoinGlobalPositionIndex())))
        {
            return CompileTimeConstants.PRIORITY_CHASE;
        }
        return 0;
    }

    /// <summary>
    /// Whether the global square ahead is 1 to 6 squares ahead of the one behind.
    /// </summary>
    static bool IsWithinSix(int behind, int ahead)
    {
        // Adding 52 keeps the difference non-negative across the wrap: behind 50 and ahead 2 gives
        // 4, within six.
        int distance = (ahead - behind + 52) % 52;
        return distance >= 1 && distance <= 6;
    }

    void Finish(Player player)
    {
        player.isWinner = true;
        AddToWinners(player, true);
        List<Player> left = seated.Where(p => !p.isWinner).ToList();
        // When one player is left unfinished it is added as the loser and the game ends; in a
        // two-seat game the first to finish ends it.
        if (left.Count == 1)
        {
            AddToWinners(left[0], false);
            EndGame();
        }
    }

    static void AddToWinners(Player player, bool isWinner)
    {
        UiManager.winnerInfoList.Add(new WinnerInfo { playerId = player.playerId, playerName = player.playerName, isWinner = isWinner, gameMode = Config.currentGameMode });
    }

    /// <summary>
    /// The win screen, the stats of the player on this device and the analytics event.
    /// </summary>
    void EndGame()
    {
        isGameOver = true;
        wait = Wait.NONE;
        uiManager.ShowWinScreen();
        // The first entry is the first winner; won means that winner plays on this device.
        Player first = players[(int)UiManager.winnerInfoList[0].playerId];
        bool won = IsLocalHuman(first);
        // Single player counts as against the computer, online and bot multiplayer as multiplayer;
        // other modes record no stats.
        if (Config.currentGameMode == GameMode.SINGLE_PLAYER && won)
        {
            PlayerPrefsManager.SetVsComputerWinStats(1);
        }
        else if (Config.currentGameMode == GameMode.SINGLE_PLAYER)
        {
            PlayerPrefsManager.SetVsComputerLoseStats(1);
        }
        else if ((IsOnline() || Config.currentGameMode == GameMode.MULTIPLAYER_WITH_BOT) && won)
        {
            PlayerPrefsManager.SetVsMultiplayerWinStats(1);
        }
        else if (IsOnline() || Config.currentGameMode == GameMode.MULTIPLAYER_WITH_BOT)
        {
            PlayerPrefsManager.SetVsMultiplayerLoseStats(1);
        }
        // Logged by whether the first winner is a computer.
        StartCoroutine(FirebaseEvents.FirebaseLoggingRoutine(first.GetPlayerType() == Player_type.PT_COMPUTER ?
            FirebaseEvents.FirebaseLogType.WonByDroid : FirebaseEvents.FirebaseLogType.WonByPlayer));
    }
}
