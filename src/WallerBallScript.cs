using UnityEngine;

/// <summary>
/// A waller ball is reset like any other ball.
/// </summary>
public class WallerBallScript : BallScript {
}
