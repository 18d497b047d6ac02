/*
 * Logs an analytics event named after a FirebaseLogType value, run as a coroutine that yields once
 * after logging.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;
using System;

public class FirebaseEvents
{
    public enum FirebaseLogType
    {
        SinglePlayerMode, //1X1
        Two_Player,
        Two_Player_Droid,
        Three_Player,
        Three_Player_Droid,
        Four_Player,
        Four_Player_Droid,
        WonByDroid,
        WonByPlayer,
        MoreGames
    }

    public static IEnumerator FirebaseLoggingRoutine(FirebaseLogType logType, int level = 0)
    {
        // Enum.GetName turns the value into its member name, so Two_Player_Droid is logged as
        // "Two_Player_Droid".
        string logTypeName = Enum.GetName(typeof(FirebaseLogType), logType);
        // Only level 0 is logged, and any logging exception is swallowed so the coroutine still
        // completes.
        try
        {
            if (level == 0) FirebaseAnalytics.LogEvent(logTypeName);

        }
        catch (System.Exception) { }
        yield return null;
    }


}
