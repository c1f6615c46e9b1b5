/*
 * Keeps a set of balls parked where the scene placed them and, once started, drops them one at a
 * time from a spawn point with a delay between each. Start records each ball's position and makes
 * it a gravity-free trigger. StartSpawner sets the running flag and launches SpawnBalls by name.
 * ResetSpawner stops that coroutine by the same name and puts every ball back, so Start must have
 * run first.
 */
using UnityEngine;
using System.Collections;

public class BallSpawnerScript : MonoBehaviour {

	public GameObject spawnPointObject;
	public GameObject[] myBalls = new GameObject[count];
	public static int count;
	public float delay;
    Vector3[] originalPositions;
    bool gameIsRunning = false;
    public string inverterTag;

	void Start() {
        originalPositions = new Vector3[myBalls.Length];
        for(int i =0; i < myBalls.Length; i++)
        {
            myBalls[i].GetComponent<SphereCollider>().isTrigger = true;
            myBalls[i].GetComponent<Rigidbody>().useGravity = false;
            originalPositions[i] = myBalls[i].transform.position;
        }
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator SpawnBalls() 
	{
		for(int i=0; i < myBalls.Length; i++){	
            if (gameIsRunning)
            {
                myBalls[i].GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                myBalls[i].transform.rotation = Quaternion.identity;
                myBalls[i].transform.position = spawnPointObject.transform.position;
                myBalls[i].GetComponent<SphereCollider>().isTrigger = false;
                myBalls[i].GetComponent<BallScript>().DeactivateBall();
                myBalls[i].GetComponent<BallScript>().ActivateBall();
                // Gravity stays off only when an inverter object is found and reports itself
                // inverted; with no inverter, gravity is turned on.
                GameObject inverter = GameObject.FindGameObjectWithTag(inverterTag);
                if (inverter != null) {
                    if (!inverter.GetComponent<GravityInverterScript>().IsInverted())
                    {
                        myBalls[i].GetComponent<Rigidbody>().useGravity = true;
                    }
                }
                else
                {
                    myBalls[i].GetComponent<Rigidbody>().useGravity = true;
                }
                yield return new WaitForSeconds(delay);
            }
		}
	}

    public void StartSpawner()
    {
        gameIsRunning = true;
        StartCoroutine("SpawnBalls");
    }

    public void ResetSpawner()
    {
        // A coroutine started by string name can only be stopped by that same string, which
        // StartSpawner uses.
        StopCoroutine("SpawnBalls");
        gameIsRunning = false;
        for(int i = 0; i < myBalls.Length; i++)
        {
            myBalls[i].GetComponent<SphereCollider>().isTrigger = true;
            myBalls[i].GetComponent<Rigidbody>().useGravity = false;
            myBalls[i].transform.position = originalPositions[i];
        }
    }
}
