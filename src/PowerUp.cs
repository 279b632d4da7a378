using UnityEngine;

/// <summary>
/// A speed or time pick-up: the scene sets its itemType.
/// </summary>
public class PowerUp : Collectable
{
}
