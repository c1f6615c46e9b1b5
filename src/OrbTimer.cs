/*
 * Refills the stored "Orbs" count over real time. A start time saved in PlayerPrefs as six integer
 * fields marks the current refill interval, and a coroutine started in Start checks it about once
 * a second. While the stock is below 25, it shows a minutes:seconds countdown. Once more than
 * waitingTimeInSeconds has passed, AddOrbsBasedOnTime grants whole intervals and SetNewLastTime
 * moves the start forward, keeping the leftover. The _year to _second fields mirror the saved time
 * and must change with it, since the countdown reads only the fields.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class OrbTimer : MonoBehaviour {
    /// <summary>
    /// Local date and time, from DateTime.Now, at which the current refill interval began.
    /// </summary>
    int _year;
    int _month;
    int _day;

    int _hour;
    int _minute;
    int _second;

    public Text _timerText;

    /// <summary>
    /// Seconds per orb; it is used as a divisor and modulus, so it must be above zero.
    /// </summary>
    public int waitingTimeInSeconds = 900;
    /// <summary>
    /// Upper bound that AddOrbsBasedOnTime clamps the stored count to.
    /// </summary>
    public int maxOrbs;

    void Start () {
        // The refill clock is saved here only when it has never existed, whatever the orb count.
        // After that UpdateClockText moves it on, and starts it again once a full stock is spent.
        if (!PlayerPrefs.HasKey("OrbTimeDay"))
        {
            SetNewLastTime(0);
        }

        _year = PlayerPrefs.GetInt("OrbTimeYear");
        _month = PlayerPrefs.GetInt("OrbTimeMonth");
        _day = PlayerPrefs.GetInt("OrbTimeDay");

        _hour = PlayerPrefs.GetInt("OrbTimeHour");
        _minute = PlayerPrefs.GetInt("OrbTimeMinute");
        _second = PlayerPrefs.GetInt("OrbTimeSecond");
        StartCoroutine(UpdateClockText());
    }

    void Update () {
	
	}

    IEnumerator UpdateClockText()
    {
        bool stopText = false;
        bool wasFull = false;
        // stopText is never set here, so the loop runs until the coroutine stops with its object.
        while (!stopText)
        {
            if (PlayerPrefs.GetInt("Orbs") < 25)
            {
                // A full stock builds up no refill time, so the first orb spent starts a whole
                // interval.
                if (wasFull)
                {
                    SetNewLastTime(0);
                    wasFull = false;
                }
                if(_timerText != null)
                {
                    _timerText.enabled = true;
                }
                System.DateTime currentDate = System.DateTime.Now;
                System.DateTime oldDate = new System.DateTime(_year, _month, _day, _hour, _minute, _second);
                // Remaining time is split into minutes and seconds: with a 900 second wait and 130
                // seconds elapsed, 770 remain and the text reads 12:50.
                int seconds = (int)(currentDate - oldDate).TotalSeconds;
                seconds = waitingTimeInSeconds - seconds;
                seconds = seconds % 60;
                int minutes = (int)(currentDate - oldDate).TotalSeconds;
                minutes = (waitingTimeInSeconds - minutes) / 60;
                if (_timerText != null)
                {
                    if (seconds < 10)
                    {
                        _timerText.text = minutes + ":0" + seconds;
                    }
                    else
                    {
                        _timerText.text = minutes + ":" + seconds;
                    }
                }
                seconds = (int)(currentDate - oldDate).TotalSeconds;
                // The test is strictly greater, so exactly one interval waits another pass. With
                // 2000 seconds elapsed, two orbs are added and the start is set 200 seconds before
                // now, so the next orb comes after 700 more.
                if (seconds > waitingTimeInSeconds)
                {
                    AddOrbsBasedOnTime();
                    int remainder = seconds % waitingTimeInSeconds;
                    //Save the new date in PlayerPrefs with the leftover (remainder)
                    SetNewLastTime(remainder);
                }
                else
                {
                    // Waits one second of real time, yielding each frame, so Time.timeScale does
                    // not slow the refill.
                    float pauseTime = Time.realtimeSinceStartup + 1f;
                    while (Time.realtimeSinceStartup < pauseTime)
                        yield return 0;
                }
            }
            else
            {
                wasFull = true;
                if (_timerText != null)
                {
                    _timerText.enabled = false;
                }
                float pauseTime = Time.realtimeSinceStartup + 1f;
                while (Time.realtimeSinceStartup < pauseTime)
                    yield return 0;
            }
        }
    }

    /// <summary>
    /// Stores now minus remainder seconds, in local time, to both PlayerPrefs and the fields the
    /// countdown reads.
    /// </summary>
    private void SetNewLastTime(int remainder)
    {
        DateTime lastDate = System.DateTime.Now;
        lastDate = lastDate.AddSeconds(-remainder);

        PlayerPrefs.SetInt("OrbTimeYear", lastDate.Year);
        PlayerPrefs.SetInt("OrbTimeMonth", lastDate.Month);
        PlayerPrefs.SetInt("OrbTimeDay", lastDate.Day);

        PlayerPrefs.SetInt("OrbTimeHour", lastDate.Hour);
        PlayerPrefs.SetInt("OrbTimeMinute", lastDate.Minute);
        PlayerPrefs.SetInt("OrbTimeSecond", lastDate.Second);
        _year = lastDate.Year;
        _month = lastDate.Month;
        _day = lastDate.Day;
        _hour = lastDate.Hour;
        _minute = lastDate.Minute;
        _second = lastDate.Second;
        print("Time saved: " + lastDate.ToString());
    }

    /// <summary>
    /// Rereads the start time from PlayerPrefs and adds one orb per whole interval passed, capped
    /// at maxOrbs. It returns false, changing nothing, when no more than one interval has passed.
    /// </summary>
    private bool AddOrbsBasedOnTime()
    {
        DateTime currentDate = System.DateTime.Now;
        _year = PlayerPrefs.GetInt("OrbTimeYear");
        _month = PlayerPrefs.GetInt("OrbTimeMonth");
        _day = PlayerPrefs.GetInt("OrbTimeDay");

        _hour = PlayerPrefs.GetInt("OrbTimeHour");
        _minute = PlayerPrefs.GetInt("OrbTimeMinute");
        _second = PlayerPrefs.GetInt("OrbTimeSecond");
        DateTime oldDate = new System.DateTime(_year, _month, _day, _hour, _minute, _second);
        int difference = (int)(currentDate - oldDate).TotalSeconds;
        int newOrbs = 0;
        print(difference +" seconds have passed since last visit");
        if(difference > waitingTimeInSeconds)
        {
            newOrbs = difference / waitingTimeInSeconds;
        }
        else
        {
            print("Not enough time has passed to receive Orbs. Wait for " + waitingTimeInSeconds+" seconds");
            return false;
        }
        print("you receive "+ newOrbs + " Orbs");


        int currentOrbs = PlayerPrefs.GetInt("Orbs");
        if (currentOrbs + newOrbs > maxOrbs)
        {
            PlayerPrefs.SetInt("Orbs", maxOrbs);
        }
        else
        {
            PlayerPrefs.SetInt("Orbs", currentOrbs + newOrbs);
        }
        
        return true;
    }
}
