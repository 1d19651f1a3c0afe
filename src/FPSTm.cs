/*
 * Runs a countdown held in static fields: settimer resets the state and makes a first tick, and
 * ProcessInUpdate, called repeatedly, ticks at most once per second. A tick recomputes the
 * remaining time from Time.realtimeSinceStartup, splits it into minutes and seconds, raises
 * StartFlash near the end, steps BunnerTimeNow through BunnerTime and sets timeisup when time runs
 * out.
 */
using UnityEngine;

class FPSTm
{
    public static void settimer(float time, float timeFlash_in, int[] BunnerTime_in = null)
    {
        // A null array keeps the old thresholds and index, while an empty one turns the stepping
        // off.
        if (BunnerTime_in != null)
        {
            if (BunnerTime_in.Length > 0)
            {
                BunnerTimeMay = true;
                BunnerTime = BunnerTime_in;
            }
            else
            {
                BunnerTimeMay = false;
            }

            BunnerTimeNow = 0;
        }
        timeFlash = timeFlash_in;
        timestart = time;
        timeshow = timestart;
        timestarting = Time.realtimeSinceStartup;
        // Starting 1.5 s back passes the one-second gate, so the closing ProcessInUpdate call
        // fills minutes and secundes at once.
        timenow = Time.realtimeSinceStartup - 1.5f;
        timeshown = false;
        timeisup = false;
        StartFlash = false;
        StartedFlash = false;
        StopFlash = false;
        StopedFlash = false;
        ProcessInUpdate();
    }

    public static float timenow = 0;
    public static float timestart = 0;
    public static float timeshow = 0;
    public static bool timeshown;
    public static float timestarting = 0;
    public static float timeFlash = 10f;
    public static int minutes;
    public static int secundes;
    public static bool timeisup = false;
    public static bool StartFlash = false;
    public static bool StartedFlash = false;
    public static bool StopFlash = false;
    public static bool StopedFlash = false;

    public static int[] BunnerTime;
    public static bool BunnerTimeMay = false;
    public static int BunnerTimeNow;

    public static void ProcessInUpdate()
    {
        if (Time.realtimeSinceStartup >= timenow + 1)
        {
            if (StartedFlash == false)
            {
                if (timestart - (Time.realtimeSinceStartup - timestarting) <= timeFlash)
                {
                    StartFlash = true;
                }
            }

            if ((BunnerTimeMay == true) && (BunnerTimeNow < BunnerTime.Length))
            {
                // The index advances at most one step per tick: for a 120 s timer with {90, 30} it
                // reaches 1 at 90 s left and 2 at 30 s left.
                if (timestart - (Time.realtimeSinceStartup - timestarting) <= BunnerTime[BunnerTimeNow])
                {
                    BunnerTimeNow++;
                }
            }

            if (Time.realtimeSinceStartup - timestarting > timestart && !timeisup)
            {
                timeisup = true;
                timeshown = false;
            }
            else if (!timeisup)
            {
                timeshow = timestart - (Time.realtimeSinceStartup - timestarting);
                timenow = Time.realtimeSinceStartup;
                timeshown = false;
                // With 125.7 s left, minutes is 2 and secundes is 5.
                minutes = (int)Mathf.Floor(timeshow / 60f);
                secundes = (int)Mathf.Floor(timeshow - (minutes * 60f));
            }
        }
    }

    public static bool FULLVERSION = false;
    public static bool FULLVERSIONt = false;
    public static bool FULLVERSIONa = false;
}
