/*
 * A push button used as a one-axis slider that can only be dragged downward from its rest point.
 * init measures the screen rect once, taking its centre as the rest point and half its width as
 * the span that scales minRadius and maxRadius. Touches are accepted in the ring between minSpan
 * and maxSpan, or anywhere by the finger that already holds it. While it is held, calcState turns
 * the downward offset into power and moves the button; deactivation or zero power resets power and
 * animates it back to relPos.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/SlideButton")]
public class SlideButton : SimplePushButton
{
	public float minRadius = 0.1f;
	public float maxRadius = 1f;

	public Vector2 vDir;
	public float power;

	protected Vector2 centerPos;
	protected float span;

	protected float minSpan;
	protected float maxSpan;
	protected float totalSpan;

	protected bool isGrabbed;
	protected int fingerId;

	protected Vector2 vDiff;
	protected float vDiffMag;

	public override void init()
	{
		if (this.initialized == true)
		{
			return;
		}

		base.init();

		// -1 means no finger holds the slider.
		this.fingerId = -1;

		calcScreenRect();
		centerPos = r.getCenter();
		// A 200-pixel-wide rect gives span 100, minSpan 10 and maxSpan 100 with the default radii.
		span = (r.getSize().x * 0.5f);
		minSpan = minRadius * span;
		maxSpan = maxRadius * span;

		reset(true);
	}
	
	public override bool processActivated(Vector2 pos, int fingerId)
	{
		this.btnState = SimpleButton.ButtonState.BTN_ACTIVATED;

		// Continuous buttons fire on activation and on every continued frame; other buttons fire
		// on release. sendActivateEvent adds events on activation and deactivation.
		if (this.isContinuous == true || sendActivateEvent == true)
		{
			if (this.btnHandlers != null)
			{
				foreach (SimpleEventHandler handler in this.btnHandlers)
				{
					handler.onEvent(this);
				}
			}
		}

		this.isGrabbed = true;
		this.fingerId = fingerId;
		this.calcState(pos);

		return true;
	}
	
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		if (this.isContinuous == true)
		{
			if (this.btnHandlers != null)
			{
				foreach (SimpleEventHandler handler in this.btnHandlers)
				{
					handler.onEvent(this);
				}
			}
		}

		this.calcState(pos);
		
		return true;
	}
	
	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		this.btnState = SimpleButton.ButtonState.BTN_DEACTIVATED;

		if (sendActivateEvent == true)
		{
			if (this.btnHandlers != null)
			{
				foreach (SimpleEventHandler handler in this.btnHandlers)
				{
					handler.onEvent(this);
				}
			}
		}

		this.reset(true);
		return true;
	}
	
	public override bool processReleased(Vector2 pos, int fingerId)
	{
		this.btnState = SimpleButton.ButtonState.BTN_RELEASED;

		if (this.isContinuous == false)
		{
			if (this.btnHandlers != null)
			{
				foreach (SimpleEventHandler handler in this.btnHandlers)
				{
					handler.onEvent(this);
				}
			}
		}

		return true;
	}
	
	private void reset(bool animateToCenter)
	{
		power = 0;

		this.isGrabbed = false;
		this.fingerId = -1;
		
		this.vDir = Vector2.zero;
		
		if (animateToCenter == true)
		{
			this.animateToPositionGuiRelative(relPos, 0f, 0.3f);
		}
		else
		{
			this.setPositionGuiRelative(relPos);
		}
	}

	private void calcState(Vector2 pos)
	{
		// Horizontal movement is ignored and upward offsets count as zero. With maxSpan 100, a
		// finger 50 px below the centre gives power 0.5 and moves the button 50 px down; 150 px
		// below is clamped to power 1 at 100 px.
		vDir = pos - centerPos;
		vDir.x = 0f;
		if (vDir.y > 0)
		{
			vDir.y = 0;
		}
		power = vDir.magnitude / maxSpan;
		if (power > 1f)
		{
			power = 1f;
		}

		if (power == 0)
		{
			reset(true);
		}
		else
		{
			vDir = vDir.normalized;
			this.setPositionScreenAbsolute(centerPos + vDir * (power * maxSpan));
		}
	}



	/// <summary>
	/// The finger that grabbed the slider stays in bounds wherever it moves; other touches must
	/// land in the ring between minSpan and maxSpan around the centre.
	/// </summary>
	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		// If our finger is activated...
		if (this.isGrabbed == true && fingerId == this.fingerId)
		{
			return true;
		}
		
		vDiff = pos - centerPos;		
		vDiffMag = vDiff.magnitude;
		if (vDiffMag > maxSpan)
		{
			return false;
		}
		
		if (vDiffMag < minSpan)
		{
			return false;
		}
		
		return true;
	}
}
