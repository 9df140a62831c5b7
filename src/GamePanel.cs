using UnityEngine;
using System.Collections;

/// <summary>
/// Shows floating combat text, such as damage numbers and results, over actors using pooled text
/// elements.
/// </summary>
public class GamePanel : MonoBehaviour, ContainerListener
{
	
	public static GamePanel instance = null;
	
	/// <summary>
	/// This offset is shared by all status texts, so messages shown close together in first person
	/// stack up instead of overlapping.
	/// </summary>
	protected static float nextStatusOffset;
	
	private SimpleGUIContainer myContainer;
	
	private void Awake ()
	{
		instance = this;
	}
	
	private void Start ()
	{
		myContainer = (SimpleGUIContainer)GetComponent (typeof(SimpleGUIContainer));
		if (myContainer != null) {
			myContainer.setContainerListener (this);
		}
	}
	
	/* (non-Javadoc)
	 * @see ContainerListener#preShowContents(SimpleGUIContainerPerPixelClicks)
	 */
	public void preShowContents (SimpleGUIContainer container)
	{
		// Old status texts are returned when the panel is shown. The false argument is passed to
		// the container's pool reset.
		myContainer.resetGuiPool (false);
	}
	
	/* (non-Javadoc)
	 * @see ContainerListener#preHideContents(SimpleGUIContainerPerPixelClicks)
	 */
	public void preHideContents (SimpleGUIContainer container)
	{
	}
	
	/* (non-Javadoc)
	 * @see ContainerListener#selectionChanged(SimpleGUIContainerPerPixelClicks)
	 */
	public void selectionChanged (SimpleGUIContainer container)
	{
	}
	
	/* (non-Javadoc)
	 * @see ContainerListener#postShowContents(SimpleGUIContainerPerPixelClicks)
	 */
	public void postShowContents (SimpleGUIContainer container)
	{
	}
	
	public void showStatusMsg (GameActor actorSource, CombatEvent.CombatResult combatResult, Color c)
	{
		string msg = combatResult.ToString ();
		showStatusMsg (actorSource, msg, c, true);
	}
	
	public void showStatusMsg (GameActor actorSource, string msg, Color c)
	{
		showStatusMsg (actorSource, msg, c, true);
	}
	
	public void showStatusMsgDamage (GameActor actorSource, int damage)
	{
		// Damage to the player is shown in red, and damage to anyone else in yellow.
		if (actorSource.isPlayer ()) {
			showStatusMsg (actorSource, damage.ToString (), Color.red, true);
		} else {
			showStatusMsg (actorSource, damage.ToString (), Color.yellow, true);
		}
	}
	
	public void showStatusMsg (GameActor actorSource, string msg, Color c, bool scrollUp)
	{
		SimpleText txtStatus = (SimpleText)myContainer.getGuiPoolElement ();
		txtStatus.setText (msg);
		txtStatus.setTextColor (c);
		txtStatus.setTextAlpha (1.0f);
		// A text made while the panel is hidden still runs its coroutine and returns to the pool,
		// but it stays hidden.
		if (myContainer.isEnabled) {
			txtStatus.show ();
		} else {
			txtStatus.hide ();
		}
		Vector3 worldPos = Vector3.zero;
		if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.First) {
			if (actorSource == PlayerInterface.instance.currentActor) {
				// For the player actor in first person mode, float the text in front of the player
				worldPos = CameraMgr.instance.tCamMain.position + CameraMgr.instance.tCamMain.forward * 2 + (0.2f + nextStatusOffset) * Vector3.up;
			} else {
				// For non-player actors, float the text above what the targeted object.
				worldPos = (actorSource.myTransform.position + actorSource.getCharacterController ().center + nextStatusOffset * Vector3.up);
			}
			// The offset steps 0, 0.1, 0.2, 0.3 and then wraps to 0, so four messages in a row get
			// different heights.
			nextStatusOffset += 0.1f;
			if (nextStatusOffset > 0.3f) {
				nextStatusOffset = 0;
			}
		} else {
			// For third person mode, float it above the target centers for both player and non-player
			worldPos = actorSource.myTransform.position + actorSource.getCharacterController ().center;
		}
		// worldPos is fixed here, so the text does not follow the actor if it moves during the
		// animation.
		StartCoroutine (updateStatusText (worldPos, txtStatus, scrollUp));
	}
	
	protected IEnumerator updateStatusText (Vector3 worldPos, SimpleText txt, bool scrollUp)
	{
		bool done = false;
		float timeElapsed = 0f;
		float duration = 1.5f;
		float alpha = 1.0f;
		Vector3 offset = Vector3.zero;
		// Making y non-negative keeps the third-person drift from going below the horizontal.
		Vector3 scrollDir = Random.insideUnitSphere;
		float speedFactor = Random.Range (0.9f, 1.1f);
		scrollDir.y = Mathf.Abs (scrollDir.y);
		while (!done) {
			// With a duration of 1.5 seconds, t reaches 0.5 after 0.75 seconds, which is when
			// fading starts.
			float t = timeElapsed / duration;
			
			if (t >= 1f) {
				t = 1f;
				done = true;
			} else if (txt.isEnabled) {
				// Change the screen position of the status text according to the target object's
				// screen position + its world position offset. This make the message appear
				// to project from the target object in both three different directions.
				Vector3 screenPos = CameraMgr.instance.camMain.WorldToScreenPoint (worldPos + offset);
				Vector2 screenPos2 = txt.screenToGui ((Vector2)screenPos);
                
				txt.setPositionGuiRelative (screenPos2);
                
				// this will be a logarithmic function, defining a decay curve.
				if (t >= .5) {
					// Each frame moves the alpha part of the way toward 0, so the fade slows as it
					// goes and does not reach exactly 0 by the end.
					alpha = Mathf.Lerp (alpha, 0, SimpleGUI.instance.timeDeltaReal * 2.0f);
				}
                
				// The text scale grows from 0.1 to 1.2 over the lifetime, so at t = 0.5 it is
				// 0.65.
				txt.transform.localScale = Vector3.Lerp (Vector3.one * .1f, Vector3.one * 1.2f, t);
                
				txt.setTextAlpha (alpha);
                
				if (scrollUp) {
					if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.First) {
						offset += Vector3.up * .1f * SimpleGUI.instance.timeDeltaReal;
					} else {
						offset += scrollDir * speedFactor * SimpleGUI.instance.timeDeltaReal;
					}
				}
			}
			// Real-time delta is used, so the animation still moves when the game time scale is
			// changed.
			timeElapsed += SimpleGUI.instance.timeDeltaReal;
			
			yield return null;
		}
		// The text goes back to the pool only when the loop ends, even if the panel was hidden
		// before then.
		ObjectPoolMgr.instance.returnObject (txt.gameObject);
	}
}
