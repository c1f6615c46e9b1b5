/*
 * Shows the stored "Orbs" count from PlayerPrefs as coloured text and animates it one step at a
 * time toward the stored value. Update sets the text directly on its first run, then starts
 * ChangeText whenever the stored value and the shown text differ. ChangeText hands off to a spawn
 * coroutine that spawns one "+1" or "-1" prefab and moves the text by one per step. A loop started
 * in Start clamps the count at zero and sets the buttons about once a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LivesText : MonoBehaviour {

    public Color greenColor, yellowColor, redColor;
    private Text myText;

    public Button startButton, undoButton;

    /// <summary>
    /// Set by Update and cleared only when a spawn coroutine finishes, so at most one count
    /// animation runs at a time.
    /// </summary>
    private bool changingText = false;
    private bool startUp = true;

	// Use this for initialization
	void Start ()
    {
        myText = GetComponent<Text>();
        StartCoroutine(CheckOrbCount());
	}
	
	// Update is called once per frame
	void Update ()
    {
        int orbs = PlayerPrefs.GetInt("Orbs");

        // The first frame shows the stored count at once, without animating up from whatever the
        // label held.
        if (startUp == true)
        {
            myText.text = orbs.ToString();
            startUp = false;

            if (orbs <= 5)
            {
                myText.color = redColor;
            }
            else if (orbs > 5 && orbs <= 10)
            {
                myText.color = yellowColor;
            }
            else
            {
                myText.color = greenColor;
            }
        }

        // The text always holds an int's string, so string inequality means the counts differ.
        if (orbs.ToString() != myText.text && changingText == false)
        {
            changingText = true;
            StartCoroutine(ChangeText());
        }
    }

    IEnumerator CheckOrbCount()
    {
        while (true)
        {
            int orbs = PlayerPrefs.GetInt("Orbs");

            // A zero or negative count is written back as 0 and disables both buttons, but only
            // when both are assigned.
            if (orbs <= 0)
            {
                PlayerPrefs.SetInt("Orbs", 0);

                if (startButton != null && undoButton != null)
                {
                    startButton.interactable = undoButton.interactable = false;
                }
            }
            else
            {
                if (startButton != null)
                {
                    startButton.interactable = true;
                }
            }

            // Uses real time, so the one-second pause ignores Time.timeScale.
            float pauseTime = Time.realtimeSinceStartup + 1f;
            while (Time.realtimeSinceStartup < pauseTime)
                yield return 0;
        }
    }

    void CheckTextColor()
    {
        int orbs = int.Parse(myText.text);

        // Up to 5 is red, 6 to 10 yellow, above 10 green.
        if (orbs <= 5)
        {
            myText.color = redColor;
        }
        else if (orbs > 5 && orbs <= 10)
        {
            myText.color = yellowColor;
        }
        else
        {
            myText.color = greenColor;
        }
    }

    void ChangeTextCount(int value)
    {
        int orbs = int.Parse(myText.text);
        orbs += value;
        myText.text = orbs.ToString();
    }

    IEnumerator ChangeText()
    {
        int orbs = PlayerPrefs.GetInt("Orbs");
        int difference = Mathf.Abs(orbs - int.Parse(myText.text));

        // With text "3" and 7 orbs, difference is 4 and four "+1" steps show 4, 5 (red), 6, 7
        // (yellow).
        if (orbs > int.Parse(myText.text))
        {
            StartCoroutine(SpawnPlusOneText(difference));
        }
        else
        {
            StartCoroutine(SpawnMinusOneText(difference));
        }

        yield return new WaitForSeconds(difference / 9f);
    }

    IEnumerator SpawnPlusOneText(int amount)
    {
        int i = 0;

        while (i < amount)
        {
            GameObject go = Instantiate(Resources.Load("Plus1Text"), transform.position, Quaternion.identity) as GameObject;
            go.transform.SetParent(transform, false);
            go.transform.position = transform.position;

            ChangeTextCount(1);

            CheckTextColor();

            // Gains spread over about two seconds in total.
            yield return new WaitForSeconds(2f / amount);

            i++;
        }

        changingText = false;
    }

    IEnumerator SpawnMinusOneText(int amount)
    {
        int i = 0;

        while (i < amount)
        {
            GameObject go = Instantiate(Resources.Load("Minus1Text"), transform.position, Quaternion.identity) as GameObject;
            go.transform.SetParent(transform, false);
            go.transform.position = transform.position;

            ChangeTextCount(-1);

            CheckTextColor();

            // Losses spread over about one second in total.
            yield return new WaitForSeconds(1f / amount);

            i++;
        }

        changingText = false;
    }
}
