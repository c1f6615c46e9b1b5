/*
 * Checks sign-in, achievements, the ZPlayerPrefs salt and four debug components. Sign-in runs
 * against PlayGamesPlatform, whose static signInFails flag the tests set to make attempts fail.
 * Sign-in state is read back from the button's text and colour, from the AuthenticateUser pref and
 * from which buttons are interactable.
 */
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// Sign-in, achievements, secure prefs and the debug tools.
public class ServiceTests : LevelTest
{
    [Fact]
    public void SignInConnectsAndSignOutDisconnects()
    {
        Click("SignInButton");
        Assert.Equal(("Connected", Color.green), (Text("SignInText"), Get<UnityEngine.UI.Image>("SignInButton").color));
        Assert.True(Get<UnityEngine.UI.Button>("AchievementsButton").interactable && Get<UnityEngine.UI.Button>("NoAdsButton").interactable);
        Assert.Equal(1, PlayerPrefs.GetInt("AuthenticateUser"));
        Click("SignInButton");
        Assert.Equal(("Disconnected", Color.red), (Text("SignInText"), Get<UnityEngine.UI.Image>("SignInButton").color));
        Assert.Equal(0, PlayerPrefs.GetInt("AuthenticateUser"));
        Assert.False(Get<UnityEngine.UI.Button>("AchievementsButton").interactable);
    }

    [Fact]
    public void SignInIsAutomaticOnceAuthenticatedAndFailureShowsIt()
    {
        // A stored AuthenticateUser of 1 makes opening the level sign in without a click.
        PlayerPrefs.SetInt("AuthenticateUser", 1);
        Level.Open("BC1");
        Assert.Equal("Connected", Text("SignInText"));
        PlayGamesPlatform.Instance.SignOut();
        PlayGamesPlatform.signInFails = true;
        Engine.RunFrame();
        Click("SignInButton");
        Assert.Equal(("Connecting failed", Color.red), (Text("SignInText"), Get<UnityEngine.UI.Image>("SignInButton").color));
    }

    [Fact]
    public void AchievementsShowOnlyWhenSignedInWithTheLevelsReported()
    {
        Assert.False(Get<UnityEngine.UI.Button>("AchievementsButton").interactable);
        PlayerPrefs.SetInt("BC1", 3);
        Click("SignInButton");
        Click("AchievementsButton");
        // Three stars on BC1 are enough for this achievement to be reported as complete.
        Assert.Contains("ACHIEVEMENT_LEVELS_1 100%", output.ToString());
    }

    [Fact]
    public void SecurePrefsAreInitialisedWithTheDeviceId()
    {
        // The private static salt is cleared by reflection, so any value seen after reopening must
        // come from the level's start-up.
        FieldInfo salt = typeof(ZPlayerPrefs).GetField("salt", BindingFlags.NonPublic | BindingFlags.Static);
        salt.SetValue(null, null);
        Level.Open("BC1");
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, salt.GetValue(null));
    }

    [Fact]
    public void DebugToolsReportWriteAndResetProgress()
    {
        PlayerPrefs.SetInt("BC1", 3);
        PlayerPrefs.SetInt("Orbs", 3);
        GameObject tools = new GameObject("DebugTools");
        DebugGetStars stars = tools.AddComponent<DebugGetStars>();
        stars.fromLevel = 2;
        stars.toLevel = 4;
        tools.AddComponent<DebugCheckLevelProgress>();
        tools.AddComponent<DebugResetOrbCount>();
        tools.AddComponent<DebugResetPlayerPref>().playerPrefToReset = "BC1";
        // One frame lets the four new components run. toLevel is inclusive, since BC4 gets 3 stars
        // while BC5 stays at 0.
        Engine.RunFrame();
        Assert.Equal((3, 0), (PlayerPrefs.GetInt("BC4"), PlayerPrefs.GetInt("BC5")));
        Assert.Contains("Levels completed: 4", output.ToString());
        Assert.Equal(25, PlayerPrefs.GetInt("Orbs"));
        // The reset component deletes the key outright rather than writing 0 to it.
        Assert.False(PlayerPrefs.HasKey("BC1"));
    }
}
