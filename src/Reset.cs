using UnityEngine;

/// <summary>
/// The item that ends the race when the car reaches it.
/// </summary>
public class Reset : Collectable
{

    void Start()
    {
        itemType = CollectableEnum.RESET;
    }

    public void TriggerReset()
    {
        Gameplay.Instance.EndGame();
    }
}
