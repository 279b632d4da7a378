/*
 * Enumerations choosing when a target is disabled or enabled, and which direction it plays.
 */
namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DoNotDisable = 0,

		DisableAfterReverse = -1,

		DisableAfterForward = 1,
	}

	public enum EnableCondition
	{
		DoNothing = 0,

		EnableThenPlay = 1,
	}

	/// <summary>
	/// The animation direction.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
