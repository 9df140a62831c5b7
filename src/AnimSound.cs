/// <summary>
/// A combat sound that an animation plays after delay seconds, percent times out of 100.
/// </summary>
public class AnimSound
{
	public SoundPoolCombatSource.EventId eventId;
	public float delay;
	public int percent = 100;

	public AnimSound(SoundPoolCombatSource.EventId eventId, float delay)
	{
		this.eventId = eventId;
		this.delay = delay;
	}
}
