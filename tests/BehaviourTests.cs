/*
 * Xunit facts that run engine frames on the loaded level and check three behaviours. An obstacle
 * turns while the round is paused. A red ball starts turned and gets its z put back to 0 within
 * one frame. A rotator stays still until time runs and a falling player enters its trigger.
 */
using UnityEngine;
using Xunit;

// The level behaviours.
public class BehaviourTests : LevelTest
{
    [Fact]
    public void ObstacleTurnsWhilePausedBallStartsTurnedAndKeepsItsDepth()
    {
        Quaternion before = GameObject.Find("Obstacle").transform.rotation;
        Frames(0.5f);
        Assert.NotEqual(before, GameObject.Find("Obstacle").transform.rotation);
        Transform ball = GameObject.Find("RedBall").transform;
        // Quaternion overrides neither Equals nor ==, so this compares the four fields exactly.
        Assert.NotEqual(Quaternion.identity, ball.rotation);
        ball.position = new Vector3(-4, 3, 2);
        Engine.RunFrame();
        Assert.Equal(0, ball.position.z);
    }

    [Fact]
    public void RotatorStartsTurningWhenAPlayerEntersItsTrigger()
    {
        GameObject rotator = new GameObject("Rotator");
        rotator.AddComponent<BoxCollider>().isTrigger = true;
        rotator.AddComponent<BehaviourRotatesAround>().rotationVector = new Vector3(0, 0, 90);
        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(0, 1.5f, 0);
        player.AddComponent<BoxCollider>();
        player.AddComponent<Rigidbody>();
        // The player's unit box spans y 1 to 2 and the rotator's spans y -0.5 to 0.5. With time
        // paused, Step moves nothing, so no trigger fires. Once the time scale is 1, gravity of
        // 9.81 lowers the player's bottom face below 0.5 after about 0.32 s.
        Frames(0.5f);
        Assert.Equal(Quaternion.identity, rotator.transform.rotation);
        Time.timeScale = 1;
        Frames(0.5f);
        Assert.NotEqual(Quaternion.identity, rotator.transform.rotation);
    }
}
