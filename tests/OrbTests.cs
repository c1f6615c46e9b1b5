/*
 * Checks how the level shows and refills orbs. The display tests write the Orbs pref, run frames,
 * then read the orb text and its colour, the popup clones and the buttons. The clock tests write a
 * past time into six OrbTime prefs and reopen BC1 so the refill is applied on load, then read back
 * the count and the rewritten clock. Their numbers fit a 900-second interval: 2000 seconds gives
 * two orbs and leaves 200, so 700 remain, shown as 11:40.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The orb display and the orb timer.
public class OrbTests : LevelTest
{
    static int Popups(string name)
    {
        // Popups are counted as live engine objects with the (Clone) suffix that Unity gives
        // instantiated copies, so each popup counts once while it exists.
        return Engine.objects.Count(o => o.name == name + "(Clone)");
    }

    [Fact]
    public void OrbCountIsColouredWithPopupsAndZeroTurnsPlayAndUndoOff()
    {
        Assert.Equal(("25", Color.green), (Text("OrbText"), Get<Text>("OrbText").color));
        Time.timeScale = 1;
        PlayerPrefs.SetInt("Orbs", 22);
        Frames(1.5f);
        // Dropping from 25 to 22 is expected to raise one Minus1Text popup per lost orb.
        Assert.Equal(3, Popups("Minus1Text"));
        PlayerPrefs.SetInt("Orbs", 8);
        Frames(1.5f);
        Assert.Equal(("8", Color.yellow), (Text("OrbText"), Get<Text>("OrbText").color));
        PlayerPrefs.SetInt("Orbs", 0);
        Frames(2.5f);
        Assert.Equal(("0", Color.red), (Text("OrbText"), Get<Text>("OrbText").color));
        Assert.False(Get<Button>("PlayButton").interactable || Get<Button>("UndoButton").interactable);
        PlayerPrefs.SetInt("Orbs", 2);
        Frames(2.5f);
        // Going from 0 to 2 gives one Plus1Text per orb, and Play comes back while Undo stays off.
        Assert.Equal(2, Popups("Plus1Text"));
        Assert.True(Get<Button>("PlayButton").interactable);
        Assert.False(Get<Button>("UndoButton").interactable);
        // One orb check runs for the whole scene, not one more each frame.
        Assert.Single(Engine.coroutines, c => c.owner is LivesText && c.routine.GetType().Name.Contains("CheckOrbCount"));
    }

    [Fact]
    public void OrbsNeverGoBelowZero()
    {
        PlayerPrefs.SetInt("Orbs", 0);
        Get<DrawingScript>("Plane").StartOrStopGame();
        Assert.Equal(0, PlayerPrefs.GetInt("Orbs"));
        PlayerPrefs.SetInt("Orbs", -3);
        Frames(1.1f);
        // A negative count written straight into the prefs is raised back to zero once frames run.
        Assert.Equal(0, PlayerPrefs.GetInt("Orbs"));
    }

    static void SaveClock(int secondsAgo)
    {
        // Local time is split into six integer prefs, the same keys SecondsSinceClock reads back.
        DateTime clock = DateTime.Now.AddSeconds(-secondsAgo);
        PlayerPrefs.SetInt("OrbTimeYear", clock.Year);
        PlayerPrefs.SetInt("OrbTimeMonth", clock.Month);
        PlayerPrefs.SetInt("OrbTimeDay", clock.Day);
        PlayerPrefs.SetInt("OrbTimeHour", clock.Hour);
        PlayerPrefs.SetInt("OrbTimeMinute", clock.Minute);
        PlayerPrefs.SetInt("OrbTimeSecond", clock.Second);
    }

    static int SecondsSinceClock()
    {
        // A missing key reads as 0, which the DateTime constructor rejects for year, month or day,
        // so the clock must have been written first.
        DateTime clock = new DateTime(PlayerPrefs.GetInt("OrbTimeYear"), PlayerPrefs.GetInt("OrbTimeMonth"), PlayerPrefs.GetInt("OrbTimeDay"), PlayerPrefs.GetInt("OrbTimeHour"), PlayerPrefs.GetInt("OrbTimeMinute"), PlayerPrefs.GetInt("OrbTimeSecond"));
        return (int)Math.Round((DateTime.Now - clock).TotalSeconds);
    }

    [Fact]
    public void FirstLaunchHasFullOrbsAndTheTimerAddsOnePerInterval()
    {
        Assert.Equal(25, PlayerPrefs.GetInt("Orbs"));
        Assert.False(Get<Text>("OrbTimerText").enabled);
        PlayerPrefs.SetInt("Orbs", 10);
        SaveClock(2000);
        Level.Open("BC1");
        Assert.Equal(12, PlayerPrefs.GetInt("Orbs"));
        // The clock moves forward by the two whole intervals used, 1800 of the 2000 seconds, which
        // leaves it about 200 seconds back.
        Assert.InRange(SecondsSinceClock(), 199, 201);
        Assert.Matches("^11:(39|40|41)$", Text("OrbTimerText"));
    }

    [Fact]
    public void RefillIsCappedAtMaxOrbsAndHidesTheCountdown()
    {
        PlayerPrefs.SetInt("Orbs", 24);
        SaveClock(5000);
        Level.Open("BC1");
        // At 24 a single orb reaches the cap, and the clock ends about 500 seconds back, the
        // remainder after five whole 900-second intervals.
        Assert.Equal(25, PlayerPrefs.GetInt("Orbs"));
        Assert.InRange(SecondsSinceClock(), 499, 501);
        Frames(0.1f);
        Assert.False(Get<Text>("OrbTimerText").enabled);
        // Time spent full is not banked: the orb spent now comes back after a whole interval.
        Click("PlayButton");
        Frames(1.1f);
        Assert.Equal(24, PlayerPrefs.GetInt("Orbs"));
        Assert.Matches("^1[45]:[0-5][0-9]$", Text("OrbTimerText"));
    }

    [Fact]
    public void SpendingAnOrbAfterAFullFirstLaunchCountsDown()
    {
        Click("PlayButton");
        Frames(1.1f);
        Assert.True(Get<Text>("OrbTimerText").enabled);
        Assert.Matches("^1[45]:[0-5][0-9]$", Text("OrbTimerText"));
    }
}
