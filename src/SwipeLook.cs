/*
 * Turns touch swipes, right-stick motion and right-mouse drags into look rotation, and turns taps,
 * double taps, two-finger gestures and touch drags that start on an ally into targeting, movement,
 * dodge, zoom, climb and activation commands. The input callbacks fill a ring buffer of deltas
 * (touch and stick) or read the mouse directly, and leave per-frame look amounts in xaggregate and
 * yaggregate. LateUpdate applies these once to the camera control transform, or to the actor in
 * first-person mode, and then zeroes them. Per-finger state lives in swipeTouchInfo, indexed by
 * finger id. LateUpdate uses touchCount to detect multi-touch, and it also probes each frame for
 * climb targets and nearby activatable objects to drive the world icon.
 */
using UnityEngine;
using System.Collections;
using Vectrosity;

[AddComponentMenu("SimpleGUI/SwipeLook")]
public class SwipeLook : SimpleGUIElement {
    /// <summary>
    /// Sent with SendMessage to the looked-at object by tryActivate and processSingleTap, so a
    /// receiver needs a method with this name.
    /// </summary>
    public static string MSG_ACTIVATE = "onActivate";
    public static string SKY_CAMERA = "SkyCamera";

	/// <summary>
	/// Fractions of screen height that init converts to pixel limits for isInBounds; with a 1080
	/// pixel screen the accepted band is 216 to 918.
	/// </summary>
	public float minRelY = 0.2f;
	public float maxRelY = 0.85f;
	protected float screenYMin;
	protected float screenYMax;
	protected Transform tCamControl;
	protected Transform tCamMain;

	/// <summary>
	/// Size of the delta ring buffers; iteration % SMOOTHING picks the slot to overwrite, and the
	/// look amount is the mean of all slots, so a single delta of 5 among zeros gives 5/10*30 = 15
	/// before scaling by Time.deltaTime.
	/// </summary>
	protected static int SMOOTHING = 10;
	protected float[] xDeltas = new float[SMOOTHING];
	protected float[] yDeltas = new float[SMOOTHING];
	/// <summary>
	/// Ever-increasing write counter for the ring buffers; it is bumped even by processMouseAndKey,
	/// which writes no slot.
	/// </summary>
	protected int iteration;

	public float lookRange = 2.0f;
	/// <summary>
	/// Multiplier on averaged touch and stick deltas; the mouse path multiplies it by a further 10.
	/// </summary>
	public float sensitivity = 30;
	/// <summary>
	/// Per-frame yaw and pitch amounts written by the input callbacks, then consumed and zeroed by
	/// LateUpdate.
	/// </summary>
	protected float xaggregate;
	protected float yaggregate;
	protected Vector3 targetLook;
    /// <summary>
    /// yaggregate after the invert-Y option and the near-vertical pitch limits have been applied in
    /// LateUpdate.
    /// </summary>
    private float actualYAggregate;

	/// <summary>
	/// Shared scratch ray and hit that many methods overwrite, so neither holds a meaningful value
	/// between calls.
	/// </summary>
	protected Ray ray = new Ray(Vector3.zero, Vector3.forward);
	protected RaycastHit hitInfo = new RaycastHit();

	public float activateRange = 3.0f;

	/// <summary>
	/// Set by Awake; with more than one instance the last one to wake wins.
	/// </summary>
	public static SwipeLook instance;

    /// <summary>
    /// Activatable object picked by findNearbyActivatable; null means nothing is in reach, and
    /// clearLook resets it.
    /// </summary>
    protected GameObject objLookAt;
    public SimpleText labelLookAt;
	
    /// <summary>
    /// Counts processActiveContinued calls since the last LateUpdate, excluding the ally-grab
    /// finger; more than one means two or more fingers are dragging.
    /// </summary>
    protected int touchCount = 0;
    public Material lineMaterial = null;
    public Texture2D texLineCap;

    protected Vector2[] points;
    /// <summary>
    /// Actor picked by a touch that started on an ally, and the finger that holds it;
    /// processAllyReleased sets allyGrab back to null.
    /// </summary>
    protected GameActor allyGrab = null;
    protected int actorGrabFingerId = 0;

    public InputHandler.ControllerInput btnActivate;
    /// <summary>
    /// Single-bit layer mask built in init for the overlap search in findNearbyActivatable.
    /// </summary>
    protected int layerMaskActivatable;


    /// <summary>
    /// Components cached from objLookAt by lookAtObject whenever the looked-at object changes.
    /// </summary>
    protected LootContainer lootContainer;
    protected LootChest lootChest;
    protected LootChestAuto lootChestAuto;
    protected WorldDoorway worldDoorway;
    protected ZoneConnection zoneConnection;
    protected float scratch;

    /// <summary>
    /// Indexed directly by finger id, so every finger id passed to the callbacks must be below
    /// InputHandler.MAX_TOUCHES.
    /// </summary>
    protected SwipeTouchInfo[] swipeTouchInfo = new SwipeTouchInfo[InputHandler.MAX_TOUCHES];
    /// <summary>
    /// Scratch values shared between methods; in processSingleTap scratchDistance1 carries the
    /// plane-hit distance into the later world-hit comparison.
    /// </summary>
    protected float scratchDistance1;
    protected float scratchDistance2;
    protected Vector3 vScratch;
    protected Vector3 vScratch2;
    protected Vector3 vTmp;


    /// <summary>
    /// Fills every swipeTouchInfo slot before any callback can index it.
    /// </summary>
    protected void Awake() {
        instance = this;
        
		for( int i = 0; i < InputHandler.MAX_TOUCHES; i++) {
			swipeTouchInfo[i] = new SwipeTouchInfo();
		}
	
		VectorLine.SetCamera(CameraMgr.instance.camMain);
    }
    /// <summary>
    /// Screen limits are computed once here from the current Screen.height, so a later resolution
    /// change does not move them.
    /// </summary>
    public override void init() {
    	guiLayer = -10;
    	
    	screenYMin = minRelY * Screen.height;
        screenYMax = maxRelY * Screen.height;
    	
    	SimpleGUI.instance.addElement(this, true);
        tCamControl = PlayerInterface.instance.getCamControlTransform();
        tCamMain = Camera.main.transform;

        layerMaskActivatable = 1 << MyGameMgr.LAYER_ACTIVATABLE;
    }
    /// <summary>
    /// Drops the look target so an object from the previous scene does not stay selected.
    /// </summary>
    protected void OnLevelWasLoaded() {
        clearLook();
    }

    /// <summary>
    /// Allocates fresh zeroed buffers, discarding smoothing history so old motion does not bleed
    /// into a new gesture; iteration is left as is.
    /// </summary>
    public void resetInputDeltas() {
        xDeltas = new float[SMOOTHING];
        yDeltas = new float[SMOOTHING];
    }

    public void resetSwipeTouches() {
        for (int i = 0; i < InputHandler.MAX_TOUCHES; i++) {
            swipeTouchInfo[i].isActivated = false;
        }
    }

    /// <summary>
    /// Makes each finger's current position its new gesture origin, so handleMultiTouch measures
    /// displacement from here on.
    /// </summary>
    public void resetSwipeTouchPositions() {
        for (int i = 0; i < InputHandler.MAX_TOUCHES; i++) {
            swipeTouchInfo[i].posActivateStart = swipeTouchInfo[i].posCurrent;
        }
    }


    #region SimpleGUIElement Implementation
    /// <summary>
    /// Records the gesture origin and clears smoothing. If no grab is in progress, it casts from
    /// the touch point into the actor layer up to 100 units, and an ally hit becomes allyGrab,
    /// owned by this finger. It always reports the touch as handled.
    /// </summary>
    public override bool processActivated(Vector2 pos, int fingerId) {

		swipeTouchInfo[fingerId].posActivateStart = pos;
        swipeTouchInfo[fingerId].isActivated = true;

        resetInputDeltas();

        if (allyGrab == null) {
            ray = tCamMain.GetComponent<Camera>().ScreenPointToRay(new Vector3(pos.x, pos.y, tCamMain.GetComponent<Camera>().nearClipPlane));
            if (Physics.Raycast(ray, out hitInfo, 100.0f, MyGameMgr.layerMaskActor)) {
                GameActor actor = hitInfo.collider.gameObject.GetComponent<GameActor>();
                if (actor != null && PlayerInterface.instance.currentActor.isAlly(actor)) {
                    allyGrab = actor;
                    actorGrabFingerId = fingerId;
                }
            }
        }

        return true;
	}
	
	/// <summary>
	/// The grab finger is handed to processAllyContinued and neither counts toward touchCount nor
	/// feeds the look buffers.
	/// </summary>
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId) {

        swipeTouchInfo[fingerId].posCurrent = pos;

         if (allyGrab != null && fingerId == actorGrabFingerId) {
             processAllyContinued();
             return true;
        }

        // Only the first continued touch in a frame writes its delta; each further finger writes a
        // zero into another slot. With two fingers a frame, half the slots fill with zeros and the
        // average drops before LateUpdate cancels look altogether.
        touchCount += 1;
        
        if (touchCount < 2) {
	        yDeltas[iteration % SMOOTHING] = posDelta.y;
	        xDeltas[iteration % SMOOTHING] = posDelta.x;
		} else {
	        yDeltas[iteration % SMOOTHING] = 0;
	        xDeltas[iteration % SMOOTHING] = 0;
		}
		
        iteration++;

        xaggregate = 0;
        foreach (float x in xDeltas) {
            xaggregate += x;
        }
        // Mean of the last SMOOTHING deltas times sensitivity, scaled by frame time so the rate of
        // turn does not depend on the frame rate.
        xaggregate = (xaggregate / SMOOTHING) * sensitivity;
        xaggregate *= Time.deltaTime;

        yaggregate = 0;
        foreach (float y in yDeltas) {
            yaggregate += y;
        }
        yaggregate = (yaggregate / SMOOTHING) * sensitivity;
        yaggregate *= Time.deltaTime;

        return true;

	}

    /// <summary>
    /// Writes stick axes scaled by 8 into the same ring buffer the touch path uses. A stick held
    /// fully over fills every slot with 8 within ten calls, giving 8*30 = 240 times Time.deltaTime.
    /// </summary>
    public override void processController() {
        yDeltas[iteration % SMOOTHING] = InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.RStickY].getAxis() * 8;
        xDeltas[iteration % SMOOTHING] = InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.RStickX].getAxis() * 8;

        iteration++;
        
        xaggregate = 0;
        foreach (float x in xDeltas) {
            xaggregate += x;
        }
        xaggregate = (xaggregate / SMOOTHING) * sensitivity;
        xaggregate *= Time.deltaTime;

        yaggregate = 0;
        foreach (float y in yDeltas) {
            yaggregate += y;
        }
        yaggregate = (yaggregate / SMOOTHING) * sensitivity;
        yaggregate *= Time.deltaTime;

        // With a controller, holding the right-stick button zooms with the left stick at 0.1 per
        // unit of axis per call. The activate button then tries, in order, a climb target, the
        // looked-at object and the current actor target.
        if (InputHandler.hasController) {

            if (InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.BtnRStick].getButton()) {
                PlayerInterface.instance.targetCameraDistance += InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.LStickY].getAxis() * -0.1f;
            }

            findAutoTarget();

            if (InputHandler.instance.mapControllerInput[btnActivate].getButtonDown()) {

                if( PlayerInterface.instance.currentActor.objClimbTarget != null ) {
                    PlayerInterface.instance.currentActor.climb();
                } else if( objLookAt != null ) {
                    Debug.Log("TryActivate: " + objLookAt.gameObject.name);
                    tryActivate();
                } else if (PlayerInterface.instance.currentActor.actorTarget != null) {
                    controllerActivateActor(PlayerInterface.instance.currentActor.actorTarget);
                }
            }
        }
    }


	/// <summary>
	/// Mouse look bypasses smoothing and applies only while the right button is held; each scroll
	/// step moves the camera distance by 0.25.
	/// </summary>
	public override void processMouseAndKey() {

        if (xDeltas == null) {
            resetInputDeltas();
        }

        xaggregate = 0;
        yaggregate = 0;

        if (Input.GetMouseButton(1)) {

            xaggregate = Input.GetAxis("Mouse X") * sensitivity * 10 * Time.deltaTime;
            yaggregate = Input.GetAxis("Mouse Y") * sensitivity * 10 * Time.deltaTime;

        }

        if (Input.GetAxis("Mouse ScrollWheel") > 0) {

			PlayerInterface.instance.targetCameraDistance -= 0.25f;

        } else if (Input.GetAxis("Mouse ScrollWheel") < 0) {

			PlayerInterface.instance.targetCameraDistance += 0.25f;
        }

        iteration++;
	}

    /// <summary>
    /// Right-multiplying rotates tCamControl by deltaY degrees about its own local up axis.
    /// </summary>
    public void modifyLookAngle(float deltaY) {
        tCamControl.rotation *= Quaternion.AngleAxis(deltaY, Vector3.up);
    }
    #endregion

    /// <summary>
    /// First-person pitch accumulated from look input, clamped to plus or minus 20 degrees, and
    /// applied as the game model's local x rotation.
    /// </summary>
    public float lookAngleFirstPerson { get; set; }

    public bool isMultiTouch { get; set; }

    /// <summary>
    /// Consumes what the callbacks stored since the last LateUpdate, applies it to the camera or
    /// the actor, then updates climb and activation targets.
    /// </summary>
    protected void LateUpdate() {

		// On entering multi-touch, auto move is cancelled, and while it lasts single-finger look
		// is suppressed.
		if (touchCount > 1 ) {

			if( !isMultiTouch ) {
				yaggregate = 0.0f;
                PlayerInterface.instance.clearAutoMove();
            }

            isMultiTouch = true;
            yaggregate = 0;
            xaggregate = 0;


        } else {
		    // On leaving multi-touch, all finger state and smoothing are reset so the remaining
		    // finger does not jump from stale origins or deltas.
		    if( isMultiTouch ) {
				resetSwipeTouches();
	            resetSwipeTouchPositions();
				resetInputDeltas();
	            yaggregate = 0;
	            xaggregate = 0;
	        }
	        isMultiTouch = false;
	    }
	    touchCount = 0;

		if( isMultiTouch ) {
            handleMultiTouch();
        }

        if (objLookAt == null && labelLookAt.isEnabled) {
            clearLook();
        }

        targetLook = tCamControl.rotation.eulerAngles;
        targetLook.y += xaggregate;
        // By default the vertical amount is negated before it is added to the x euler angle.
        if (MyGameMgr.optionInvertY) {
            actualYAggregate = yaggregate;
        } else {
            actualYAggregate = -1.0f * yaggregate;
        }

        lookAngleFirstPerson += actualYAggregate * 10.0f;
        lookAngleFirstPerson = Mathf.Clamp(lookAngleFirstPerson, -20.0f, 20.0f);

        // A dot above 0.8 means forward is within about 37 degrees of straight up, and above 0.9
        // against down means within about 26 degrees of straight down. At either limit, only input
        // that would tilt further toward that pole is zeroed.
        if (Vector3.Dot(tCamControl.forward, Vector3.up) > 0.8f) {
            if( actualYAggregate < 0 ) { 
                actualYAggregate = 0;
            }
        }
        else if (Vector3.Dot(tCamControl.forward, -Vector3.up) > 0.9f) {
            if (actualYAggregate > 0) {
                actualYAggregate = 0;
            }
        }

        targetLook.x += actualYAggregate * 10;
        if (!PlayerInterface.instance.currentActor.isSwimming && PlayerInterface.instance.currentActor.isFlying) {
        }

        targetLook.z = 0;
        
        // In first person the actor yaws by xaggregate*10 times the animator's turn-speed
        // parameter. While auto-moving without virtual buttons it slerps toward moveDir whenever
        // the raw euler y angles differ by more than 1 degree. Third person yaws tCamControl
        // instead and rebuilds it from targetLook pitch, its current yaw and zero roll.
        if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.First) {
            PlayerInterface.instance.currentActor.myTransform.rotation *= Quaternion.AngleAxis(xaggregate * 10.0f * PlayerInterface.instance.currentActor.gameModel.animator.GetFloat(AnimatorGameModel.PARAM_TURN_SPEED), Vector3.up);

            if (!MyGameMgr.optionVirtualButtons && PlayerInterface.instance.autoMoveToPos) {
                Vector3 eulPlayer = PlayerInterface.instance.currentActor.myTransform.eulerAngles;

                if (Mathf.Abs(Quaternion.LookRotation(PlayerInterface.instance.currentActor.moveDir).eulerAngles.y - eulPlayer.y) > 1.0f) {
                    PlayerInterface.instance.currentActor.myTransform.rotation = Quaternion.Slerp(PlayerInterface.instance.currentActor.myTransform.rotation, Quaternion.Euler(0, Quaternion.LookRotation(PlayerInterface.instance.currentActor.moveDir).eulerAngles.y, 0), Time.deltaTime * 0.5f);
                }
            }

            PlayerInterface.instance.currentActor.gameModel.transform.localRotation = Quaternion.Euler(lookAngleFirstPerson, 0, 0);
        } else {

            tCamControl.rotation *= Quaternion.AngleAxis(xaggregate * 10.0f, Vector3.up);
            tCamControl.rotation = Quaternion.Euler(targetLook.x, tCamControl.rotation.eulerAngles.y, 0);
        }

        // The camera mode updates after the rotation is set; zeroing afterwards makes each input
        // apply exactly once.
        CameraMgr.instance.cameraMode.update();
        xaggregate = 0;
        yaggregate = 0;

        if (isEnabled) {

            // Cleared every frame so a climb target lasts only while the probe, 1.5 units up and 1
            // unit ahead, keeps hitting. A hit counts only when the climbable's forward lies
            // within about 84 degrees of the actor's forward.
            PlayerInterface.instance.currentActor.objClimbTarget = null;
            if (Physics.Raycast(PlayerInterface.instance.currentActor.myTransform.position + Vector3.up * 1.5f, PlayerInterface.instance.currentActor.myTransform.forward, out hitInfo, 1.0f, MyGameMgr.layerMaskClimbable)) {
                if( Vector3.Dot(hitInfo.transform.forward, PlayerInterface.instance.currentActor.myTransform.forward) > 0.1f ) { 
                    PlayerInterface.instance.currentActor.objClimbTarget = hitInfo.collider.gameObject;
                }
            }


            lookAtObject( findNearbyActivatable() );
            
        } else {
            clearLook();
        }

        // In the editor, scrolling adds a further 0.5 step per frame on top of any other zoom
        // handling.
        if (Application.isEditor && isEnabled) {
            if (Input.GetAxis("Mouse ScrollWheel") > 0) {

                PlayerInterface.instance.targetCameraDistance -= 0.5f;

            }
            else if (Input.GetAxis("Mouse ScrollWheel") < 0) {

                PlayerInterface.instance.targetCameraDistance += 0.5f;

            }
        }
    }

    protected GameObject objTmp;
    private Vector3 srcPos;
    protected Collider[] colliderActivatable;
    protected float closestActivatableDist;
    protected float activatableRadius = 1.3f;
    /// <summary>
    /// Searches a 1.3-unit sphere centred 1 unit above the actor and returns the activatable whose
    /// transform position is nearest to that centre, or null if there is none.
    /// </summary>
    protected GameObject findNearbyActivatable() {
        closestActivatableDist = 9999;
        objTmp = null;
        srcPos = PlayerInterface.instance.currentActor.myTransform.position + Vector3.up;
        colliderActivatable = Physics.OverlapSphere(srcPos, activatableRadius, layerMaskActivatable);
        for (int i = 0; i < colliderActivatable.Length; i++) {

            scratchDistance1 = Vector3.Distance(colliderActivatable[i].transform.position, srcPos);
            
            Physics.Raycast(srcPos, colliderActivatable[i].transform.position - srcPos, out hitInfo, scratchDistance1, MyGameMgr.layerMaskWorldAndActivatableWithDefault);


            if (scratchDistance1 < closestActivatableDist) {
                closestActivatableDist = scratchDistance1;
                objTmp = colliderActivatable[i].gameObject;
            }
        }
        return objTmp;
    }

    /// <summary>
    /// Each call starts its own coroutine, so overlapping calls all write the rotation together.
    /// </summary>
    public void rotateView(Vector3 targetView) {
        StartCoroutine(doViewRotate(targetView));
    }

    /// <summary>
    /// Slerps by Time.deltaTime each frame, stopping once forward is within about 8 degrees of
    /// targetView (dot 0.99) or after 3 seconds.
    /// </summary>
    protected IEnumerator doViewRotate( Vector3 targetView ) {
        bool done = false;
        float timeElapsed = 0;
        float maxDuration = 3;
       
        while( done == false ) {
            if( Vector3.Dot(tCamControl.forward, targetView.normalized) >= 0.99f ) {
                done = true;
            } else if( timeElapsed > maxDuration ) {
                done = true;
            } else {
                
                tCamControl.rotation = Quaternion.Slerp(tCamControl.rotation, Quaternion.LookRotation(targetView), Time.deltaTime);
            }
            timeElapsed += Time.deltaTime;
            yield return null;
        }
    }

    protected int activeFinger1 = -1;
    protected int activeFinger2 = -1;
    protected Vector2 scratchDiff1;
    protected Vector2 scratchDiff2;

    /// <summary>
    /// Takes the first two activated finger slots in index order and ignores the rest. It compares
    /// each finger's displacement since its origin, which is pixel-sized, so the 0.5 dot thresholds
    /// amount to same or opposite direction.
    /// </summary>
    protected void handleMultiTouch() {

        activeFinger1 = -1;
		activeFinger2 = -1;

		for( int i = 0; i < InputHandler.MAX_TOUCHES; i++ ) {
			if( swipeTouchInfo[i].isActivated ) {
				if( activeFinger1 < 0 ) {
				    activeFinger1 = i;
			    } else if( activeFinger2 < 0 ) {
			        activeFinger2 = i;
			    }
			}
		}

        if (activeFinger1 > -1 && activeFinger2 > -1) {
            scratchDiff1 = swipeTouchInfo[activeFinger1].posCurrent - swipeTouchInfo[activeFinger1].posActivateStart;
            scratchDiff2 = swipeTouchInfo[activeFinger2].posCurrent - swipeTouchInfo[activeFinger2].posActivateStart;

            // Parallel drag: once the first finger has moved more than 2% of screen height (21.6
            // pixels at 1080), the drag direction is mapped onto camera forward and right to pick
            // a dodge direction. Origins reset so the next dodge needs a fresh stroke.
            if (Vector2.Dot(scratchDiff1, scratchDiff2) > 0.5f) {
                if (scratchDiff1.magnitude > Screen.height * 0.02f) {
                    if (!MyGameMgr.optionVirtualButtons && PlayerInterface.instance.currentActor.gameModel.animatorGameModel.isActionReadyState()) {
                        Vector3 diff = scratchDiff1.y * CameraMgr.instance.tCamMain.forward + scratchDiff1.x * CameraMgr.instance.tCamMain.right;
                        PlayerInterface.instance.currentActor.facePos(PlayerInterface.instance.currentActor.myTransform.position + diff.normalized);
                        PlayerInterface.instance.currentActor.dodge();
                    }
                    resetSwipeTouchPositions();
                }
            } else if (Vector2.Dot(scratchDiff1, scratchDiff2) < -0.5f) {
                // Opposed drag is a pinch: fingers now closer than at their origins increase the
                // target camera distance, and fingers farther apart decrease it. For example,
                // 0.016 s * 0.1 * (30+30) moves it by 0.096.
                scratchDistance1 = Vector2.Distance(swipeTouchInfo[activeFinger1].posActivateStart, swipeTouchInfo[activeFinger2].posActivateStart);
                scratchDistance2 = Vector2.Distance(swipeTouchInfo[activeFinger1].posCurrent, swipeTouchInfo[activeFinger2].posCurrent);
                float zoomAmt = Time.deltaTime * 0.1f * (scratchDiff1.magnitude + scratchDiff2.magnitude);
                if (scratchDistance1 > scratchDistance2) {
                    if (scratchDiff1.magnitude + scratchDiff2.magnitude > 1) {
                        print("Zoom: " + zoomAmt);
                        PlayerInterface.instance.targetCameraDistance += zoomAmt;
                        resetSwipeTouchPositions();
                    }
                } else {
                    if (scratchDiff1.magnitude + scratchDiff2.magnitude > 1) {
                        print("Zoom: " + zoomAmt);
                        PlayerInterface.instance.targetCameraDistance -= zoomAmt;
                        resetSwipeTouchPositions();
                    }
                }
            }
        }
    }

    /// <summary>
    /// A change of object refreshes the cached components and icon and sends onLook once. Looking
    /// at the same object again only repositions the icon, which in first person sits 2 units
    /// beyond the collider centre along the line from the camera.
    /// </summary>
    protected void lookAtObject( GameObject obj ) {
         if (obj == null ) {
            clearLook();
        } else if (objLookAt == null || objLookAt != obj ) {
            objLookAt = obj;

            lootContainer = objLookAt.GetComponent<LootContainer>();
            lootChest = objLookAt.GetComponent<LootChest>();
            lootChestAuto = objLookAt.GetComponent<LootChestAuto>();
            worldDoorway = objLookAt.GetComponent<WorldDoorway>();
            zoneConnection = objLookAt.GetComponent<ZoneConnection>();

            updateLookIcon();

            objLookAt.SendMessage("onLook", SendMessageOptions.DontRequireReceiver);
        }

        if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.First && objLookAt != null ) {
            vTmp = (objLookAt.GetComponent<Collider>().bounds.center - CameraMgr.instance.camMain.transform.position).normalized;
            MyGameMgr.getInstance().worldIcon.transform.position = objLookAt.GetComponent<Collider>().bounds.center + vTmp * 2;
        }
    }

    /// <summary>
    /// Needs objLookAt set and carrying a Collider. It uses the lootChestAuto cached by
    /// lookAtObject, so it reflects whichever object was last cached. A locked KeyLock shows the
    /// alternate texture, with "(Have Key)" when the player holds its key and the lock color with
    /// "(Locked)" otherwise.
    /// </summary>
    public void updateLookIcon() {
        MyGameMgr.getInstance().worldIcon.transform.position = objLookAt.GetComponent<Collider>().bounds.center;
        MyGameMgr.getInstance().worldIcon.gameObject.SetActive(true);



        KeyLock keyLock = objLookAt.GetComponent<KeyLock>();
        if (keyLock != null) {
            if (keyLock.isLocked()) {
                if (PlayerInterface.instance.currentActor.inventory.getItemCount(keyLock.keyItemId) > 0) {
                    MyGameMgr.getInstance().worldIcon.setInfo(MyGameMgr.getInstance().worldIcon.texAlternate, MyGameMgr.getInstance().worldIcon.colorDefault, objLookAt.name + "\n(Have Key)");
                } else {
                    MyGameMgr.getInstance().worldIcon.setInfo(MyGameMgr.getInstance().worldIcon.texAlternate, keyLock.getLockColorCode(), objLookAt.name + "\n(Locked)");
                }
            } else {
                MyGameMgr.getInstance().worldIcon.setInfo(MyGameMgr.getInstance().worldIcon.texDefault, MyGameMgr.getInstance().worldIcon.colorDefault, objLookAt.name);
            }
        } else if( lootChestAuto != null ) {
            MyGameMgr.getInstance().worldIcon.setInfo(MyGameMgr.getInstance().worldIcon.texDefault, lootChestAuto.getColorCode(), objLookAt.name);
        } else {
            MyGameMgr.getInstance().worldIcon.setInfo(MyGameMgr.getInstance().worldIcon.texDefault, MyGameMgr.getInstance().worldIcon.colorDefault, objLookAt.name);
        }
    }

    /// <summary>
    /// Also returns true for a null argument while nothing is looked at.
    /// </summary>
    public bool isLookTarget( GameObject obj ) {
        if (objLookAt == obj) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs every frame while disabled or with nothing in reach; it hides the label, resets the
    /// reticule and hides the world icon.
    /// </summary>
    public void clearLook() {
        objLookAt = null;

        lootContainer = null;
        lootChest = null;
        worldDoorway = null;
        zoneConnection = null;

        if (labelLookAt != null && labelLookAt.isEnabled) {
            labelLookAt.setText(string.Empty);
            labelLookAt.hide( true );
        }

        if (GuiReticule.instance != null) {
            GuiReticule.instance.setTexture(GuiReticule.TEX_NORMAL);
        }

        MyGameMgr.getInstance().worldIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the object's name, followed by the lock description on a new line when a KeyLock is
    /// present.
    /// </summary>
    protected string getLookLabelText() {
        if (objLookAt == null) {
            return string.Empty;
        }

        string displayName = objLookAt.name;

        KeyLock keyLock = objLookAt.GetComponent<KeyLock>();
        if (keyLock != null) {
            displayName = displayName + "\n" + keyLock.getDesc();
        }

        return displayName;
    }

    #region SimpleGUIElement Implementation
    /// <summary>
    /// Only the vertical position is checked; both limits are inclusive and x is ignored.
    /// </summary>
    public override bool isInBounds( Vector2 pos, int fingerId) {
        if (pos.y < screenYMin) {
            return false;
        }
        if (pos.y > screenYMax) {
            return false;
        }
        return true;

    }

    public override bool processDeactivated(Vector2 pos, int fingerId) {

        swipeTouchInfo[fingerId].posCurrent = pos;
        swipeTouchInfo[fingerId].isActivated = false;

        return true;
    }

    /// <summary>
    /// Unlike processDeactivated, a release first completes an ally grab owned by this finger and
    /// reports the touch as not handled.
    /// </summary>
    public override bool processReleased( Vector2 pos, int fingerId) {

        if (allyGrab != null && fingerId == actorGrabFingerId) {
            processAllyReleased( pos );
        }

        swipeTouchInfo[fingerId].posCurrent = pos;
        swipeTouchInfo[fingerId].isActivated = false;

        return false;
    }

    /// <summary>
    /// Re-aims the grabbed ally each drag frame at whatever enemy lies under the grab finger.
    /// </summary>
    public void processAllyContinued() {
        ray = tCamMain.GetComponent<Camera>().ScreenPointToRay(new Vector3(swipeTouchInfo[actorGrabFingerId].posCurrent.x, swipeTouchInfo[actorGrabFingerId].posCurrent.y, tCamMain.GetComponent<Camera>().nearClipPlane));
        if (Physics.Raycast(ray, out hitInfo, 100.0f, MyGameMgr.layerMaskActor)) {
            GameActor actor = hitInfo.collider.gameObject.GetComponent<GameActor>();

            if (PlayerInterface.instance.currentActor.isEnemy(actor)) {
                allyGrab.actorTarget = actor;
                allyGrab.turnTowardsPosition(actor.myTransform.position);
            }
        }
    }

    /// <summary>
    /// Dropping on world geometry sends the grabbed actor there, through auto move for the player
    /// or seekPos for others. Dropping on an enemy sets it attacking its already chosen target. The
    /// grab always ends.
    /// </summary>
    protected void processAllyReleased( Vector2 pos ) {

        int layerMask = 1 << MyGameMgr.LAYER_ACTOR;
        layerMask |= 1 << MyGameMgr.LAYER_WORLD;

        ray = tCamMain.GetComponent<Camera>().ScreenPointToRay(new Vector3(pos.x, pos.y, tCamMain.GetComponent<Camera>().nearClipPlane));
        if (Physics.Raycast(ray, out hitInfo, 100.0f, layerMask)) {

            if (hitInfo.collider.gameObject.layer == MyGameMgr.LAYER_WORLD) {
                if (allyGrab == PlayerInterface.instance.currentActor) {
                    PlayerInterface.instance.processAutoMoveToPosition(hitInfo.point);
                } else if (allyGrab.getStateMgr() != null) {
                    allyGrab.getStateMgr().getActorController().seekPos = hitInfo.point;
                }
            } else {
                GameActor actor = hitInfo.transform.root.GetComponent<GameActor>();
                if (PlayerInterface.instance.currentActor.isEnemy(actor)) {
                    allyGrab.isAttacking = true;
                }
            }
        }

        allyGrab = null;
    }

    public override bool processSingleTap( Vector2 pos, int fingerId ) {

        scratch = 1;
        if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.First) {
            scratch = -1;
        }
        ray = tCamMain.GetComponent<Camera>().ScreenPointToRay(new Vector3(pos.x, pos.y, scratch + tCamMain.GetComponent<Camera>().nearClipPlane));



        RaycastHit[] sTargsHit;
        // A 0.5-radius sphere cast picks the nearest hit on the actor layer, excluding the
        // player's own object.
        sTargsHit = Physics.SphereCastAll(ray, 0.5f, PlayerInterface.instance.cameraDistance + 40.0f, MyGameMgr.layerMaskActorAndWorld);
        GameObject objClosest = null;
        int index = -1;
        scratchDistance2 = 9999;
		for (int i = 0; i < sTargsHit.Length; i++) {
			if (sTargsHit[i].collider.gameObject == PlayerInterface.instance.currentActor.gameObject) {
				continue;
			}
			if (sTargsHit[i].collider.gameObject.layer != MyGameMgr.LAYER_ACTOR) {
				continue;
			}

            scratchDistance1 = sTargsHit[i].distance;
            if (scratchDistance1 < scratchDistance2 ) {
                scratchDistance2 = scratchDistance1;
                objClosest = sTargsHit[i].collider.gameObject;
                index = i;
            }
		}
        if (objClosest != null) {
            GameActor actorTouched = objClosest.transform.root.GetComponent<GameActor>();

            // Tapping the current enemy target again attacks; tapping a different enemy selects
            // it, locks and faces it.
            if (PlayerInterface.instance.currentActor.isEnemy(actorTouched)) {
                if (PlayerInterface.instance.currentActor.actorTarget == actorTouched) {
                    PlayerInterface.instance.targetLock = true;
                    PlayerInterface.instance.onPlayerCommand( PlayerInterface.PlayerCommand.Attack );
                } else {
                    PlayerInterface.instance.currentActor.actorTarget = actorTouched;
                    PlayerInterface.instance.targetLock = true;
                    PlayerInterface.instance.currentActor.faceTargetPos();
                }
            } else {

                // Tapping the current non-enemy target greets it within 2.5 units, otherwise it
                // shows a message; another non-enemy is selected instead.
                if (PlayerInterface.instance.currentActor.actorTarget == actorTouched) {
                    if (PlayerInterface.instance.currentActor.isInRangePosition(actorTouched.myTransform.position, 2.5f)) {
                        PlayerInterface.instance.currentActor.actorTarget.getStateMgr().readyState(ActorState.StateId.GREET);
                    } else {
                        MyGameMgr.getInstance().showMessage("You're too far away to talk.");
                    }
                } else {
                    PlayerInterface.instance.currentActor.actorTarget = actorTouched;
                    PlayerInterface.instance.targetLock = true;
                    PlayerInterface.instance.currentActor.faceTargetPos();
                }
            }

            SoundPoolMgr.instance.playClip(gameObject, MyGameMgr.getInstance().clipSelect);
            return true;
        } else if (PlayerInterface.instance.currentActor.objClimbTarget != null && PlayerInterface.instance.currentActor.objClimbTarget.GetComponent<Collider>().Raycast(ray, out hitInfo, PlayerInterface.instance.cameraDistance + 40 ) ) {
            PlayerInterface.instance.currentActor.climb();
            SoundPoolMgr.instance.playClip(gameObject, MyGameMgr.getInstance().clipSelect);
            return true;
        } else {
            bool foundDestination = false;
            // When swimming, or flying without virtual buttons, the tap ray is intersected with a
            // horizontal plane 1 unit above the actor as a fallback destination.
            if (PlayerInterface.instance.currentActor.isSwimming || (PlayerInterface.instance.currentActor.isFlying && !MyGameMgr.optionVirtualButtons)) {
                float waterRayHeightOffset = 1.0f;
                Plane surfacePlane = new Plane(Vector3.up, new Vector3(0, PlayerInterface.instance.currentActor.myTransform.position.y + waterRayHeightOffset, 0));
                if (surfacePlane.Raycast(ray, out scratchDistance1)) {
                    vScratch = ray.GetPoint(scratchDistance1);
                    foundDestination = true;
                }
            }

            if (Physics.Raycast(ray, out hitInfo, PlayerInterface.instance.cameraDistance + 40.0f, MyGameMgr.layerMaskWorldAndActivatableWithWater)) {
                // An activatable hit acts only if it is the object already in reach; any other
                // activatable falls through to a plane destination, if one was found.
                if (hitInfo.collider.gameObject.layer == MyGameMgr.LAYER_ACTIVATABLE) {
                    if (hitInfo.collider.gameObject == objLookAt) {
                        objLookAt.SendMessage(MSG_ACTIVATE, SendMessageOptions.DontRequireReceiver);
                        SoundPoolMgr.instance.playClip(gameObject, MyGameMgr.getInstance().clipSelect);
                        return true;
                    }
                } else if (hitInfo.collider.gameObject.layer == MyGameMgr.LAYER_WORLD) {
                    if (foundDestination) {
                        // Uses the world hit only when it is nearer than the plane hit, so the
                        // plane point is kept when it is nearer.
                        if (hitInfo.distance < scratchDistance1) {
                            vScratch = hitInfo.point;
                        }
                    } else {
                        foundDestination = true;
                        vScratch = hitInfo.point;
                    }
                } else if (hitInfo.collider.gameObject.layer == MyGameMgr.LAYER_WATER) {
                    vScratch = hitInfo.point;
                    foundDestination = true;
                }
            }

            // Returns false when no destination was found or virtual buttons are on.
            if (!MyGameMgr.optionVirtualButtons && foundDestination) {
                PlayerInterface.instance.currentActor.isAttacking = false;

                PlayerInterface.instance.processAutoMoveToPosition(vScratch);
                return true;
            }
            return false;


        }
    }

    public void tryActivate() {
        if (objLookAt != null) {
            objLookAt.SendMessage(MSG_ACTIVATE, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Both branches lock and face the target. The greeting goes to currentActor.actorTarget, which
    /// is the argument when called from processController.
    /// </summary>
    public void controllerActivateActor( GameActor actorTouched ) {
        if (PlayerInterface.instance.currentActor.isEnemy(actorTouched)) {
                PlayerInterface.instance.targetLock = true;
                PlayerInterface.instance.currentActor.faceTargetPos();
        } else {

                PlayerInterface.instance.targetLock = true;
                PlayerInterface.instance.currentActor.faceTargetPos();
                if (PlayerInterface.instance.currentActor.isInRangePosition(actorTouched.myTransform.position, 2.5f)) {
                    PlayerInterface.instance.currentActor.actorTarget.getStateMgr().readyState(ActorState.StateId.GREET);
                } else {
                    MyGameMgr.getInstance().showMessage("You're too far away to talk.");
                }
        }

        SoundPoolMgr.instance.playClip(gameObject, MyGameMgr.getInstance().clipSelect);
    }

    private GameActor currentActor;
	/// <summary>
	/// Runs only with a controller. A non-enemy target within 4 units is kept. Otherwise the search
	/// radius is maxAttackRange clamped to 4..25 (30 becomes 25, 2 becomes 4), and the target
	/// changes only when some visible actor is found.
	/// </summary>
	protected void findAutoTarget() {
        currentActor = PlayerInterface.instance.currentActor;

        /* Don't do auto targeting if there is no controller. */
        if (!InputHandler.hasController) {
            return;
        }

        if( currentActor.actorTarget != null &&
            !currentActor.isEnemy( currentActor.actorTarget ) &&
            Vector3.Distance(currentActor.myTransform.position, currentActor.actorTarget.myTransform.position) < 4) {
                return;
        }

        float distBest = 9999;
        GameActor actorBest = null;

        float actorRange = currentActor.maxAttackRange;
        actorRange = Mathf.Clamp(actorRange, 4, 25);
        Collider[] results = Physics.OverlapSphere(currentActor.myTransform.position, actorRange, MyGameMgr.layerMaskActor);

		for (int i = 0; i < results.Length; i++) {
			GameActor actor = results[i].GetComponent<Collider>().gameObject.GetComponent<GameActor>(); 
            if (actor != null && actor.gameObject != currentActor.gameObject && currentActor.isInView(actor)) {
				// Distance from the actor to the candidate's bounds point nearest a spot 1 unit
				// ahead, so actors in front rank slightly closer.
				float dist = Vector3.Distance( results[i].ClosestPointOnBounds(currentActor.myTransform.position + currentActor.myTransform.forward), currentActor.myTransform.position);
				if (dist < distBest ) {
				
					distBest = dist;
					actorBest = actor;
				}
			}
		}


   
        if (actorBest != null) {
            currentActor.actorTarget = actorBest;
        }
    }
    #endregion
    public float targetEnemyRange = 20;
	
    /// <summary>
    /// Unless swimming, climbing, dead or using virtual buttons, a double tap dismounts when
    /// riding. Otherwise it dodges toward world geometry within camera distance plus 10 if the
    /// animator is action-ready. It always reports the tap as handled.
    /// </summary>
    public override bool processDoubleTap( Vector2 pos, int fingerId ) {
        if (!PlayerInterface.instance.currentActor.isSwimming &&
            !PlayerInterface.instance.currentActor.isClimbing &&
            !PlayerInterface.instance.currentActor.isDead &&
            !MyGameMgr.optionVirtualButtons) {

            if (PlayerInterface.instance.currentActor.isRiding) {
                PlayerInterface.instance.currentActor.dismount(false);
            } else {

                scratch = 1;
                if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.First) {
                    scratch = -1;
                }
                ray = tCamMain.GetComponent<Camera>().ScreenPointToRay(new Vector3(pos.x, pos.y, scratch + tCamMain.GetComponent<Camera>().nearClipPlane));

                if (Physics.Raycast(ray, out hitInfo, PlayerInterface.instance.cameraDistance + 10, MyGameMgr.layerMaskWorld)) {
                    if (PlayerInterface.instance.currentActor.gameModel.animatorGameModel.isActionReadyState()) {
                        PlayerInterface.instance.currentActor.facePos(hitInfo.point);
                        PlayerInterface.instance.currentActor.dodge();
                    }
				}
            }
        }
        return true;
    }
	
}
