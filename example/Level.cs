using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of a level scene: the build list BC1 to BC81, and for every scene load the same
/// level, with the names, tags and wiring that the scripts look up. The camera is orthographic
/// with size 6 at z -10, so one world unit is 50 pixels and the screen centre is the origin.
/// </summary>
public static class Level
{
    static GameObject linePrefab;
    static GameObject brickPrefab;

    // Loads a level and runs its first frame; the first call registers the build list and the
    // builder.
    public static void Open(string sceneName)
    {
        if (linePrefab == null)
        {
            SceneManager.buildList = Enumerable.Range(1, 81).Select(i => "BC" + i).ToArray();
            SceneManager.sceneLoaded += Build;
            linePrefab = (GameObject)Resources.Load("Line");
            linePrefab.AddComponent<LineRenderer>();
            linePrefab.AddComponent<DrawLineRendererScript>();
            brickPrefab = (GameObject)Resources.Load("Brick");
            brickPrefab.tag = "Wall_Player";
            brickPrefab.AddComponent<BoxCollider>();
        }
        SceneManager.LoadScene(sceneName);
        Engine.RunFrame();
        Engine.RunFrame();
    }

    static void Build(Scene scene, LoadSceneMode mode)
    {
        int number = int.Parse(scene.name.Substring(2));
        Place("Main Camera", "MainCamera", 0, 0, -10, 1, 1).AddComponent<Camera>().orthographicSize = 6;

        // UI
        Text lineCount = Label("TextLineCount");
        Label("LvlNr");
        Text orbText = Label("OrbText");
        Text orbTimerText = Label("OrbTimerText");
        Button play = UIButton("PlayButton", "Play");
        ButtonPlayScript playTexture = play.gameObject.AddComponent<ButtonPlayScript>();
        playTexture.playSprite = play.image.sprite;
        playTexture.stopSprite = new Sprite("Stop");
        Button undo = UIButton("UndoButton", "Undo");
        Button drawDelete = UIButton("DrawDeleteButton", "Draw");
        ButtonDrawDeleteScript drawDeleteTexture = drawDelete.gameObject.AddComponent<ButtonDrawDeleteScript>();
        drawDeleteTexture.drawSprite = drawDelete.image.sprite;
        drawDeleteTexture.deleteSprite = new Sprite("Delete");
        GameObject winDialog = new GameObject("WinDialog");
        GameObject winDialogSprite = new GameObject("WinDialogSprite");
        winDialogSprite.transform.SetParent(winDialog.transform, false);
        winDialogSprite.AddComponent<Image>();
        winDialogSprite.AddComponent<WinDialogScript>().starSprites = new[] { new Sprite("Stars0"), new Sprite("Stars1"), new Sprite("Stars2"), new Sprite("Stars3") };
        winDialog.SetActive(false);
        Button achievements = UIButton("AchievementsButton", "Achievements");
        achievements.onClick.AddListener(achievements.gameObject.AddComponent<ShowAchievements>().ShowAchievementsNow);
        Button noAds = UIButton("NoAdsButton", "NoAds");
        Button signIn = UIButton("SignInButton", "SignIn");
        GooglePlaySignInButton signInScript = signIn.gameObject.AddComponent<GooglePlaySignInButton>();
        signInScript.myText = Label("SignInText");
        signInScript.achievementsButton = achievements;
        signInScript.noAdsButton = noAds;
        signIn.onClick.AddListener(signInScript.SignInOrOutNow);
        LivesText lives = orbText.gameObject.AddComponent<LivesText>();
        lives.greenColor = Color.green;
        lives.yellowColor = Color.yellow;
        lives.redColor = Color.red;
        lives.startButton = play;
        lives.undoButton = undo;

        GameObject managerObject = new GameObject("_LevelManagerObject");
        LevelManager manager = managerObject.AddComponent<LevelManager>();
        manager.previousLevel = "BC" + (number - 1);
        manager.nextLevel = "BC" + (number + 1);
        manager.goalSound = new AudioClip("GoalSound");
        manager.levelWinSound = new AudioClip("LevelWinSound");
        manager.winDialog = winDialog;
        managerObject.AddComponent<AudioSource>();
        managerObject.AddComponent<InitializeOrbCount>();
        OrbTimer orbTimer = managerObject.AddComponent<OrbTimer>();
        orbTimer.maxOrbs = 25;
        orbTimer._timerText = orbTimerText;
        managerObject.AddComponent<InitializeSecurePlayerPrefs>();
        new GameObject("AdmobAdManager").AddComponent<AdmobAdManager>();

        // The plane that lines are drawn on covers the screen, behind everything else.
        GameObject plane = Place("Plane", "PlaneTag", 0, 0, 1, 16, 12);
        plane.AddComponent<BoxCollider>();
        DrawingScript drawing = plane.AddComponent<DrawingScript>();
        drawing.line = drawing.line2 = drawing.line3 = drawing.line4 = linePrefab;
        drawing.line5 = drawing.line6 = drawing.line7 = drawing.line8 = linePrefab;
        plane.AddComponent<DrawLineScript>().brick = brickPrefab;
        plane.GetComponent<DrawLineScript>().enabled = false;
        play.onClick.AddListener(drawing.StartOrStopGame);
        play.onClick.AddListener(manager.switchButtonTextureStartStop);
        undo.onClick.AddListener(manager.undoLastLine);
        drawDelete.onClick.AddListener(drawing.SwitchDeletingLine);
        drawDelete.onClick.AddListener(manager.switchButtonTextureRemoveDraw);

        // The red ball falls through the switch into its goal.
        GameObject redBall = Ball("RedBall", -4, 3, true);
        redBall.AddComponent<BallScript>().goalTag = "RedGoal";
        redBall.AddComponent<KeepObjectOnPosition>();
        redBall.AddComponent<StartWithRandomRotation>();
        Trigger("Switch", -4, 0, 1.5f, 0.5f).AddComponent<SwitchButton>();
        Trigger("RedGoal", -4, -4.5f, 2, 1);
        GameObject switchWall = Place("SwitchWall", "SwitchWall", -6, 0, 0, 0.5f, 3);
        switchWall.AddComponent<BoxCollider>();
        switchWall.AddComponent<SwitchWall>();

        // The spawner releases the parked blue ball over its goal.
        GameObject blueBall = Ball("BlueBall", 7, 5, false);
        blueBall.AddComponent<BallScript>().goalTag = "BlueGoal";
        Trigger("BlueGoal", 4, -4.5f, 2, 1);
        BallSpawnerScript spawner = Place("BlueBallSpawner", "BlueBallSpawner", 4, 4, 0, 1, 1).AddComponent<BallSpawnerScript>();
        spawner.spawnPointObject = Place("BlueSpawnPoint", "Untagged", 4, 3, 0, 1, 1);
        spawner.myBalls = new[] { blueBall };
        spawner.delay = 1;
        spawner.inverterTag = "BlueGravityInverter";

        // Mechanisms beside the balls' way.
        Trigger("BlueGravityInverter", 6, 0, 1, 1).AddComponent<GravityInverterScript>().ballTag = "BlueBall";
        Trigger("WallerGravityInverter", -1, -3, 1, 1).AddComponent<WallerGravityInverterScript>().ballTag = "WallerBall";
        Trigger("NeutralGravityInverter", 1, -3, 1, 1).AddComponent<NeutralGravityInverterScript>().ballTag = "RedBall";
        GameObject pendulum = Place("Pendulum", "Pendulum", 0, 4, 0, 1, 1);
        pendulum.AddComponent<BoxCollider>();
        pendulum.AddComponent<Rigidbody>().useGravity = false;
        pendulum.AddComponent<PendulumScript>();
        Ball("WallerBall", -7, 4, true).AddComponent<WallerBallScript>();
        BlackHoleScript blackHole = Place("BlackHole", "BlackHole", 0, -5, 0, 1, 1).AddComponent<BlackHoleScript>();
        blackHole.range = 2;
        blackHole.pull = 5;
        GameObject obstacle = Place("Obstacle", "Untagged", 2, 4, 0, 2, 0.3f);
        obstacle.AddComponent<BoxCollider>();
        BehaviourRotatesAround rotation = obstacle.AddComponent<BehaviourRotatesAround>();
        rotation.rotatesFromBeginning = true;
        rotation.rotationVector = new Vector3(0, 0, 90);
    }

    static GameObject Place(string name, string tag, float x, float y, float z, float width, float height)
    {
        GameObject placed = new GameObject(name);
        placed.tag = tag;
        placed.transform.position = new Vector3(x, y, z);
        placed.transform.localScale = new Vector3(width, height, 1);
        return placed;
    }

    static GameObject Ball(string tag, float x, float y, bool gravity)
    {
        GameObject ball = Place(tag, tag, x, y, 0, 1, 1);
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<Rigidbody>().useGravity = gravity;
        return ball;
    }

    static GameObject Trigger(string tag, float x, float y, float width, float height)
    {
        GameObject trigger = Place(tag, tag, x, y, 0, width, height);
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        return trigger;
    }

    static Text Label(string name)
    {
        return new GameObject(name).AddComponent<Text>();
    }

    static Button UIButton(string name, string sprite)
    {
        GameObject button = new GameObject(name);
        button.AddComponent<Image>().sprite = new Sprite(sprite);
        return button.AddComponent<Button>();
    }
}
