/*
 * Static hub for game state. It records the start time, sets the shared paused flag and raises the
 * start, end, pause and unpause events to subscribers. It also turns elapsed time into difficulty
 * values that fall from 1 to 0.
 */
using System;
using UnityEngine;

public class GameCommunication
{
    public static bool paused = true;
    public static float startTime;

    public static event Action GameStart;
    public static event Action GameEnd;
    public static event Action GamePause;
    public static event Action GameUnpause;

    public static float GetDificulty()
    {
        var elapsed = Time.time - startTime;
        // Falls linearly from 1 at start to 0 after 60 seconds and stays there; 30 s elapsed gives
        // 0.5.
        float percent = (1 - Mathf.Min((elapsed / 60f), 1));
        return percent;
    }

    public static float GetSpawnDificulty()
    {
        var elapsed = Time.time - startTime;
        // Stays at 1 for the first 60 seconds, then falls to 0 at 120 seconds; 90 s elapsed gives
        // 0.5.
        float percent = (1 - Mathf.Min((Mathf.Max(0, elapsed - 60) / 60f), 1));
        return percent;
    }

	public static void CallGameStart()
	{
        startTime = Time.time;
        paused = false;
        if (GameStart != null)
            GameStart();
	}

    public static void CallGameEnd()
    {
        //GO TO END
        GameController.instance.time = (int)(Time.time - startTime);
        // Time and points are stored before GameEnd is raised, so they are set before its handlers
        // clear the field.
        GameController.instance.CalcualtePoints();

        paused = true;
        if (GameEnd != null)
            GameEnd();
    }

    public static void CallGamePause()
    {
        paused = true;
        if (GamePause != null)
            GamePause();
    }

    public static void CallGameUnpause()
    {
        paused = false;
        if (GameUnpause != null)
            GameUnpause();
    }
}
