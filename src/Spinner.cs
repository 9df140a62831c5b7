using UnityEngine;

/// <summary>
/// Turns its object steadily about its local axes while enabled (degrees per second).
/// </summary>
public class Spinner : MonoBehaviour
{
	public Vector3 degreesPerSecond = new Vector3(0.0f, 90.0f, 0.0f);

	void Update()
	{
		transform.Rotate(degreesPerSecond * Time.deltaTime);
	}
}
