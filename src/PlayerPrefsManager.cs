/*
 * Keeps the player's profile, settings, coin balance and win/loss counters in Unity's PlayerPrefs,
 * one key per value taken from Keys. Each getter supplies its own default when the key is absent.
 * Coin and stats setters are read-then-write: they read the current value through the matching
 * getter and add to it. The privacy-policy state is derived from the four result counters, so it
 * only follows the stored flag once a game has been recorded. None of these methods calls
 * PlayerPrefs.Save, so persistence to disk is left to Unity or to callers.
 */
using UnityEngine;

public static class PlayerPrefsManager
{
    public static void SetPlayerName(string playerName)
    {
        PlayerPrefs.SetString(Keys.PLAYER_NAME, playerName);
    }

    public static string GetPlayerName()
    {
        // Falls back to "Player" when no name has been stored.
        return PlayerPrefs.GetString(Keys.PLAYER_NAME, "Player");
    }

    public static void SetPlayerImgUrl(string url)
    {
        PlayerPrefs.SetString(Keys.PLAYER_IMG_URL, url);
    }

    public static string GetPlayerImgUrl()
    {
        // Returns the string "0" rather than an empty string when nothing is stored.
        return PlayerPrefs.GetString(Keys.PLAYER_IMG_URL, "0");
    }

    public static void SetNewUser(int userType)
    {
        PlayerPrefs.SetInt(Keys.IS_NEW_USER, userType);
    }

    public static int GetNewUser()
    {
        // The new-user value and the login type both read 0 until first set.
        return PlayerPrefs.GetInt(Keys.IS_NEW_USER, 0);
    }

    public static void SetLoginType(int loginType)
    {
        PlayerPrefs.SetInt(Keys.LOGIN_TYPE, loginType);
    }

    public static int GetLoginType()
    {
        return PlayerPrefs.GetInt(Keys.LOGIN_TYPE, 0);
    }

    public static void SetGoldCoins(int count)
    {
        // Overwrites the balance with count, unlike SetTotalGoldCoins, which adds to it.
        PlayerPrefs.SetInt(Keys.TOTAL_GOLD_COINS, count);
    }

    public static void SetTotalGoldCoins(int count)
    {
        // The read includes the 1000 default, so on a fresh install SetTotalGoldCoins(50) stores
        // 1050, and a negative count lowers the balance.
        int curCount = GetTotalGoldCoins();
        PlayerPrefs.SetInt(Keys.TOTAL_GOLD_COINS, curCount + count);
    }

    public static int GetTotalGoldCoins()
    {
        // 1000 is the balance seen before any coin write.
        return PlayerPrefs.GetInt(Keys.TOTAL_GOLD_COINS, 1000);
    }

    public static void SetVsComputerWinStats(int count)
    {
        // Each stats setter adds count to the stored total instead of replacing it; from a default
        // of 0, passing 1 twice gives 2.
        int curCount = GetVsComputerWinStats();
        PlayerPrefs.SetInt(Keys.VS_COMPUTER_WIN_STATS, curCount + count);
    }

    public static int GetVsComputerWinStats()
    {
        return PlayerPrefs.GetInt(Keys.VS_COMPUTER_WIN_STATS, 0);
    }

    public static void SetVsComputerLoseStats(int count)
    {
        int curCount = GetVsComputerLoseStats();
        PlayerPrefs.SetInt(Keys.VS_COMPUTER_LOSE_STATS, curCount + count);
    }

    public static int GetVsComputerLoseStats()
    {
        return PlayerPrefs.GetInt(Keys.VS_COMPUTER_LOSE_STATS, 0);
    }

    public static void SetVsMultiplayerWinStats(int count)
    {
        int curCount = GetVsMultiplayerWinStats();
        PlayerPrefs.SetInt(Keys.VS_MULTIPLAYER_WIN_STATS, curCount + count);
    }

    public static int GetVsMultiplayerWinStats()
    {
        return PlayerPrefs.GetInt(Keys.VS_MULTIPLAYER_WIN_STATS, 0);
    }

    public static void SetVsMultiplayerLoseStats(int count)
    {
        int curCount = GetVsMultiplayerLoseStats();
        PlayerPrefs.SetInt(Keys.VS_MULTIPLAYER_LOSE_STATS, curCount + count);
    }

    public static int GetVsMultiplayerLoseStats()
    {
        return PlayerPrefs.GetInt(Keys.VS_MULTIPLAYER_LOSE_STATS, 0);
    }

    public static void SetMusicVolume(int volume)
    {
        PlayerPrefs.SetInt(Keys.IS_MUSIC_ON, volume);
    }

    public static int GetMusicVolume()
    {
        // Music and sound both read 1 when unset; the setters store any int unchanged.
        return PlayerPrefs.GetInt(Keys.IS_MUSIC_ON, 1);
    }

    public static void SetSoundVolume(int volume)
    {
        PlayerPrefs.SetInt(Keys.IS_SOUND_ON, volume);
    }

    public static int GetSoundVolume()
    {
        return PlayerPrefs.GetInt(Keys.IS_SOUND_ON, 1);
    }

    //2 player
    public static void SetTwoPlayer1Name(string name)
    {
        PlayerPrefs.SetString(Keys.TWO_PLAYER_PLAYER1_NAME, name);
    }

    public static string GetTwoPlayer1Name()
    {
        // Two- and three-player defaults are capitalised "Player N".
        return PlayerPrefs.GetString(Keys.TWO_PLAYER_PLAYER1_NAME, "Player 1");
    }

    public static void SetTwoPlayer2Name(string name)
    {
        PlayerPrefs.SetString(Keys.TWO_PLAYER_PLAYER2_NAME, name);
    }

    public static string GetTwoPlayer2Name()
    {
        return PlayerPrefs.GetString(Keys.TWO_PLAYER_PLAYER2_NAME, "Player 2");
    }

    //3 players
    public static void SetThreePlayer1Name(string name)
    {
        PlayerPrefs.SetString(Keys.THREE_PLAYER_PLAYER1_NAME, name);
    }

    public static void SetThreePlayer2Name(string name)
    {
        PlayerPrefs.SetString(Keys.THREE_PLAYER_PLAYER2_NAME, name);
    }

    public static void SetThreePlayer3Name(string name)
    {
        PlayerPrefs.SetString(Keys.THREE_PLAYER_PLAYER3_NAME, name);
    }

    public static string GetThreePlayer1Name()
    {
        return PlayerPrefs.GetString(Keys.THREE_PLAYER_PLAYER1_NAME, "Player 1");
    }

    public static string GetThreePlayer2Name()
    {
        return PlayerPrefs.GetString(Keys.THREE_PLAYER_PLAYER2_NAME, "Player 2");
    }

    public static string GetThreePlayer3Name()
    {
        return PlayerPrefs.GetString(Keys.THREE_PLAYER_PLAYER3_NAME, "Player 3");
    }

    //4 players
    public static void SetFourPlayer1Name(string name)
    {
        PlayerPrefs.SetString(Keys.FOUR_PLAYER_PLAYER1_NAME, name);
    }

    public static void SetFourPlayer2Name(string name)
    {
        PlayerPrefs.SetString(Keys.FOUR_PLAYER_PLAYER2_NAME, name);
    }

    public static void SetFourPlayer3Name(string name)
    {
        PlayerPrefs.SetString(Keys.FOUR_PLAYER_PLAYER3_NAME, name);
    }

    public static void SetFourPlayer4Name(string name)
    {
        PlayerPrefs.SetString(Keys.FOUR_PLAYER_PLAYER4_NAME, name);
    }

    public static string GetFourPlayer1Name()
    {
        // Four-player defaults are lower-case "player N", unlike the two- and three-player ones.
        return PlayerPrefs.GetString(Keys.FOUR_PLAYER_PLAYER1_NAME, "player 1");
    }

    public static string GetFourPlayer2Name()
    {
        return PlayerPrefs.GetString(Keys.FOUR_PLAYER_PLAYER2_NAME, "player 2");
    }

    public static string GetFourPlayer3Name()
    {
        return PlayerPrefs.GetString(Keys.FOUR_PLAYER_PLAYER3_NAME, "player 3");
    }

    public static string GetFourPlayer4Name()
    {
        return PlayerPrefs.GetString(Keys.FOUR_PLAYER_PLAYER4_NAME, "player 4");
    }

    public static void SetPrivacyPolicyShown(int flag)
    {
        // This stored flag is only returned by GetPrivacyPolicyShown once at least one game has
        // been recorded.
        PlayerPrefs.SetInt(Keys.IS_PRIVACY_POLICY_SHOWN, flag);
    }

    // 0 = need to show policy
    // 1 = policy is shown
    // 2 = dont show
    public static int GetPrivacyPolicyShown()
    {
        // Counts games played in both modes by summing the four result counters.
        int gamePlayed = GetVsComputerWinStats() + GetVsComputerLoseStats() + GetVsMultiplayerWinStats() + GetVsMultiplayerLoseStats();

        // With no games recorded the method returns 2 whatever flag is stored; after, say, one win
        // against the computer, gamePlayed is 1 and the stored flag (0 if never set) is returned.
        if (gamePlayed >= 1)
            return PlayerPrefs.GetInt(Keys.IS_PRIVACY_POLICY_SHOWN, 0);
        else
            return 2;
    }
}
