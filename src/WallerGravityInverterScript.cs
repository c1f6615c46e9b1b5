using UnityEngine;

/// <summary>
/// The gravity inverter of waller balls.
/// </summary>
public class WallerGravityInverterScript : GravityInverterScript {
}
