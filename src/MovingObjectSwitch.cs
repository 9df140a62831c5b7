/*
 * Drives linked moving objects, spinners and audio sources from this switch's state whenever it
 * changes, holding everything off unless every switch in requireOther is also on.
 */
using UnityEngine;

public class MovingObjectSwitch : WorldSwitch
{
	public MovingObject[]	movingObjects;
	public float			moveSpeedOn = 1;
	public float			moveSpeedOff;
	public Spinner[]		spinners;
	public AudioSource[]	audioSources;
	public MovingObjectSwitch[] requireOther;

	protected override void notifyStateChange()
	{
		bool	w = state;

			// if any required switches are off, then set the whole thing to off
		if (requireOther.Length > 0)
		{
			for (int tag = 0;tag < requireOther.Length;tag++)
			{
				if (requireOther[tag].state == false)
					w = false;
			}
		}

		for (int tag = 0;tag < movingObjects.Length;tag++)
		{
			if (w)
			{
				movingObjects[tag].moveSpeed = moveSpeedOn;
			}
			else
			{
				// moveSpeedOff defaults to 0, so unless it is set, an off switch stops the moving
				// objects.
				movingObjects[tag].moveSpeed = moveSpeedOff;
			}
		}
		for (int tag = 0;tag < spinners.Length;tag++)
		{
			if (w)
			{
				spinners[tag].enabled = true;
			}
			else
			{
				spinners[tag].enabled = false;
			}
		}
		for (int tag = 0;tag < audioSources.Length;tag++)
		{
			if (w)
			{
				audioSources[tag].Play();
			}
			else
			{
				audioSources[tag].Stop();
			}
		}
	}

}
