/// <summary>
/// A movement that goes with an animation (a lunge, a jump back): speed in units per second for
/// duration seconds in direction dir (degrees from facing), an upward jumpPower, started after delay
/// seconds.
/// </summary>
public class AnimMove
{
	public float speed;
	public float duration;
	public float dir;
	public float jumpPower;
	public float delay;

	public AnimMove(float speed, float duration, float dir, float jumpPower, float delay)
	{
		this.speed = speed;
		this.duration = duration;
		this.dir = dir;
		this.jumpPower = jumpPower;
		this.delay = delay;
	}
}
