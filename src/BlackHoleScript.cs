using UnityEngine;

/// <summary>
/// Once activated, pulls every red, blue and yellow ball within range towards itself, until reset.
/// </summary>
public class BlackHoleScript : MonoBehaviour {

    public float range;
    public float pull;
    bool isActive = false;

	void Update () {
        if (isActive)
        {
            PullBalls("RedBall");
            PullBalls("BlueBall");
            PullBalls("YellowBall");
        }
	}

    void PullBalls(string ballTag)
    {
        GameObject[] balls = GameObject.FindGameObjectsWithTag(ballTag);
        for (int i = 0; i < balls.Length; i++)
        {
            Vector3 direction = transform.position - balls[i].transform.position;
            if (direction.magnitude <= range)
            {
                balls[i].GetComponent<Rigidbody>().velocity += direction.normalized * pull * Time.deltaTime;
            }
        }
    }

    public void ActivateBlackHole()
    {
        isActive = true;
    }

    public void ResetBlackHole()
    {
        isActive = false;
    }
}
