/*
 * When the switch starts changing state, it shakes the camera at the switch's position, then
 * enables or disables each objActivate object and wakes or sleeps each objWake rigidbody to match.
 */
using UnityEngine;

public class PhysicsObjectSwitch : WorldSwitch
{
	public GameObject[]	objActivate;
	public GameObject[]	objWake;
	public float		camShakePower = 1;
	public float		camShakeDuration = 1;

	protected override void notifyStartStateChange()
	{
		bool	w = state;
		CameraMgr.instance.shakeCamera(transform.position, camShakePower, camShakeDuration);
		for (int tag = 0;tag < objActivate.Length;tag++)
		{
			if (w)
			{
				objActivate[tag].SetActive(true);
			}
			else
			{
				objActivate[tag].SetActive(false);
			}
		}
		for (int tag = 0;tag < objWake.Length;tag++)
		{
			if (w)
			{
				objWake[tag].GetComponent<Rigidbody>().WakeUp();
			}
			else
			{
				objWake[tag].GetComponent<Rigidbody>().Sleep();
			}
		}
	}
}
