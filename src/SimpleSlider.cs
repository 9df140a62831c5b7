using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A Simple GUI Object that holds a slider which is strckched inside SimpleButton
/// </summary>
[AddComponentMenu("SimpleGUI/SimpleSlider")]
public class SimpleSlider : SimpleQuad
{	
	//reference an event handler object
	public void setObjectHandler(GameObject obj)
	{
		objHandler = obj;
	}	
		
	/// <summary>
	/// inherited init
	/// </summary>	
	public override void init()
	{
		if (initialized)
			return;
		
		//remember passed in size
		Vector2 sizePanel = size;
		
		//if INPUT PARAM builder didnt create mesh and initial geomentry create it now
		base.init();
		
		// For screen-relative sizes the converted world size is used instead, so the knob matches
		// the panel height.
		if (sizeIsScreenRel)
			sizePanel = size;

		//look for event handlers to process events
		
		//search handler object for event handler
		if (objHandler != null)
		{	
			SimpleEventHandler[] handlers = objHandler.GetComponents<SimpleEventHandler>();
			foreach (SimpleEventHandler handler in handlers)
			{
				btnHandlers.Add(handler);
			}
		}

		//search this object for event handler
		SimpleEventHandler[] localHandlers = gameObject.GetComponents<SimpleEventHandler>();
		foreach (SimpleEventHandler handler in localHandlers)
		{
			btnHandlers.Add(handler);
		}
		
		if (btnHandlers.Count < 1)
		{
			print ("Warning no button handlers for slide : "+gameObject.name);
		}
		
		//add self to GUI element list
		SimpleGUI.instance.addElement(this,true);


		//create slider button
		GameObject objButton = new GameObject("SliderButton");
		tButton = objButton.transform;
		btnSlider = (SimpleQuad) objButton.AddComponent(typeof(SimpleQuad));
		
		//set mesh properties, same material and texture as simple button		
		if (matSliderButton != null)
		{
			btnSlider.mat 					= matSliderButton;
		}
		else
		{
			btnSlider.mat 					= mat;
		}

		
		btnSlider.anchorPoint = SimpleGUIElement.AnchorPoint.CENTER;
		btnSlider.guiLayer = guiLayer;
		btnSlider.relPos = Vector2.zero;
		btnSlider.useAutoLayout = false; //set position only manually
		
		//set button button params ready to init
		btnSlider.size		= new Vector2 (sizePanel.y, sizePanel.y);
		btnSlider.uvLL		= uvSliderButton;
		btnSlider.uvSize	= uvSliderSize;
		btnSlider.isEnabled	 =	isEnabled;
		
		tButton.parent = myTransform;

		//initialize button to create mesh data and collect background objects
		btnSlider.init();
		// The knob draws one render queue step after its own material, so it sits on top.
		btnSlider.getMeshRenderer().material.renderQueue = btnSlider.getMeshRenderer().material.renderQueue+1;
	
		tButton.parent 			= myTransform;
		tButton.localPosition 	= Vector3.zero;
		
		// Half the knob width in pixels keeps the knob center inside the panel ends.
		this.sliderHalfScreenSize = btnSlider.r.getWidth() * 0.5f;
		
		//set button position
		updateSlider(elemFloat);
					
	}


	
	/// <summary>
	/// Unlike SimpleQuad, no label is merged in, so the touch area is only the track.
	/// </summary>
	public override void calcScreenRect()
	{
		screenLL = myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[0]));
		screenUR = myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[2]));
		
		r.Set(screenLL.x, screenLL.y, screenUR.x-screenLL.x, screenUR.y-screenLL.y);	
	}	
	
	public override void onShow()
	{
		meshRenderer.enabled = true;
		btnSlider.getMeshRenderer().enabled = true;		
		calcScreenRect();
		
		updateSlider(elemFloat);
		
		//event handlers
		if (btnHandlers != null)
		{		
			foreach (SimpleEventHandler handler in btnHandlers)
			{
				handler.onShowElement(this);
			}
		}
		
	}	
	
	public override void onHide()
	{
		meshRenderer.enabled = false;
		btnSlider.getMeshRenderer().enabled = false;		
	}	
	
	//update slider given value t [0..1]
	public void updateSlider(float t)
	{	
		//clamp slider floater
		elemFloat = Mathf.Clamp(t, 0.0f, 1.0f);
		
		//set positon of slider button
		Vector2 tempRelSliderPos = getCurrentScreenPos();

		//set new pos
		float newX = Mathf.Lerp(this.screenLL.x+this.sliderHalfScreenSize, this.screenUR.x-this.sliderHalfScreenSize, elemFloat); 
		btnSlider.setPositionScreenAbsolute(new Vector2(newX, tempRelSliderPos.y));
	}
	
	//update slider change button pos, elem float  and call event handlers
	public void updateFromScreenPos(Vector2 screenPos)
	{
		//get new pos
		Vector2 newPos = screenPos;
		
		//apply new float [0..1]
		float lowerBound = screenLL.x+sliderHalfScreenSize;
		float upperBound = screenUR.x-sliderHalfScreenSize;
		
		// Clamped before dividing, so t stays in [0, 1]. If the knob is as wide as the track, both
		// bounds match and t is not a number.
		if (newPos.x < lowerBound)
			newPos.x = lowerBound;
		if (newPos.x > upperBound)
			newPos.x = upperBound;
		
		float t = (newPos.x - lowerBound) / (upperBound-lowerBound);
		
		updateSlider(t);
	}
	
	//handle touch input while dragging
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{	
		//set new pos
		updateFromScreenPos(pos);
		
		// Handlers are called on every drag move, even if the value did not change.
		foreach (SimpleEventHandler handler in btnHandlers)
		{
			handler.onEvent(this);	
		}
		return true;		
	}	
	
	//handle touch input on release
	public override bool processReleased(Vector2 pos, int fingerId)
	{	
		//set new pos
		updateFromScreenPos(pos);
		
		foreach (SimpleEventHandler handler in btnHandlers)
		{
			handler.onEvent(this);	
		}
		return true;		
	}
	//menu selection with controller
	public override void processController()
	{
		if (controlAxis != InputHandler.ControllerInput.BTN_UNDEF)
		{			
			if (!processControllerAxis(controlAxis)) // first axis overrides second axis input
				if (controlAxis2 != InputHandler.ControllerInput.BTN_UNDEF)
				{
					processControllerAxis(controlAxis2);
				}				
		}
	}
	
	protected virtual bool processControllerAxis(InputHandler.ControllerInput axis)
	{
		// Only a non-zero discrete axis counts, so a resting stick lets the second axis be read.
		if ((isContainerSelection()) && (InputHandler.instance.mapControllerInput[axis].getAxisDiscrete() != 0))
		{				
			if (controlStep != 0.0f)
			{
				// With a step set, each axis interval moves by controlStep; with 0.1, nine steps
				// from 0.05 reach 0.95 and the next clamps at 1.
				updateSlider(elemFloat +  InputHandler.instance.mapControllerInput[axis].getAxisDiscreteWithInterval()*controlStep);						
			}
			else
			{
				// Without a step the value moves smoothly by axis value times real frame time;
				// full deflection crosses the slider in about one second.
				updateSlider(elemFloat +  InputHandler.instance.mapControllerInput[axis].getAxis()*SimpleGUI.instance.timeDeltaReal);						
			}			
			
			foreach (SimpleEventHandler handler in btnHandlers)
			{
				handler.onEvent(this);	
			}	
			return true;						
		}
		return false;	
	}

	
	//use specific UVs for slider
	public Vector2 uvSliderSize = new Vector2 (1.0f,1.0f);

	//separate material for button, button is created by this object
	public Material matSliderButton 	= null;
	public Vector2 uvSliderButton 		= new Vector2(0.0f, 0.0f);
	
	//reference button handler object, alternatively the handler is search in this object
	public GameObject objHandler		= null;
	
	public InputHandler.ControllerInput controlAxis;
	public InputHandler.ControllerInput controlAxis2;
	public float controlStep = 0.0f;
	
	protected float screenSizeSlider 				=	0.0f;
		
	protected float sliderHalfScreenSize 			=	0.0f;
	
	protected SimpleQuad btnSlider			= null;
	protected Transform tButton 			= null;

	protected List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();	//list of event handlers
	
	private float scratchAxisValue;


}
