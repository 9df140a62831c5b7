/*
 * Shows timed messages in a fixed set of GUI slots. onGameEvent overloads append an entry with an
 * expiry time. trimEvents drops the oldest entries beyond the slot count. onFrame, registered with
 * GameMgr, removes expired entries and fills slots in list order. It slides used slots in and
 * empty ones out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One slot's transform with its shown and hidden positions.
/// </summary>
public class GameEventLogElement
{
	public Transform t;
	public Vector3 posEnabled;
	public Vector3 posDisabled;
}

public class LoggableGameEvent
{
	public int type;
	public String s;
	public float timeExpire;
	public Texture tex;
}

public class GameEventLog :GameBehaviour
{
	public static GameEventLog instance;
	public static float defaultEventLogDuration = 5.0f;
	public SimpleGUIElement[] elemEvents;
	public Texture2D texEmpty;
	protected GameEventLogElement[] logElements;
	protected List<LoggableGameEvent> listEvents = new List<LoggableGameEvent>();
	private Vector2 pos = Vector2.zero;
	
	//Constructor
	public GameEventLog()
	{
	
	}
	
	//Awake is called when the script instance is being loaded.	
	//Awake is called even before the Start function.	
	protected void Awake()
	{
		instance = this;
		GameMgr.registerGameBehaviour(this, 0.1f);
		updateFrame = true;
	}
	
	public override void onGameInit(InitLevel initLevel)
	{
		if(initLevel == InitLevel.ZERO)
		{
		}
	}
	
	public override void onGameLoad(){
		clear();
	}
	
	public void clear()
	{
		listEvents.Clear();
	}
	
	public void onGameEvent(string s)
	{
		if (s == null)
		{
			Debug.LogWarning("onGameEvent: null");
			return;
		}
		LoggableGameEvent gameEvent = new LoggableGameEvent();
		gameEvent.s = s;
		// This overload does not stagger expiry against earlier entries.
		gameEvent.timeExpire = Time.time + defaultEventLogDuration;
		listEvents.Add(gameEvent);
		trimEvents();
	}

	public void onGameEvent(string s, float duration){
		if (s == null)
		{
			Debug.LogWarning("onGameEvent: null");
			return;
		}
		LoggableGameEvent gameEvent = new LoggableGameEvent();
		gameEvent.s = s;
		gameEvent.timeExpire = Time.time + duration;
		// Ensure events don't go off all at once.
		if (gameEvent.timeExpire < getPreviousExpireTime() + 2.0f)
		{
			gameEvent.timeExpire = getPreviousExpireTime() + 2.0f;
		}
		listEvents.Add(gameEvent);
		trimEvents();
	}

	public void onGameEvent(string s, Texture texImage)
	{
		onGameEvent(s, texImage, defaultEventLogDuration);
	}
	
	public void onGameEvent(string s, Texture texImage, float duration)
	{
		LoggableGameEvent gameEvent = new LoggableGameEvent();
		gameEvent.s = s;
		gameEvent.tex = texImage;
		gameEvent.timeExpire = Time.time + duration;
		// The threshold is 1 second but the push is 2. Last expiry 10 and new 10.5 gives 12, while
		// new 11.5 stays 11.5.
		if (gameEvent.timeExpire < getPreviousExpireTime() + 1.0f)
		{
			gameEvent.timeExpire = getPreviousExpireTime() + 2.0f;
		}
		listEvents.Add(gameEvent);
		trimEvents();
	}

	protected float getPreviousExpireTime()
	{
		if (listEvents.Count < 1)
		{
			return 0;
		}
		return listEvents[listEvents.Count - 1].timeExpire;
	}

	protected void trimEvents() {
		// Oldest first until the count fits the slots; elemEvents must be assigned before any
		// event arrives.
		while(listEvents.Count > elemEvents.Length)
		{
			listEvents.RemoveAt(0);
		}
	}
	
	private static bool EventExpired(LoggableGameEvent evt)
	{
		if(Time.time > evt.timeExpire)
		{
			return true;
		}
		return false;
	}
	
	protected void initLogEvents()
	{
		logElements = new GameEventLogElement[elemEvents.Length];
		for(int i = 0; i < logElements.Length; i++)
		{
			logElements[i] = new GameEventLogElement();
			logElements[i].t = elemEvents[i].getTransform();
			logElements[i].posEnabled = elemEvents[i].getTransform().position;
			// The hidden position lies further left per slot: 15 units for slot 0 and 18 for slot
			// 1.
			logElements[i].posDisabled = elemEvents[i].getTransform().position + (Vector3.right * (-12 + ((i + 1) * -3)));
			logElements[i].t.position = logElements[i].posDisabled;
		}
	}
	
	public override void onFrame(){
		if(logElements == null)
		{
			initLogEvents();
		}
		// Delete expired.
		listEvents.RemoveAll(EventExpired);
		// Pausing game pauses event logging too.
		if (GameMgr.instance.isGamePaused())
		{
			return;
		}

		for(int i = 0; i < elemEvents.Length; i++)
		{
			if(i < listEvents.Count)
			{
				// Slot i shows the i-th oldest remaining entry.
				elemEvents[i].setLabelText(listEvents[i].s);
				if (listEvents[i].tex != null)
				{
					elemEvents[i].GetComponent<Renderer>().material.mainTexture = listEvents[i].tex;
				}
				else
				{
					elemEvents[i].GetComponent<Renderer>().material.mainTexture = texEmpty;
				}
				if(!elemEvents[i].isEnabled)
				{
					elemEvents[i].show(true);
				}
				// Moves a fraction of the remaining distance each frame, easing in; sliding out
				// uses half that rate.
				logElements[i].t.position = Vector3.Lerp(logElements[i].t.position, logElements[i].posEnabled, Time.deltaTime * 10.0f);
			}
			else
			{
				logElements[i].t.position = Vector3.Lerp(logElements[i].t.position, logElements[i].posDisabled, Time.deltaTime * 5.0f);
			}
		}
	}
}
