/*
 * Opens the Social achievements UI when ShowAchievementsNow is called.
 */
using UnityEngine;

public class ShowAchievements : MonoBehaviour {

	public void ShowAchievementsNow () {

		Social.ShowAchievementsUI();
	}
}
