/*
 * Trigger that tests each grounded, non-player actor entering it against this object's forward
 * axis and logs whether the jump check passes; it changes nothing else.
 */
using UnityEngine;

public class NodeJump : MonoBehaviour {

	public float 	minMoveDot;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnTriggerEnter (Collider other) 
	{
		print("node jump enter: " + other.gameObject.name);
		checkJump(other);
	}

	protected void checkJump(Collider other)
	{
		GameActor	actor = other.GetComponent<GameActor>();
		if (actor == null)
			return;
		if (actor.isPlayer())
			return;

		if (actor.getCharacterController().isGrounded)
		{
			print("node jump ground: " + other.gameObject.name);

			Debug.DrawRay(actor.myTransform.position, actor.myTransform.forward);

			// Both forward vectors are unit length, so minMoveDot 0.7 admits headings within about
			// 45 degrees of this object's forward.
			if (Vector3.Dot(actor.myTransform.forward, transform.forward) >= minMoveDot)
			{
				print("node jump starting jump: " + other.gameObject.name);
			}
			else
				print("node jump dot failed: " + other.gameObject.name + " : " + Vector3.Dot(actor.moveDir, transform.forward));
		}
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawRay(transform.position, transform.forward*2);
	}
}
