/*
 * Plays BC1 and later levels through buttons and frames, checking what a round changes and what
 * stopping or restarting puts back. Each test reads scene objects by name after its clicks, so the
 * order of Click and Frames calls decides which moment of a round is checked. Two tests add a
 * second blue ball to the spawner through a one-shot sceneLoaded handler. Several others move
 * goals or mechanisms into the balls' paths before pressing Play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Rounds, the spawner, winning, restarting, levels and mechanisms.
public class RoundTests : LevelTest
{
    static LevelManager Manager
    {
        // Looked up on every use rather than stored, so it finds the manager of whichever scene is
        // loaded at that moment.
        get { return Get<LevelManager>("_LevelManagerObject"); }
    }

    [Fact]
    public void PlayStartsARoundAndStoppingResetsTheLevel()
    {
        Click("PlayButton");
        // One start spends an orb, 25 to 24, and adds one to AdsCounter.
        Assert.Equal((24, 1), (PlayerPrefs.GetInt("Orbs"), PlayerPrefs.GetInt("AdsCounter")));
        Assert.Equal(1.5f, Time.timeScale);
        Assert.Equal("Stop", Sprite("PlayButton"));
        Frames(0.2f);
        // After about 12 frames the red ball has fallen below its start height of 3, and the blue
        // ball has been released to x 4.
        Assert.True(Position("RedBall").y < 3);
        Assert.True(Position("BlueBall").x == 4);
        Click("PlayButton");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new Vector3(-4, 3, 0), Position("RedBall"));
        Assert.Equal(new Vector3(7, 5, 0), Position("BlueBall"));
        Assert.Equal("Play", Sprite("PlayButton"));
    }

    // A second parked blue ball on the spawner, placed before the level starts.
    static GameObject secondBall;

    static void OpenWithTwoBlueBalls()
    {
        // The handler runs on the load that Level.Open causes, after the scene's objects exist.
        // That lets it find the spawner and replace its list with the original ball plus the new
        // one.
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> addBall = (scene, mode) =>
        {
            secondBall = new GameObject("BlueBall2");
            secondBall.tag = "BlueBall";
            secondBall.transform.position = new Vector3(7, 3, 0);
            secondBall.AddComponent<SphereCollider>();
            secondBall.AddComponent<Rigidbody>().useGravity = false;
            secondBall.AddComponent<BallScript>().goalTag = "BlueGoal";
            BallSpawnerScript spawner = GameObject.Find("BlueBallSpawner").GetComponent<BallSpawnerScript>();
            spawner.myBalls = new[] { spawner.myBalls[0], secondBall };
        };
        SceneManager.sceneLoaded += addBall;
        Level.Open("BC1");
        // Removing the handler straight away keeps later loads from adding yet another ball.
        SceneManager.sceneLoaded -= addBall;
    }

    [Fact]
    public void SpawnerReleasesOneBallPerDelayAndParksThemOnReset()
    {
        OpenWithTwoBlueBalls();
        Click("PlayButton");
        Assert.Equal(new Vector3(7, 3, 0), secondBall.transform.position);
        Rigidbody first = GameObject.Find("BlueBall").GetComponent<Rigidbody>();
        Assert.True(first.useGravity && !first.GetComponent<SphereCollider>().isTrigger);
        // After about 42 frames the second ball has also been released: it sits at x 4 with
        // gravity on.
        Frames(0.7f);
        Assert.True(secondBall.transform.position.x == 4 && secondBall.GetComponent<Rigidbody>().useGravity);
        Click("PlayButton");
        Assert.Equal(new Vector3(7, 5, 0), Position("BlueBall"));
        Assert.Equal(new Vector3(7, 3, 0), secondBall.transform.position);
        // A parked ball has a trigger collider and gravity off, and a reset returns each ball to
        // its own parking spot.
        Assert.True(secondBall.GetComponent<SphereCollider>().isTrigger && !first.useGravity);
    }

    [Fact]
    public void FlippedInverterKeepsAReleasedBallsGravityOff()
    {
        OpenWithTwoBlueBalls();
        // The inverter is placed where released balls pass, so it is already flipped when the
        // second ball comes out.
        GameObject.Find("BlueGravityInverter").transform.position = new Vector3(4, 2, 0);
        Click("PlayButton");
        Frames(0.7f);
        Assert.True(Get<GravityInverterScript>("BlueGravityInverter").IsInverted());
        Rigidbody second = secondBall.GetComponent<Rigidbody>();
        Assert.False(second.useGravity);
        Assert.True(second.velocity.y > 0);
    }

    [Fact]
    public void BothBallsInTheirGoalsWinAndLoadTheNextLevel()
    {
        Click("PlayButton");
        Frames(1.2f);
        Assert.Contains("Sound: GoalSound", output.ToString());
        Assert.Contains("Sound: LevelWinSound", output.ToString());
        Assert.Contains("Analytics LevelCompleted: Level=BC1, Lines_Used=1", output.ToString());
        Assert.Null(GameObject.Find("PlayButton"));
        Assert.Null(GameObject.Find("UndoButton"));
        // A win with one line stores 3 stars for BC1 and sets BC2 to 1.
        Assert.Equal((3, 1), (PlayerPrefs.GetInt("BC1"), PlayerPrefs.GetInt("BC2")));
        Frames(0.5f);
        Assert.Equal("Stars3", Sprite("WinDialogSprite"));
        Frames(2.5f);
        Assert.Equal("BC2", SceneManager.GetActiveScene().name);
        Assert.Equal("Level 2", Text("LvlNr"));
    }

    [Fact]
    public void MoreLinesThanTheBonusGiveTwoStarsThatNeverOverwriteMore()
    {
        PlayerPrefs.SetInt("BC1", 3);
        PlayerPrefs.SetInt("BC2", 1);
        DrawLine();
        DrawLine();
        Click("PlayButton");
        Frames(1.8f);
        Assert.Equal("Stars2", Sprite("WinDialogSprite"));
        // BC1 keeps its earlier 3 stars although this win earned only 2, and no analytics line is
        // printed.
        Assert.Equal(3, PlayerPrefs.GetInt("BC1"));
        Assert.DoesNotContain("Analytics", output.ToString());
    }

    [Fact]
    public void OneColouredBallInItsGoalDoesNotWin()
    {
        // With the blue goal moved far below the level, only the red ball can score.
        GameObject.Find("BlueGoal").transform.position = new Vector3(0, -20, 0);
        Click("PlayButton");
        Frames(1.5f);
        Assert.Contains("Sound: GoalSound", output.ToString());
        Assert.DoesNotContain("LevelWinSound", output.ToString());
        Assert.NotNull(GameObject.Find("PlayButton"));
    }

    [Fact]
    public void AfterAWinPlayAndResetDoNothing()
    {
        Click("PlayButton");
        Frames(1.2f);
        Get<DrawingScript>("Plane").StartOrStopGame();
        Manager.resetLevel(true);
        Engine.RunFrame();
        Assert.Equal(24, PlayerPrefs.GetInt("Orbs"));
        Assert.Equal(1.5f, Time.timeScale);
        // Neither call spends an orb, pauses time or brings the red ball back, so it keeps falling
        // below -3.
        Assert.True(Position("RedBall").y < -3);
    }

    [Fact]
    public void ThreeStarsAboveLevelOneTakeTheSharePathToTheNextLevel()
    {
        Level.Open("BC2");
        Click("PlayButton");
        Frames(3.5f);
        // From BC2 a three-star win still ends on BC3, within 210 frames.
        Assert.Equal("BC3", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RestartClearsLinesAndResetsEveryBallAndMechanism()
    {
        DrawLine();
        Click("PlayButton");
        Frames(0.6f);
        Assert.Null(GameObject.Find("SwitchWall"));
        Get<DrawingScript>("Plane").StopGame();
        Manager.resetLevel(true);
        Engine.RunFrame();
        // Drawn lines are children of the plane, so a child count of 0 shows that the restart
        // removed them.
        Assert.Equal(0, GameObject.Find("Plane").transform.childCount);
        Assert.Equal(new Vector3(-4, 3, 0), Position("RedBall"));
        Assert.Equal(new Vector3(7, 5, 0), Position("BlueBall"));
        Assert.NotNull(GameObject.Find("SwitchWall"));
    }

    [Fact]
    public void EveryFifthStartWithAdsShowsAnInterstitial()
    {
        PlayerPrefs.SetInt("AdsCounter", 3);
        PlayerPrefs.SetInt("Ads", 1);
        Click("PlayButton");
        // Clicks alternate between start and stop. The first start takes the counter from 3 to 4
        // with no ad. The second start reaches 5, shows the interstitial, resets the counter to 0
        // and stores the level name.
        Click("PlayButton");
        Assert.DoesNotContain("Showing", output.ToString());
        Click("PlayButton");
        Click("PlayButton");
        Assert.Contains("Showing the loaded interstitial", output.ToString());
        Assert.Equal((0, "BC1"), (PlayerPrefs.GetInt("AdsCounter"), PlayerPrefs.GetString("LastLevel")));
        PlayerPrefs.SetInt("Ads", 0);
        PlayerPrefs.SetInt("AdsCounter", 5);
        Click("PlayButton");
        Click("PlayButton");
        // With ads off, the counter goes from 5 to 6 and is not reset.
        Assert.Equal(6, PlayerPrefs.GetInt("AdsCounter"));
    }

    [Fact]
    public void LevelsLoadNextPreviousAndByBuildIndex()
    {
        Manager.startNextLevel();
        Frames(0.05f);
        Assert.Equal("Level 2", Text("LvlNr"));
        Manager.startPreviousLevel();
        Frames(0.05f);
        Assert.Equal("Level 1", Text("LvlNr"));
        // Build index 4 loads BC5, which is labelled Level 5.
        Manager.startLevel(4);
        Frames(0.05f);
        Assert.Equal("BC5", SceneManager.GetActiveScene().name);
        Assert.Equal("Level 5", Text("LvlNr"));
    }

    [Fact]
    public void MechanismsActDuringARoundAndResetWhenItStops()
    {
        GameObject.Find("WallerGravityInverter").transform.position = new Vector3(-7, 2, 0);
        GameObject.Find("NeutralGravityInverter").transform.position = new Vector3(-4, -1.5f, 0);
        // Each mechanism is moved into a ball's path and the pendulum is pushed, so all of them
        // act within the first 42 frames or so.
        GameObject.Find("BlackHole").transform.position = new Vector3(5, 1, 0);
        GameObject.Find("Pendulum").GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 0);
        Click("PlayButton");
        Frames(0.7f);
        Assert.Null(GameObject.Find("SwitchWall"));
        Assert.True(Get<WallerGravityInverterScript>("WallerGravityInverter").IsInverted());
        Assert.True(Get<NeutralGravityInverterScript>("NeutralGravityInverter").IsInverted());
        Assert.True(Position("BlueBall").x > 4);
        Assert.True(Position("Pendulum").x > 0);
        Click("PlayButton");
        Assert.NotNull(GameObject.Find("SwitchWall"));
        Assert.False(Get<WallerGravityInverterScript>("WallerGravityInverter").IsInverted());
        Assert.False(Get<NeutralGravityInverterScript>("NeutralGravityInverter").IsInverted());
        Assert.Equal(new Vector3(0, 4, 0), Position("Pendulum"));
        Assert.Equal(new Vector3(-7, 4, 0), Position("WallerBall"));
        // The black hole sits beside the parked blue ball while time runs, yet the ball stays put,
        // so the black hole does not pull between rounds.
        GameObject.Find("BlackHole").transform.position = new Vector3(7, 4, 0);
        Time.timeScale = 1;
        Frames(0.3f);
        Assert.Equal(new Vector3(7, 5, 0), Position("BlueBall"));
    }
}
