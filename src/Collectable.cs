/*
 * Base for pickups: holds the item type and the per-difficulty buff durations, and on collection
 * spawns an effect and removes itself.
 */
using UnityEngine;

public abstract class Collectable : MonoBehaviour {
	
    public GameObject deadParticle;
    public GameObject model;
    /// <summary>
    /// Components x, y and z are durations in seconds, chosen by difficulty in
    /// MultiNodeCarMovement.
    /// </summary>
    public static Vector3 SpeedIncrementDuration = new Vector3(7, 5, 3);
	public static Vector3 SpeedDecrementDuration = new Vector3(3, 5, 7);

    public enum CollectableEnum
    {
        TIME_INCREMENT,
        TIME_DECREMENT,
        SPEED_INCREMENT,
        SPEED_DECREMENT,
        COIN,
        RESET
    }
    
    public CollectableEnum itemType = CollectableEnum.COIN;

    public virtual void OnWasCollected()
    {

        if (deadParticle)
        {
            // The effect appears at the model's position but with the root object's rotation.
            Instantiate(deadParticle, model.transform.position, transform.rotation);
        }

        Destroy(gameObject);

    }


}
