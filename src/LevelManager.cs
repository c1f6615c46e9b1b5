using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

using GooglePlayGames;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.Analytics;

/// <summary>
/// Controls a single level scene. It gathers its objects by tag once, checks for a win, resets for
/// retries, stores progress and loads the next scene.
/// </summary>
public class LevelManager : MonoBehaviour
{ 
	private GameObject[] redBalls;
	private GameObject[] blueBalls;
	private GameObject[] yellowBalls;
	private GameObject[] wallerBalls;
	private GameObject[] pendulums;
	private GameObject gamePlane;

	private GameObject lvlNr;

	private GameObject[] redInverter;
	private GameObject[] blueInverter;
	private GameObject[] yellowInverter;
	private GameObject[] wallerInverter;
	private GameObject[] neutralInverter;

	private GameObject[] redBallSpawner;
	private GameObject[] blueBallSpawner;
	private GameObject[] yellowBallSpawner;

	private GameObject[] switches;
	private GameObject[] switchWalls;

	private GameObject[] blackHoles;

	//For ads
	private int videoCounterIncreasementAfterLevel = 1;

	public string previousLevel;
	public string nextLevel;
	public AudioClip goalSound;
	public AudioClip levelWinSound;
	public GameObject winDialog;
	private bool levelCompleted;

	//Set to true when level is over, disables playing the level again
	private bool levelEnded;

	public GameObject screenshotObj;
	public GameObject shareCanvas;

void Start ()
{
	// Tags are looked up only in Start, so objects created later, such as spawned balls, are not
	// in these arrays unless updateLevelNr or a reload runs again.
	redBalls = GameObject.FindGameObjectsWithTag ("RedBall");
	blueBalls = GameObject.FindGameObjectsWithTag("BlueBall");
	yellowBalls = GameObject.FindGameObjectsWithTag("YellowBall");
	wallerBalls = GameObject.FindGameObjectsWithTag ("WallerBall");
	pendulums = GameObject.FindGameObjectsWithTag ("Pendulum");
	gamePlane = GameObject.FindGameObjectWithTag ("PlaneTag");
	redInverter = GameObject.FindGameObjectsWithTag ("RedGravityInverter"); 
	blueInverter = GameObject.FindGameObjectsWithTag("BlueGravityInverter");
	yellowInverter = GameObject.FindGameObjectsWithTag("YellowGravityInverter");
	wallerInverter = GameObject.FindGameObjectsWithTag ("WallerGravityInverter");
	neutralInverter = GameObject.FindGameObjectsWithTag ("NeutralGravityInverter");
	redBallSpawner = GameObject.FindGameObjectsWithTag ("RedBallSpawner");
	blueBallSpawner = GameObject.FindGameObjectsWithTag("BlueBallSpawner");
	yellowBallSpawner = GameObject.FindGameObjectsWithTag ("YellowBallSpawner");
	switches = GameObject.FindGameObjectsWithTag ("Switch");
	switchWalls = GameObject.FindGameObjectsWithTag ("SwitchWall");
	blackHoles = GameObject.FindGameObjectsWithTag ("BlackHole");

	updateLevelNr ();

	}

void Update ()
{
	
		}

	//Returns whether the level has either been completed or the time has run out
	public bool GetLevelEnded() {

		return levelEnded;

	}

	public void checkLevelEnd ()
{
	// check if all balls are in goal
	bool allBallsInGoal = true;
	// Only red, blue and yellow balls have to reach a goal. Waller balls are not checked, and with
	// no coloured balls the level counts as won at once.
	for (int i = 0; i < redBalls.Length; i++)
	{
		if (!redBalls[i].GetComponent<BallScript>().isInGoal ())
		{
				allBallsInGoal = false;
		}
		}

	for (int i = 0; i < blueBalls.Length; i++)
	{
		if (!blueBalls[i].GetComponent<BallScript>().isInGoal ())
		{
				allBallsInGoal = false;
		}
		}

	for (int i = 0; i < yellowBalls.Length; i++)
	{
		if (!yellowBalls[i].GetComponent<BallScript>().isInGoal ())
		{
				allBallsInGoal = false;
		}
		}

		// end level if all balls in goal
		if (allBallsInGoal && !levelCompleted)

		{

			// Disable the undo and play buttons
			GameObject.Find ("UndoButton").SetActive (false);
			GameObject.Find ("PlayButton").SetActive (false);
			GetComponent<AudioSource>().PlayOneShot(levelWinSound);

			levelCompleted = true;
			levelEnded = true;

			int currentBonus = gamePlane.GetComponent<DrawingScript> ().GetCurrentBonus ();
			int lineUsage = 1;

			//Set line usage
			if (currentBonus == 3)
					lineUsage = 1;
				else
					lineUsage = 2;

			//Only add level to list when it has not been unlocked yet
			if (PlayerPrefs.GetInt (nextLevel) < 1) {

				PlayerPrefs.SetInt (nextLevel, 1);

				//Statistics
				// The analytics event is sent only on the first unlock, so replays are not
				// counted.
				Dictionary<string, object> lvlCompletedParameters = new Dictionary<string, object> ();
				lvlCompletedParameters.Add ("Level", SceneManager.GetActiveScene().name);
				lvlCompletedParameters.Add ("Lines_Used", lineUsage);
				Analytics.CustomEvent ("LevelCompleted", lvlCompletedParameters);

			}
		
			//Update highscore if better
			if (gamePlane.GetComponent<DrawingScript> ().GetCurrentBonus () > PlayerPrefs.GetInt (Application.loadedLevelName)) {

				PlayerPrefs.SetInt (Application.loadedLevelName, gamePlane.GetComponent<DrawingScript> ().GetCurrentBonus ());

			}




		//Check if user reached new achievement for completed levels
		CheckLevelProgress();

			string sceneName = SceneManager.GetActiveScene ().name;

			//Remove scene prefix
			string sceneNr = sceneName.Substring (2);

			//Parse nr to integer
			int levelNr =  int.Parse(sceneNr);

		//Do not offer on level 1
		if (lineUsage == 1 && levelNr > 1) {

			///Wait and offer to share
			StartCoroutine (WaitAndOfferShareMethod ());

		} else {//Show normal win dialog

			//// Show win dialog after a short wait
			StartCoroutine (WaitAndShowDialog ());

		}

	} else {
		GetComponent<AudioSource>().PlayOneShot(goalSound);

	}
}

	/// <summary>
	/// After 0.75 s this calls the same method a share dialog would call when closed, so the flow
	/// continues even without sharing.
	/// </summary>
	IEnumerator WaitAndOfferShareMethod() {
	
			yield return new WaitForSeconds (0.75f);

			//Wait and show win dialog
			CloseShareDialogWaitAndShowWinDialog();

		}

		//After method is closed, wait and show dialog
		public void CloseShareDialogWaitAndShowWinDialog() {
			// Public so a share-intent callback can resume the win flow.
			StartCoroutine (WaitAndShowDialogAfterSharing ());
		}

		//Wait after sharing intent closed
		IEnumerator WaitAndShowDialogAfterSharing() {

			yield return new WaitForSeconds (0.5f);

			//Get current bonus
			int currentBonus = gamePlane.GetComponent<DrawingScript> ().GetCurrentBonus ();


			// Show win dialog
			winDialog.SetActive (true);

			//Set sprite
			GameObject.Find ("WinDialogSprite").GetComponent<WinDialogScript> ().SetSprite (currentBonus);

			// Move dialog to front. for some reason it does not work without. and have to set it to -3 not -2
			winDialog.transform.position = new Vector3 (winDialog.transform.position.x, winDialog.transform.position.y, -3f);

			//Wait again
			yield return new WaitForSeconds (2f);

			// Load next level
			startNextLevel ();

		}


	IEnumerator WaitAndShowDialog() {

			//// Show win dialog after a short wait
			//Wait
			yield return new WaitForSeconds (0.75f);

			//Get current bonus
			int currentBonus = gamePlane.GetComponent<DrawingScript> ().GetCurrentBonus ();


			// Show win dialog
			winDialog.SetActive (true);

			//Set sprite
			GameObject.Find ("WinDialogSprite").GetComponent<WinDialogScript> ().SetSprite (currentBonus);

			// Move dialog to front. for some reason it does not work without. and have to set it to -3 not -2
			winDialog.transform.position = new Vector3(winDialog.transform.position.x, winDialog.transform.position.y, -3f);

			//Wait again
			yield return new WaitForSeconds (3f);

			// Load next level
			startNextLevel ();

		}


		//Check level progress and increase achievements for certain amount of compleded levels
		private void CheckLevelProgress() {

			int completedLevels = 0;

			//Max level nr
			int maxLevel = 81;

			for (int i = 1; i <= maxLevel; i++) {

				string currentScene = "BC" + i;

				if (PlayerPrefs.GetInt (currentScene) > 1) {

					completedLevels++;

				}

			}

			//Reach achievement based on completed levels
			if (completedLevels >= 1) {

				Social.ReportProgress ("ACHIEVEMENT_LEVELS_1", 100.0, (bool success) => {
				});

			}
			if (completedLevels >= 10) {

				Social.ReportProgress ("ACHIEVEMENT_LEVELS_10", 100.0, (bool success) => {
				});

			}
			if (completedLevels >= 20) {

				Social.ReportProgress ("ACHIEVEMENT_LEVELS_20", 100.0, (bool success) => {
				});

			}
			if (completedLevels >= 30) {

				Social.ReportProgress ("ACHIEVEMENT_LEVELS_30", 100.0, (bool success) => {
				});

			}
			if (completedLevels >= 40) {

				Social.ReportProgress ("ACHIEVEMENT_LEVELS_40", 100.0, (bool success) => {
				});

			}
			if (completedLevels >= 60) {

				Social.ReportProgress ("ACHIEVEMENT_LEVELS_60", 100.0, (bool success) => {
				});

			}
			if (completedLevels >= 70) {

				Social.ReportProgress ("ACHIEVEMENT_LEVELS_70", 100.0, (bool success) => {
				});

			}
			if (completedLevels >= 81) {

				Social.ReportProgress ("ACHIEVEMENT_LEVELS_81", 100.0, (bool success) => {
				});

			}

		}


	public void startNextLevel ()
	{

			// nextLevel must be set to a scene in the build settings, or loading fails.
			SceneManager.LoadScene (nextLevel);

	}

	public void startLevel (int l)
	{
		
		// updateLevelNr runs before the new scene has loaded, so it still reads the current
		// scene's name.
		SceneManager.LoadScene (l);

		updateLevelNr ();

	}

	public void startPreviousLevel ()
	{
		
		SceneManager.LoadScene (previousLevel);


	}

	//This method is only really used for restarting the level. It resets all walls and moving
	public void resetLevel (bool resetWallsToo)
	{
			//Only works when level has not ended yet! Easy work around for the time related functions
			if (!levelEnded) {

				// The play/stop texture is switched before the reset. The caller must have stopped
				// or be stopping the game, because the texture follows IsGameRunning.
				switchButtonTextureStartStop ();


			for (int i = 0; i < redBalls.Length; i++)
			{
				
				redBalls[i].GetComponent<BallScript>().resetBall();
				
			}
			

			for(int i = 0; i < redInverter.Length; i++)
			{
				redInverter[i].GetComponent<GravityInverterScript>().ResetInverter();
			}

			for (int i = 0; i < blueBalls.Length; i++)
			{

				blueBalls[i].GetComponent<BallScript>().resetBall();
			
			}


			for (int i = 0; i < blueInverter.Length; i++)
			{
				blueInverter[i].GetComponent<GravityInverterScript>().ResetInverter();
			}

		
			for (int i = 0; i < yellowBalls.Length; i++)
			{

				yellowBalls[i].GetComponent<BallScript>().resetBall();
			
			}

	
			for (int i = 0; i < yellowInverter.Length; i++)
			{
				yellowInverter[i].GetComponent<GravityInverterScript>().ResetInverter();
			}

		
			for (int i = 0; i < wallerBalls.Length; i++)
			{
				wallerBalls[i].GetComponent<WallerBallScript>().resetBall();
			}


			for (int i = 0; i < wallerInverter.Length; i++)
			{
				wallerInverter[i].GetComponent<WallerGravityInverterScript>().ResetInverter();
			}

			for (int i = 0; i < neutralInverter.Length; i++)
			{
				neutralInverter[i].GetComponent<NeutralGravityInverterScript>().ResetInverter();
			}
		
		
			for (int i = 0; i < pendulums.Length; i++)
			{
				
			
				pendulums[i].GetComponent<PendulumScript>().resetPendulum();
				
			}

        for (int i = 0; i < redBallSpawner.Length; i++)
        {
            redBallSpawner[i].GetComponent<BallSpawnerScript>().ResetSpawner();

        }
        for (int i = 0; i < blueBallSpawner.Length; i++)
        {
            blueBallSpawner[i].GetComponent<BallSpawnerScript>().ResetSpawner();

        }
        for (int i = 0; i < yellowBallSpawner.Length; i++)
        {
            yellowBallSpawner[i].GetComponent<BallSpawnerScript>().ResetSpawner();

        }

        for (int i = 0; i < switches.Length; i++)
        {

            switches[i].GetComponent<SwitchButton>().ResetSwitch();

        }

        for (int i = 0; i < switchWalls.Length; i++)
        {
            switchWalls[i].GetComponent<SwitchWall>().ResetWall();
        }

        for (int i = 0; i < blackHoles.Length; i++)
        {
            blackHoles[i].GetComponent<BlackHoleScript>().ResetBlackHole();
        }
        // With false, lines drawn by the player stay, so a retry after undo keeps the drawing.
        if (resetWallsToo)
        {
				gamePlane.GetComponent<DrawingScript>().ResetLines ();
			}


			//Video Ad when the counter has been reached
			if (PlayerPrefs.GetInt ("Ads") == 1) {
			
				// AdsCounter is read and cleared here but never increased in this class, so the ad
				// depends on some other code raising it to 5.
				int adsCounter = PlayerPrefs.GetInt ("AdsCounter");

				//If count reached, show loading animation
				if (adsCounter >= 5) {

					PlayerPrefs.SetInt ("AdsCounter", 0);

					//Save last loaded level
					PlayerPrefs.SetString ("LastLevel", SceneManager.GetActiveScene().name);

					//Show ad every time
					AdmobAdManager.Instance.ShowInterstitial();

				}
			}

		}

				//Try to load new interstitial ad for next try
				if (AdmobAdManager.Instance) {
					
					AdmobAdManager.Instance.LoadNewInterstitial ();

				}

	}
	
	public void removeLastWall ()
	{
		
		gamePlane.GetComponent<DrawingScript>().RemoveLastLine ();
		
	}

	public void undoLastLine ()
	{

			if (!levelEnded) {

				//Remove last line when play button is not active (drawn line is not getting checked for collision)
				if (!gamePlane.GetComponent<DrawingScript> ().IsGameRunning ()) {

					removeLastWall ();
				}

				//Stop playing game
				if (gamePlane.GetComponent<DrawingScript> ().IsGameRunning ()) {

					//Switch buttom texture
					switchButtonTextureStartStop ();

					gamePlane.GetComponent<DrawingScript> ().StopGame ();

					// false keeps the drawn lines, so stopping only rewinds the balls and
					// mechanics.
					resetLevel (false);

				}
			}

		}



	public void switchButtonTextureRemoveDraw ()
	{
		
		if (gamePlane.GetComponent<DrawingScript>().IsDeletingLines ()) {

			GameObject.Find ("DrawDeleteButton").GetComponent<ButtonDrawDeleteScript> ().SetMyTexture (true);

			} else {

				GameObject.Find ("DrawDeleteButton").GetComponent<ButtonDrawDeleteScript> ().SetMyTexture (false);

			}	


	}

	public void switchButtonTextureStartStop ()
	{
		
		if (gamePlane.GetComponent<DrawingScript>().IsGameRunning ()) {


			GameObject.Find ("PlayButton").GetComponent<ButtonPlayScript> ().SetMyTexture (false);

			} else {

			GameObject.Find ("PlayButton").GetComponent<ButtonPlayScript> ().SetMyTexture (true);
			
			}	
		
	}


	public void updateLevelNr () {


		// Requires an active object named "LvlNr" with a Text component, and a scene name that
		// parses after its first two characters.
		lvlNr = GameObject.Find ("LvlNr");

		//Get quest text
		Text nr = lvlNr.GetComponent<Text> ();


		//Change Level Text Field depending on level nr
		nr.text =  "Level " + int.Parse (Application.loadedLevelName.Substring (2)); 



	}
		
}
