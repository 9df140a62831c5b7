using UnityEngine;

/// <summary>
/// Moves things (shadow quads) along a path over the day: the path runs through its points in
/// order as the day goes from 0 to 1.
/// </summary>
public class DayCycleUtil
{
	/// <summary>
	/// The path for an object whose midday place is posMid: the first half of vMove, posMid, then
	/// the rest of vMove. Example: vMove {right, left} gives right at midnight before dawn, posMid
	/// at noon and left at the end of the day.
	/// </summary>
	public static Vector3[] createPosSet(Vector3 posMid, Vector3[] vMove)
	{
		Vector3[] vPos = new Vector3[vMove.Length + 1];
		int half = (vMove.Length + 1) / 2;
		for (int i = 0; i < half; i++)
		{
			vPos[i] = vMove[i];
		}
		vPos[half] = posMid;
		for (int i = half; i < vMove.Length; i++)
		{
			vPos[i + 1] = vMove[i];
		}
		return vPos;
	}

	/// <summary>
	/// The point on the path at percentDay (wrapped into 0..1), interpolated between the two
	/// nearest points.
	/// </summary>
	public static Vector3 calcPos(float percentDay, Vector3[] vPos)
	{
		float p = percentDay - Mathf.Floor(percentDay);
		float f = p * (vPos.Length - 1);
		int index = Mathf.Min((int)f, vPos.Length - 2);
		return Vector3.Lerp(vPos[index], vPos[index + 1], f - index);
	}
}
