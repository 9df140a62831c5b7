/*
 * Moves an object along a looping chain of waypoint transforms, optionally pausing at each one,
 * and saves its position, rotation and current waypoint index. The persistence id is built from
 * the scene name, the object name and the start pose rounded to one decimal. That keeps it stable
 * between loads only while those stay the same. State is restored at init level THREE, and only
 * when a data table already exists.
 */
using UnityEngine;

public class MovingObject : GameBehaviourPersistent {

	protected static string PROP_POS = "Pos";
	protected static string PROP_ROT = "Rot";
	protected static string PROP_INDEX = "index";

	public Transform[] t;
	protected Transform myTransform;
	public float moveSpeed = 1;
	public float turnSpeed = 10;
	protected int currentIndex;

	protected Vector3 dir;

	protected Vector3 posStart;
	protected Quaternion rotStart;

	public float timePause;
	private float timeUnpaused;

	private void Awake()
	{
		myTransform = transform;
		posStart = myTransform.position;
		rotStart = myTransform.rotation;

		GameMgr.registerGameBehaviour(this);
	}

	public override string generateID()
	{
		string id = GameBehaviourPersistent.ID_PREFIX + Application.loadedLevelName + "_" + gameObject.name + "_" + posStart.ToString("F1") + "_" + rotStart.ToString("F1");
		return id;
	}

	public override void onGameInit(InitLevel initlevel)
	{
		if(initlevel == InitLevel.THREE)
		{
			Debug.Log("game init moving object");

			if(hasDataTable())
			{
				DataTable data = getDataTable();

				myTransform.position = data.getVector3(PROP_POS);
				myTransform.rotation = Quaternion.Euler(data.getVector3(PROP_ROT));
				currentIndex = data.getInt(PROP_INDEX, 0);

				Debug.Log("Restore moving object index: " + currentIndex);
			}
		}
	}

	public override void onGameSave()
	{
		DataTable data = getDataTable();

		data.setVector3(PROP_POS, myTransform.position);
		data.setVector3(PROP_ROT, myTransform.rotation.eulerAngles);
		data.setInt(PROP_INDEX, currentIndex);

		Debug.Log("Save moving object index: " + currentIndex);
	}

	private void Update()
	{
		dir = t[currentIndex].position - myTransform.position;

		if(Time.time > timeUnpaused)
		{
		// Step length is speed times frame time capped at 0.2 s, then clamped to the remaining
		// distance so it never overshoots; for example, speed 1 with a 0.5 s frame moves 0.2
		// units, or less when closer.
		myTransform.position += Vector3.ClampMagnitude(dir.normalized * moveSpeed * Mathf.Min(.2f, Time.deltaTime), dir.magnitude);

		if(turnSpeed > 0)
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * turnSpeed);

		if(Vector3.Distance(myTransform.position, t[currentIndex].position) < .05f)
		{
			currentIndex++;

			// After the last waypoint the index wraps to the first one, so the path loops
			// endlessly.
			if(currentIndex >= t.Length)
				currentIndex = 0;

			if(timePause > 0)
		    	timeUnpaused = Time.time + timePause; 
		}
	}
}
}
