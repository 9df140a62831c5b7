using UnityEngine;

/// <summary>
/// The model of a mount. It stands on its own in the world until a Vehicle puts a rider on it
/// (actor set, rider's model on the Back mount), and is told by notifyDeactivated when the rider
/// gets off.
/// </summary>
public class GameModelRidable : GameModel
{
	/// <summary>
	/// Speed at which a summoned mount flies to the player.
	/// </summary>
	public float rideSpeed = 10.0f;
	/// <summary>
	/// Given to the rider while mounted; zero or above means the mount flies.
	/// </summary>
	public float gravity = -10.0f;
	/// <summary>
	/// Local position of the mount under the rider.
	/// </summary>
	public Vector3 offsetFromPlayer = Vector3.zero;

	void Awake()
	{
		init();
	}

	/// <summary>
	/// The rider has got off: the mount is riderless and lands. The Vehicle makes it activatable
	/// again a little later.
	/// </summary>
	public void notifyDeactivated()
	{
		actor = null;
		if (animator != null)
		{
			animator.SetBool("Flying", false);
		}
	}
}
