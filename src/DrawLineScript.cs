/*
 * Lets the player draw up to maxWalls walls by touch on a plane-tagged surface before the game
 * starts, and delete them. Each touch frame lays a brick between the last point and the new hit
 * once they are more than 0.4 apart. Bricks collect in the current stroke, and a mouse-button
 * release moves that stroke into walls, the list that both the limit and the on-screen counter
 * use. In delete mode, a touch removes the whole stroke that owns a nearby wall. Time stays frozen
 * until startOrStopGame starts the game.
 */
using UnityEngine;
using System.Collections;

public class DrawLineScript : MonoBehaviour {

	ArrayList walls;
	ArrayList bricks;
    public GameObject brick;
	Vector3 pos1;
	Vector3 pos2;

	private bool drawing;
	public int maxWalls = 10;
    bool deletingLines = false;
    bool gameStarted = false;


	// Use this for initialization
	void Start () {
		bricks = new ArrayList();
		walls = new ArrayList();
		pos1 = new Vector3(0,0,0);
		pos2 = new Vector3(0,0,0);
        gameStarted = false;
        Time.timeScale = 0.0f;
	}

	public float mouseRange = 250;
	public string planeTag = "PlaneTag";

	public int mouseButton; // 0 = left, 1 = right, 2 = middle
	// Update is called once per frame
	void Update () {
        if (!deletingLines)
        {
            if (!gameStarted && walls.Count < maxWalls)
            {
                if (Input.touchCount > 0)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    RaycastHit hit;


                    if (Physics.Raycast(ray, out hit, mouseRange) && hit.transform.CompareTag(planeTag))
                    {
                        drawing = true;
                        // A zero pos1 marks that no point of the stroke is placed yet, so a hit
                        // exactly at the world origin is read as a new start.
                        if (pos1.x == 0 && pos1.y == 0 && pos1.z == 0)
                        {
                            pos1 = new Vector3(hit.point.x, hit.point.y, hit.point.z);
                            pos2 = new Vector3(hit.point.x, hit.point.y, hit.point.z);
                        }
                        else
                        {
                            pos2 = new Vector3(hit.point.x, hit.point.y, hit.point.z);
                            GameObject wall = null;
                            if (pos1 != pos2)
                            {
                                Vector3 direction = pos2 - pos1;
                                if (direction.magnitude > 0.4)
                                {
                                    Vector3 center = pos1 + direction / 2;
                                    wall = Instantiate(brick, center, Quaternion.FromToRotation(Vector3.right, direction)) as GameObject;
                                    // The x scale is the segment length divided by 0.7, so 1.4
                                    // units gives 2. pos1 only advances when a brick is placed, so
                                    // short moves add up.
                                    wall.transform.localScale = new Vector3(direction.magnitude / 0.7f, 0.3f, wall.transform.localScale.z);
                                    bricks.Add(wall);
                                    pos1 = pos2;
                                }
                            }
                        }


                    }
                }
                // The stroke is committed only if the ray hits any collider and a touch has hit
                // the plane since the last commit. pos1 is cleared either way, so the next touch
                // starts a new stroke.
                if (Input.GetMouseButtonUp(mouseButton))
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, mouseRange) && drawing)
                    {
                        walls.Add(bricks);
                        bricks = new ArrayList();
                        drawing = false;
                    }
                    pos1 = new Vector3(0, 0, 0);
                }
            }
        }
        else
        {
            if (!gameStarted && Input.touchCount > 0)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, mouseRange) && hit.transform.CompareTag(planeTag))
                { // Works and intensifies, but if you touch !tag (line
                  // = line direction) length to delete line becomes longer. 
                    Collider[] colliders = Physics.OverlapSphere(hit.point, 1);
                    // Searches a radius of 1 around the touch and removes at most one stroke per
                    // frame, owned by the first collider tagged Wall_Player.
                    for (int i = 0; i < colliders.Length; i++)
                    {
                        if (colliders[i].tag == "Wall_Player")
                        {
                            removeWall(colliders[i].gameObject);
                            return;
                        }
                    }
                }
            }
        }
	}

	/// <summary>
	/// Destroys every brick of the most recently committed stroke; bricks of a stroke still being
	/// drawn are not in walls.
	/// </summary>
	public void removeLastWall() {
		if (walls.Count == 0) {
			return;
		}
		ArrayList wall = (ArrayList)walls[walls.Count - 1];
		for(int i = 0; i < wall.Count; i++){
			Destroy((GameObject)wall[i]);
		}
        Debug.Log("1: " + walls.Count);
		walls.RemoveAt(walls.Count - 1);
        Debug.Log("2: " + walls.Count);
	}

	/// <summary>
	/// Finds the stroke containing lineSegment and destroys all its bricks; if no stroke holds it,
	/// nothing happens.
	/// </summary>
	public void removeWall(GameObject lineSegment) {
		for(int i = 0; i < walls.Count; i++) {
			ArrayList w = (ArrayList)walls[i];
			for(int j = 0; j < w.Count; j++) {
				if(w[j].Equals(lineSegment)) {
					for(int k = 0; k < w.Count; k++) {
						Destroy((GameObject)w[k]);
					}
					walls.RemoveAt(i);
					return;
				}
			}
		}
	}

	public void resetWalls() {
		for(int i = 0; i < walls.Count; i++){
			ArrayList w = (ArrayList)walls[i];
			for(int j = 0; j < w.Count; j++){
				Destroy((GameObject)w[j]);
			}
		}
		walls = new ArrayList();
	}

    /// <summary>
    /// Stopping resets the level through the LevelManager on _LevelManagerObject, then freezes
    /// time; starting runs time at 1.1.
    /// </summary>
    public void startOrStopGame()
    {
        gameStarted = !gameStarted;
        if (gameStarted)
        {
			Time.timeScale = 1.1f;
        }
        else
        {
            GameObject.Find("_LevelManagerObject").GetComponent<LevelManager>().resetLevel(false);
            Time.timeScale = 0.0f;
        }
    }

    public void stopGame()
    {
        gameStarted = false;
        Time.timeScale = 0.0f;
    }

    public bool isGameRunning()
    {
        return gameStarted;
    }

    void OnGUI()
    {

        if (!gameStarted)
        {
            GUIStyle customStyle = new GUIStyle();
            customStyle.fontSize = 20;
            customStyle.normal.textColor = Color.white;

            GUI.Label(new Rect(Screen.width / 3, (Screen.height - 140), 100, 30), "Available Lines: ");
            // Shows maxWalls minus committed strokes, a third of the way across and 140 pixels
            // above the bottom.
            GUI.Label(new Rect(Screen.width / 3 + 100, (Screen.height - 140), 100, 40), (maxWalls - walls.Count).ToString(), customStyle);
            
        }
    }

    public bool isDeletingLines()
    {
        return deletingLines;
    }

    public void setDeletingWalls(bool value)
    {
        deletingLines = value;
    }

    public void switchDeletingWalls()
    {
        deletingLines = !deletingLines;
    }
}
