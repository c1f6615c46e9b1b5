/*
 * Manages a round in which the player places ready-made line prefabs and then starts the balls.
 * Clicking this object's collider adds one of eight line prefabs, chosen at random, as a child, up
 * to maxLines. The child count is the line count everything else reads. Start caches spawners and
 * black holes by tag and freezes time. StartOrStopGame then either starts the spawners, activates
 * balls and black holes and runs time, or resets the level and freezes it, but only while the
 * LevelManager reports the level not ended.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawingScript : MonoBehaviour
{

    public GameObject line;
    public GameObject line2;
    public GameObject line3;
    public GameObject line4;
    public GameObject line5;
    public GameObject line6;
    public GameObject line7;
    public GameObject line8;

    public int maxLines = 3;
    public int lineBonus = 1; // Maximum number of lines to give 3/3 stars.
    int currentLineCount = 0;

    bool deleteLines = false;
    bool gameStarted = false;
    GameObject[] redBallSpawner;
    GameObject[] blueBallSpawner;
    GameObject[] yellowBallSpawner;
    GameObject[] blackHoles;
    string planeTag = "PlaneTag";

    // Use this for initialization
    void Start()
    {
        // Spawners and black holes are looked up once here, so ones created later are not started;
        // balls are searched when the game starts.
        redBallSpawner = GameObject.FindGameObjectsWithTag("RedBallSpawner");
        blueBallSpawner = GameObject.FindGameObjectsWithTag("BlueBallSpawner");
        yellowBallSpawner = GameObject.FindGameObjectsWithTag("YellowBallSpawner");
        blackHoles = GameObject.FindGameObjectsWithTag("BlackHole");
        Time.timeScale = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame from the child count, so this value and the TextLineCount text lag
        // a Destroy by a frame, since Destroy takes effect at frame end.
        currentLineCount = transform.childCount;
        GameObject.Find("TextLineCount").GetComponent<Text>().text = (maxLines - currentLineCount).ToString();
    }

    void OnMouseDown()
    {
        if (currentLineCount < maxLines && !deleteLines && !gameStarted)
        {
            // The integer overload returns 0 to 7, so each value picks exactly one of the eight
            // prefabs; the last branch catches 7.
            int chosenLineIndex = Random.Range(0, 8);

            if (chosenLineIndex < 1)
            {
                GameObject objectInstance = Instantiate(line, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                objectInstance.transform.parent = gameObject.transform;
            }
            else if (chosenLineIndex < 2)
            {
                GameObject objectInstance = Instantiate(line2, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                objectInstance.transform.parent = gameObject.transform;
            }
            else if (chosenLineIndex < 3)
            {
                GameObject objectInstance = Instantiate(line3, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                objectInstance.transform.parent = gameObject.transform;
            }
            else if (chosenLineIndex < 4)
            {
                GameObject objectInstance = Instantiate(line4, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                objectInstance.transform.parent = gameObject.transform;
            }
            else if (chosenLineIndex < 5)
            {
                GameObject objectInstance = Instantiate(line5, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                objectInstance.transform.parent = gameObject.transform;
            }
            else if (chosenLineIndex < 6)
            {
                GameObject objectInstance = Instantiate(line6, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                objectInstance.transform.parent = gameObject.transform;
            }
            else if (chosenLineIndex < 7)
            {
                GameObject objectInstance = Instantiate(line7, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                objectInstance.transform.parent = gameObject.transform;
            }
            else if (chosenLineIndex <= 8)
            {
                GameObject objectInstance = Instantiate(line8, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                objectInstance.transform.parent = gameObject.transform;
            }
        }
    }

    public int GetCurrentBonus()
    {
        // With lineBonus 1, zero or one line gives 3 and two or more lines give 2.
        if (currentLineCount <= lineBonus)
        {
            return 3;
        }
        else
        {
            return 2;
        }
    }

    public void RemoveLastLine()
    {
        if (transform.childCount > 0)
        {
            // Destroy is deferred, so two calls in the same frame target the same child.
            Destroy(transform.GetChild(transform.childCount - 1).gameObject);
        }
    }

    public void ResetLines()
    {
        // Indexing up to childCount works because deferred Destroy leaves the children in place
        // until the frame ends.
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    public int GetCurrentLineCount()
    {
        return currentLineCount;
    }

    public bool IsDeletingLines()
    {
        return deleteLines;
    }

    public void SetDeletingLines(bool value)
    {
        deleteLines = value;
    }

    public void SwitchDeletingLine()
    {
        deleteLines = !deleteLines;
    }

    public bool IsGameRunning()
    {
        return gameStarted;
    }

    public void StopGame()
    {
        // Once the level has ended, time and the running flag are left as they are.
        if(!GameObject.Find("_LevelManagerObject").GetComponent<LevelManager>().GetLevelEnded())
        {
            gameStarted = false;
            Time.timeScale = 0.0f;
        }
    }

    /* Starts or stops the level, depends on the 'gameStarted' boolean
     *  and decreases the Orb-Count for each round started. Also increases
     *  the total ad-counter. And of course
     *  starts and stops the time flow.
     */
    public void StartOrStopGame()
    {
        if (!GameObject.Find("_LevelManagerObject").GetComponent<LevelManager>().GetLevelEnded())
        {
            gameStarted = !gameStarted;

            if (gameStarted)
            {
                StartBallSpawners();
                ActivateBalls();
                ActivateBlackHoles();
                Time.timeScale = 1.5f;
                // Orbs is lowered by one only while positive; AdsCounter grows by one on each
                // start.
                int orbCount = PlayerPrefs.GetInt("Orbs");
                if (orbCount > 0)
                {
                    PlayerPrefs.SetInt("Orbs", orbCount - 1);
                }
                int adsCounter = PlayerPrefs.GetInt("AdsCounter");
                adsCounter++;
                PlayerPrefs.SetInt("AdsCounter", adsCounter);
            }
            else
            {
                GameObject.Find("_LevelManagerObject").GetComponent<LevelManager>().resetLevel(false);
                Time.timeScale = 0.0f;
            }
        }
    }

    private void ActivateBalls()
    {
        GameObject[] balls = GameObject.FindGameObjectsWithTag("RedBall");
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i].GetComponent<BallScript>().ActivateBall();
        }
        balls = GameObject.FindGameObjectsWithTag("BlueBall");
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i].GetComponent<BallScript>().ActivateBall();
        }
        balls = GameObject.FindGameObjectsWithTag("YellowBall");
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i].GetComponent<BallScript>().ActivateBall();
        }
    }

    private void StartBallSpawners()
    {
        // Each cached spawner must carry a BallSpawnerScript, since its component is fetched and
        // called directly.
        for (int i = 0; i < redBallSpawner.Length; i++)
        {
            redBallSpawner[i].GetComponent<BallSpawnerScript>().StartSpawner();
        }
        for (int i = 0; i < blueBallSpawner.Length; i++)
        {
            blueBallSpawner[i].GetComponent<BallSpawnerScript>().StartSpawner();
        }
        for (int i = 0; i < yellowBallSpawner.Length; i++)
        {
            yellowBallSpawner[i].GetComponent<BallSpawnerScript>().StartSpawner();
        }
    }

    private void ActivateBlackHoles()
    {
        for (int i = 0; i < blackHoles.Length; i++)
        {
            blackHoles[i].GetComponent<BlackHoleScript>().ActivateBlackHole();
        }
    }
}
