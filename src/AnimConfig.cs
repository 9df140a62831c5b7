using System;

/// <summary>
/// One animation clip of an actor model with its timing: when an attack is ready, when it releases
/// the hit and when it is finished, its playback speed, the camera shake of its hit and the tag
/// that groups it with other clips of the same role.
/// </summary>
public class AnimConfig
{
	/// <summary>
	/// The side an attack animation strikes from.
	/// </summary>
	public enum HitDir
	{
		LEFT,
		RIGHT
	}

	public string name;
	public float readyTime = 0f;
	public float releaseTime = 0.3f;
	public float finishTime = 1f;
	public float speed = 1f;
	public string resetAnim = null;
	public HitDir dirHit = HitDir.RIGHT;
	public float shakePower = 0f;
	public float shakeDuration = 0f;
	public string tag = string.Empty;
	public int animLayer = 0;

	public AnimConfig(string name)
	{
		this.name = name;
	}

	/// <summary>
	/// Not case-sensitive; an unknown name throws.
	/// </summary>
	public static HitDir convertDirFromString(string s)
	{
		return (HitDir)Enum.Parse(typeof(HitDir), s.Trim(), true);
	}
}
