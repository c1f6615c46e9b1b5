using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

using GooglePlayGames;
using UnityEngine.SocialPlatforms.GameCenter;

/// <summary>
/// Drives the sign-in button colour and text, and enables the achievements and no-ads buttons only
/// while the local user is authenticated.
/// </summary>
public class GooglePlaySignInButton : MonoBehaviour
{

	//Button to remove ads, only usable when signed in
	public Button noAdsButton;

	//Button to show achievements, only usable when signed in
	public Button achievementsButton;

	private Button myButton;

	public Text myText;

	void Start()
	{
		
		// The button on the same object is needed here, because SignInNow recolours it and may run
		// straight from Start.
		myButton = GetComponent<Button> ();

		//auto sign in gplay account
		if (PlayerPrefs.GetInt ("AuthenticateUser") == 1) {
			
			// Only a stored value of 1 triggers auto sign-in, and a successful sign-in is what
			// writes that 1, so a fresh install never tries on its own.
			SignInNow ();
		}
	}

	/// <summary>
	/// Button state is polled every frame from Social.localUser.authenticated, so it follows
	/// sign-out or lost auth without a callback.
	/// </summary>
	void Update() {

		//if signed into google play
		if (Social.localUser.authenticated) {

			//activate achievements button, make UI Signin display green
			achievementsButton.interactable = true;

			myButton.image.color = Color.green;

			myText.text = "Connected";

			noAdsButton.interactable = true;

		} else {

			// The text is left as it is here, so "Connecting..." or "Connecting failed" set by
			// SignInNow stays visible.
			myButton.image.color = Color.red;

			achievementsButton.interactable = false;

			noAdsButton.interactable = false;
		}

	}

	//Check level progress and increase achievements for certain amount of compleded levels
	private void CheckLevelProgress() {

			// A level counts as completed only when its stored value is above 1, so an entry of 1
			// alone does not count.
			int completedLevels = 0;

			//Max level nr
			int maxLevel = 81;

			// Levels are read as "BC1" to "BC81". Scenes named outside that range are never
			// counted.
			for (int i = 1; i <= maxLevel; i++) {

				string currentScene = "BC" + i;

				if (PlayerPrefs.GetInt (currentScene) > 1) {
					
					completedLevels++;

				}

			}

		//Reach achievement based on completed levels
		if (completedLevels >= 1) {

			// Each threshold is checked independently, so 25 completed levels reports the 1, 10
			// and 20 achievements at full progress. Re-reporting one already unlocked is repeated
			// every time this runs.
			Social.ReportProgress ("ACHIEVEMENT_LEVELS_1", 100.0, (bool success) => {
			});

		}
		// There is no 50 threshold; from 40 the next step is 60.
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

	//Sign into google play
	public void SignInNow() {

		//if not signed in
		if (!Social.localUser.authenticated) {

			//Social UI yellow pending confirmation
			myButton.image.color = Color.yellow;

			myText.text = "Connecting...";

			////Debug
			PlayGamesPlatform.DebugLogEnabled = true;

			//// Activate the Google Play Games platform
			PlayGamesPlatform.Activate ();

			//login with google social interface
			Social.localUser.Authenticate ((bool success) => {

				//if success
				if(success) {

					Debug.Log("logged into google play: " + success);

					//debug Social UI green positive confirmation
					myButton.image.color = Color.green;

					myText.text = "Connected";

					//Check level progress and increase achievements for certain amount of compleded levels
					CheckLevelProgress();

					// The auto sign-in flag is stored only after success, so one failed attempt
					// does not make later starts retry on their own.
					PlayerPrefs.SetInt ("AuthenticateUser", 1);

				} else {
					
					//debug Social UI Red negative confirmation
					Debug.Log("logged into google play: " + success);

					myButton.image.color = Color.red;

					myText.text = "Connecting failed";

				}

			});
		}
	}

	//Sign into or out of google play
	public void SignInOrOutNow() {

		//if not signed in
		if (!Social.localUser.authenticated) {

			SignInNow ();

		} else {
			
			SignOutNow ();

		}
	}

	//Sign out of google play
	public void SignOutNow() {
		((PlayGamesPlatform)Social.Active).SignOut();

		// The button colour is not changed here; Update turns it red once authenticated becomes
		// false.
		myText.text = "Disconnected";

		// Clearing the flag stops Start from signing in again on the next launch.
		PlayerPrefs.SetInt ("AuthenticateUser", 0);
	}
}
