using UnityEngine;

/// <summary>
/// A gravity inverter in the neutral colour.
/// </summary>
public class NeutralGravityInverterScript : GravityInverterScript {
}
