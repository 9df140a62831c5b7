/*
 * Runs a screen-space GUI on top of the main camera. At wake it detects the aspect ratio, loads
 * text style prefabs, removes the GUI layers from the main camera, creates one orthographic camera
 * per GUI layer, and wires its touch, mouse-and-key, controller, special-button and
 * controller-change handlers into an InputHandler. Elements register through addElement, which
 * queues them until the next LateUpdate, or through addElementImmediate; event elements are kept
 * sorted from highest guiLayer down, so hit tests reach upper layers first. LateUpdate flushes the
 * queues, waits out the first three frames, and from the fourth frame on drives
 * InputHandler.onUpdate, which calls back into the process methods. Those methods track which
 * element each finger or the mouse holds, turn press, drag, release, tap, swipe and pressure into
 * calls on that element, and honour a modal list that limits events to chosen elements.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("SimpleGUI/SimpleGUI")]
public class SimpleGUI : MonoBehaviour {

	public enum ScreenAspect {
		Aspect3x2,
		Aspect4x3,
		Aspect16x10,
		Aspect16x9
	}

	public enum TextStyle {
		TextStyle1,		
		TextStyle2,
		TextStyle3,
		TextStyle4,
		TextStyle5,
	}

	/// <summary>
	/// Half-height in world units given to every layer camera; with 5 each GUI camera sees 10 units
	/// from top to bottom.
	/// </summary>
	public static float ORTHO_SIZE = 5.0f;
	/// <summary>
	/// Size of the per-finger arrays. ProcessTouch indexes uiTouchElem with fingerId, so a fingerId
	/// of 24 or more would throw.
	/// </summary>
	public static int MAX_TOUCHES = 24;
	
	/// <summary>
	/// Static and shared by every instance; written once in Awake from Camera.main.aspect.
	/// </summary>
	public static SimpleGUI.ScreenAspect aspect;
    /// <summary>
    /// Assigned at the end of Awake, so it is still null for code that runs before this component
    /// wakes.
    /// </summary>
    public static SimpleGUI instance = null;
    public static string GAME_OBJECT_GUI_CAMERA = "SimpleGUICamera";

    /// <summary>
    /// Real seconds between LateUpdate calls, measured with realtimeSinceStartup so pauseGame
    /// setting timeScale to 0 does not stop it. It is held at 0 for the first three frames and
    /// accumulates pressure time in ProcessTouch.
    /// </summary>
    public float timeDeltaReal = 0.0f;

    /// <summary>
    /// Element guiLayer values are offsets from this base. With base 28 and 4 layers, Unity layers
    /// 28 to 31 are GUI layers, each drawn by its own camera.
    /// </summary>
    public int guiBaseLayer = 28;
    public int numGuiLayers = 4;


	public bool destroyOnLoad = false;								// destroy between level load

    /// <summary>
    /// Incremented whenever a touch activates, continues or releases inside an element; it only
    /// returns to 0 through resetEventBoundsCount.
    /// </summary>
    public int evtBoundsCount = 0;                              // number of events that are in a gui object for analysis

    private float timeLastUpdate;                               // for calculating real current time

    private InputHandler inputHandler;

	/// <summary>
	/// addListener keeps this free of duplicates; every entry is told about each shown tag.
	/// </summary>
	private List<SimpleGUIListener> listeners = new List<SimpleGUIListener>();
    /// <summary>
    /// Filled by loadTextStyles with one clone per style whose prefab was found; a missing style
    /// has no key.
    /// </summary>
    private Dictionary<SimpleGUI.TextStyle, GameObject> dictTextStyle = new Dictionary<SimpleGUI.TextStyle, GameObject>();
	
	/// <summary>
	/// Consulted only while isModal is true. Any element not in this list then gets no touch,
	/// mouse, controller or back-button events.
	/// </summary>
	protected List<SimpleGUIElement> listElementsModal = new List<SimpleGUIElement>();					// list of gui objects to show when in modal mode

    private bool[] uiTouchFlag;                                         // for multitouch, which touches are assigned
    private SimpleGUIElement[] uiTouchElem;                             // for multitouch, which gui elements are activated by a touch

    /// <summary>
    /// Mouse counterpart of uiTouchElem. A new press is hit-tested only while this is null; it is
    /// cleared on release or when the pointer drags out.
    /// </summary>
    private SimpleGUIElement uiMouseElem = null;                        // for mouse click, which gui element is hit

    protected Vector2 lastMousePos = Vector2.zero;                      // for mouse dragging
    protected Vector2 posDelta = Vector2.zero;
    protected Vector2 pos = Vector2.zero;

    /// <summary>
    /// Entry i draws Unity layer guiBaseLayer + i.
    /// </summary>
    private Camera[] uiLayerCam;                                        // we need a camera for each layer
  
    /// <summary>
    /// addElement queues elements here, and the next LateUpdate moves them into listAllElements.
    /// </summary>
    private List<SimpleGUIElement> listElementsToAdd;                   
    private List<SimpleGUIElement> listEventElementsToAdd;
    private List<SimpleGUIElement> listAllElements;
    /// <summary>
    /// Registered elements that take touch and mouse hits. doAddElement sorts them by descending
    /// guiLayer, so hit tests check higher layers first and stop at the first hit.
    /// </summary>
    private List<SimpleGUIElement> listEventElements;
    /// <summary>
    /// Elements asked to handle a swipe when a touch ends; also kept in descending guiLayer order.
    /// </summary>
    private List<SimpleGUIElement> listSwipeEventElements;
    /// <summary>
    /// Rebuilt on each processMouseAndKey call with the enabled subset of listEventElements, in the
    /// same order.
    /// </summary>
    private List<SimpleGUIElement> listEventsElementsEnabled;

    /// <summary>
    /// Per-finger history of Began, Ended and Canceled events, newest at index 0; calcSwipeEvent
    /// prunes entries older than two seconds.
    /// </summary>
    private Dictionary<int, List<InputEvent>> dictInputEvent = new Dictionary<int, List<InputEvent>>();

    private static onGuiInitialized guiInitCallback = null;

    private Shader guiClipShader;

    private int frameCount = 0;
    protected int inBoundsCount = 0;

    protected bool isModal = false;

    /// <summary>
    /// Real time of the last processPressure call, which limits pressure events to one per second.
    /// </summary>
    private float timeLastPressureEvent;
    /// <summary>
    /// Real time accumulated while pressure stays over the threshold; one value is shared by all
    /// fingers.
    /// </summary>
    private float timePressureApplied;

    /// <summary>
    /// Reused holder for lists fetched from dictInputEvent; its contents change with every
    /// saveInputEvent and calcSwipeEvent call.
    /// </summary>
    private List<InputEvent> scratchEventList;

    /// <summary>
    /// Real time of the last mouse activation; a release within 0.3 seconds of it also counts as a
    /// single tap.
    /// </summary>
    protected float timeMouseActivate = 0.0f;
    protected SimpleGUIElement elemMouseOver = null;

    /// <summary>
    /// Clears a layer bit in the culling mask. The XOR runs only after the bit is confirmed set, so
    /// a second call cannot turn it back on; with bit 28 set, XOR with 1 &lt;&lt; 28 clears it.
    /// </summary>
    public static void cullLayer(Camera cam, int layer) {
        if ((cam.cullingMask & (1 << layer)) != 0) {
            cam.cullingMask = cam.cullingMask ^ (1 << layer);                       // remove bit
        }
    }
    /// <summary>
    /// Removes every GUI layer from cam, so GUI objects are drawn only by the layer cameras; a null
    /// camera does nothing.
    /// </summary>
    public void cullGuiLayers(Camera cam) {
        if (cam == null) {
            return;
        }
        for (int i = 0; i < this.numGuiLayers; i++) {
            int layer = this.guiBaseLayer + i;
            SimpleGUI.cullLayer(cam, layer);
        }
    }
    public void resetEventBoundsCount() {
        this.evtBoundsCount = 0;
    }

    /// <summary>
    /// Order matters here: text styles load and the main camera is culled before the layer cameras
    /// are made, InputHandler.init runs before the handler is constructed, and instance is set
    /// last. Camera.main must exist, because its aspect is read first.
    /// </summary>
    void Awake() {

        this.frameCount = 0;

        // Resets timeScale to 1, so scaled time runs even if pauseGame had left it at 0.
        Time.timeScale = 1.0f;

        // Each check allows 0.05 either side of the ratio. 1024x768 gives 1.333 and matches 4x3;
        // 1920x1080 gives 1.778 and matches 16x9; a ratio that matches none, such as 1.5, falls to
        // 3x2.
        if (Mathf.Abs(Camera.main.aspect - 1.3333334f) < 0.05f) {
            print("Detected: 4x3 aspect ratio");
            SimpleGUI.aspect = SimpleGUI.ScreenAspect.Aspect4x3;
        } else if (Mathf.Abs(Camera.main.aspect - (16.0f / 9.0f)) < 0.05f) {
            print("Detected: 16x9 aspect ratio");
            SimpleGUI.aspect = SimpleGUI.ScreenAspect.Aspect16x9;
        } else if (Mathf.Abs(Camera.main.aspect - 1.6f) < 0.05f) {
            print("Detected: 16x10 aspect ratio");
            SimpleGUI.aspect = SimpleGUI.ScreenAspect.Aspect16x9;
        } else {
            print("Detected: 3x2 aspect ratio");
            SimpleGUI.aspect = SimpleGUI.ScreenAspect.Aspect3x2;
        }
        // Places the GUI root at x 0 and z 0 with no rotation and unit scale, keeping only y. The
        // layer cameras are children at local zero, so they sit here too.
        this.transform.position = new Vector3(0.0f, this.transform.position.y, 0.0f);
        this.transform.rotation = Quaternion.identity;
        this.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // isAndroidTv makes Android Java calls, so it is only called inside the Android player.
        if (Application.platform == RuntimePlatform.Android && this.isAndroidTv()) {
            Debug.Log("Android TV detected");
            SimpleText.buttonImageFactor = 0.075f;
        }
        else {
            Debug.Log("Android Default detected");
        }

        this.loadTextStyles();

        this.cullGuiLayers(Camera.main);
        
        // One camera per GUI layer, created as children of this object by createLayerCam.
        this.uiLayerCam = new Camera[this.numGuiLayers];

        for (int i = 0; i < this.numGuiLayers; i++) {
            int layer = this.guiBaseLayer + i;
            this.uiLayerCam[i] = this.createLayerCam(layer);
        }

        this.uiTouchFlag = new bool[MAX_TOUCHES];
        for (int i = 0; i < MAX_TOUCHES; i++) {
            uiTouchFlag[i] = false;
        }

        // Every slot starts null, which means no finger holds an element.
        this.uiTouchElem = new SimpleGUIElement[MAX_TOUCHES];

        this.listElementsToAdd = new List<SimpleGUIElement>();
        this.listEventElementsToAdd = new List<SimpleGUIElement>();
        this.listAllElements = new List<SimpleGUIElement>();
        this.listEventElements = new List<SimpleGUIElement>();
        this.listSwipeEventElements = new List<SimpleGUIElement>();
        this.listEventsElementsEnabled = new List<SimpleGUIElement>();

        // Static setup runs before the InputHandler instance is built.
        InputHandler.init();

        this.inputHandler = new InputHandler();
        // ProcessTouch joins a list of touch handlers, while the other callbacks occupy single
        // slots. All of them are invoked from InputHandler.onUpdate.
        this.inputHandler.listTouchHandlers.Add(new ProcessTouchHandler(this.ProcessTouch));
        this.inputHandler.processMouseAndKeyHandler = new ProcessMouseAndKeyHandler(this.processMouseAndKey);
        this.inputHandler.processControllerHandler = new ProcessControllerHandler(this.processController);
        this.inputHandler.processTouchSpecialHandler = new ProcessTouchButtonSpecialHandler(this.processTouchButtonSpecial);
        this.inputHandler.onControllerChangeHandler = new OnControllerChange(this.onControllerChange);

        // LateUpdate overwrites this with realtimeSinceStartup during the startup frames.
        this.timeLastUpdate = Time.time;

        SimpleGUI.instance = this;
    }

    /// <summary>
    /// Asks Android's UiModeManager for the current mode type through JNI and compares it with
    /// Configuration.UI_MODE_TYPE_TELEVISION. It needs the Android runtime, hence the platform
    /// guard in Awake.
    /// </summary>
    private bool isAndroidTv() {
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityCurrentActivity = ajc.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass aux = new AndroidJavaClass("android.content.Context");
        AndroidJavaObject UI_MODE_SERVICE = aux.GetStatic<AndroidJavaObject>("UI_MODE_SERVICE");

        AndroidJavaObject uiModeManager = unityCurrentActivity.Call<AndroidJavaObject>("getSystemService", UI_MODE_SERVICE);
        int uiMode = uiModeManager.Call<Int32>("getCurrentModeType");

        AndroidJavaClass tv = new AndroidJavaClass("android.content.res.Configuration");
        int UI_MODE_TYPE_TELEVISION = tv.GetStatic<Int32>("UI_MODE_TYPE_TELEVISION");

        return (UI_MODE_TYPE_TELEVISION == uiMode);
    }
    
    /// <summary>
    /// Restarts the real-time clock, so the first timeDeltaReal after a load does not include the
    /// loading time.
    /// </summary>
    void OnLevelWasLoaded(int level) {
        this.timeLastUpdate = Time.realtimeSinceStartup;
    }	

	/// <summary>
	/// Calls init on every active SimpleGUIElement that FindObjectsOfType returns, then invokes the
	/// static callback if one is set.
	/// </summary>
	void initElements() {
		SimpleGUIElement[] guiElems = FindObjectsOfType(typeof(SimpleGUIElement)) as SimpleGUIElement[];
		print("SimpleGUI found: " + guiElems.Length + " elements to initialize");
		foreach (SimpleGUIElement elem in guiElems) {
			elem.init();
		}
        if (guiInitCallback != null) {
            guiInitCallback();
        }
    }

    /// <summary>
    /// Static, so there is one callback per process and a new call replaces the old one. It must be
    /// set before Start runs, or initElements will not invoke it.
    /// </summary>
    public static void setGuiInitCallback(onGuiInitialized callback) {
        guiInitCallback = callback;
    }
	
	// Use this for initialization
	void Start () {
		// Start runs after every Awake, so elements are initialized once the cameras and the input
		// handler exist.
		this.initElements();
		this.notifyGuiObject(this.gameObject);						// tell camera about us
	}
	
    /// <summary>
    /// Whatever obj is passed, only this component's GameObject is marked to survive loads, unless
    /// destroyOnLoad is set. The layer cameras are its children and persist with it.
    /// </summary>
    public void notifyGuiObject(GameObject obj) {
        if (!destroyOnLoad) {
            DontDestroyOnLoad(gameObject);
        }
    }	
	
	public void addListener(SimpleGUIListener listener) {
		// Adding the same listener twice has no effect, so it is notified once per tag.
		if (! this.listeners.Contains(listener)) {
			this.listeners.Add(listener);
		}
	}
	
	public void removeListener(SimpleGUIListener listener) {
		this.listeners.Remove(listener);
	}


    void OnDisable() {
        print("onDisable simplegui");
    }


    /// <summary>
    /// Drops the element registrations and releases any cursor lock.
    /// </summary>
    void OnDestroy() {
        this.listAllElements.Clear();
        this.listEventElements.Clear();
        this.listElementsToAdd.Clear();
        this.listEventElementsToAdd.Clear();
        Screen.lockCursor = false;
    }

    public void unlockCursor() {
        // Uses the legacy Screen.lockCursor flag; the checks make repeated calls harmless.
        if (Screen.lockCursor == true) {
            Screen.lockCursor = false;
        }
    }
    public void lockCursor() {
        if (Screen.lockCursor == false) {
            Screen.lockCursor = true;
        }
    }

    /// <summary>
    /// Loops over all five TextStyle values; TextStyle3, for example, loads
    /// "Framework/Prefabs/TextStyle3HighRez" from Resources. Found prefabs are cloned, parented
    /// under this object and emptied of text; a missing prefab is only logged.
    /// </summary>
    void loadTextStyles() {
        for (TextStyle i = TextStyle.TextStyle1; i <= TextStyle.TextStyle5; i++) {
            string style;

            style = "HighRez";

            string filename = "Framework/Prefabs/" + i.ToString() + style;
            print("Loading text prefab: " + filename);

            UnityEngine.Object obj = Resources.Load(filename);

            if (obj != null) {
                GameObject goText = Instantiate(obj) as GameObject;

                this.dictTextStyle.Add(i, goText);
                goText.transform.parent = this.transform;

                // The prefab must carry a TextMesh; otherwise tm is null and setting its text
                // throws.
                TextMesh tm = (TextMesh)goText.GetComponent(typeof(TextMesh));
                tm.text = string.Empty;
            } else {
                print("Text prefab not found: " + filename);
            }
        }
    }
    /// <summary>
    /// Returns the one shared clone, not a copy. It throws KeyNotFoundException for a style whose
    /// prefab was not found at load.
    /// </summary>
    public GameObject getTextPrefab(TextStyle style) {
        return (GameObject)this.dictTextStyle[style];
    }

    /// <summary>
    /// Depth 32 + 2 * layer stacks the GUI cameras in layer order: layer 28 gets 88 and layer 31
    /// gets 94. Clearing only depth keeps what earlier cameras drew, and the culling mask limits
    /// each camera to its single layer.
    /// </summary>
    Camera createLayerCam(int layerToDraw) {
        GameObject goCam = new GameObject(SimpleGUI.GAME_OBJECT_GUI_CAMERA + layerToDraw);
        goCam.transform.parent = this.transform;
        goCam.transform.localPosition = Vector3.zero;
        goCam.transform.rotation = Quaternion.identity;

        this.notifyGuiObject(goCam);

        Camera cam =(Camera)goCam.AddComponent(typeof(Camera));
        cam.depth = 32 + 2 * layerToDraw;
        cam.clearFlags = CameraClearFlags.Depth;
        cam.cullingMask = 1 << layerToDraw;
        cam.orthographic = true;
        cam.orthographicSize = SimpleGUI.ORTHO_SIZE;

        return cam;
    }

    public InputHandler getInputHandler() {
        return this.inputHandler;
    }
    public Camera getCamera() {
        return this.getCamera(0);
    }
    /// <summary>
    /// index runs from 0 to numGuiLayers - 1; getCamera() returns the camera of the lowest GUI
    /// layer.
    /// </summary>
    public Camera getCamera(int index) {
        return this.uiLayerCam[index];
    }

    /// <summary>
    /// Stops scaled time only. timeDeltaReal keeps running, but Time.time, which ages touch history
    /// and Android taps, stops advancing.
    /// </summary>
    public void pauseGame() {
        Time.timeScale = 0.0f;
    }
    public void unpause() {
        Time.timeScale = 1.0f;
    }


    /// <summary>
    /// Registers at once instead of at the next LateUpdate. Calling this from inside a loop over
    /// listAllElements, such as a show or hide callback, would change the list during foreach and
    /// throw InvalidOperationException.
    /// </summary>
    public void addElementImmediate(SimpleGUIElement elem, bool receiveEvents) {
        this.doAddElement(elem, receiveEvents);
    }    
    /// <summary>
    /// The layer is set immediately, but registration waits for the next LateUpdate flush.
    /// </summary>
    public void addElement(SimpleGUIElement elem, bool receiveEvents = false) {
        this.setElementLayer(elem);

        if (receiveEvents == false) {
            this.listElementsToAdd.Add(elem);
        } else {
            this.listEventElementsToAdd.Add(elem);
        }        
    }

    /// <summary>
    /// A guiLayer of -1 or less leaves the object's layer alone. In controller mode, in NONE mode,
    /// or whenever a controller is present, elements flagged hiddenIfController move to
    /// MyGameMgr.LAYER_HIDDEN, which mouse clicks also skip. Otherwise the layer is guiBaseLayer +
    /// guiLayer; guiLayer 2 with base 28 gives 30.
    /// </summary>
    protected void setElementLayer(SimpleGUIElement elem) {
        if (elem.guiLayer > -1) {
            if (InputHandler.inputMode == InputHandler.InputMode.CONTROLLER || InputHandler.inputMode == InputHandler.InputMode.NONE || InputHandler.hasController) {
                if (elem.hiddenIfController) {
                    elem.gameObject.layer = MyGameMgr.LAYER_HIDDEN;
                } else {
                    elem.gameObject.layer = (this.guiBaseLayer + elem.guiLayer);
                }
            } else {
                elem.gameObject.layer = (this.guiBaseLayer + elem.guiLayer);
            }
        }
    }


    /// <summary>
    /// Duplicates are ignored. The event list is re-sorted by descending guiLayer on every event
    /// add; List.Sort is not stable, so the order among equal layers is not guaranteed.
    /// </summary>
    protected void doAddElement(SimpleGUIElement elem, bool receiveEvents) {
        this.setElementLayer(elem);

        if (! this.listAllElements.Contains(elem)) {
            this.listAllElements.Add(elem);
        }

        if (receiveEvents) {
            if (! this.listEventElements.Contains(elem)) {
                this.listEventElements.Add(elem);
            }
            this.listEventElements.Sort(delegate(SimpleGUIElement p1, SimpleGUIElement p2) {
                return p2.guiLayer.CompareTo(p1.guiLayer);
            });
        }
    }

    /// <summary>
    /// Swipe elements are kept apart from listAllElements, so tag show and hide calls reach them
    /// only if they are also registered through addElement.
    /// </summary>
    public void addSwipeEventElement(SimpleGUIElement elem) {
        if (!this.listSwipeEventElements.Contains(elem)) {
            this.listSwipeEventElements.Add(elem);
        }
        this.listSwipeEventElements.Sort(delegate(SimpleGUIElement p1, SimpleGUIElement p2) {
            return p2.guiLayer.CompareTo(p1.guiLayer);
        });
    }


	// Update is called once per frame
	void LateUpdate () {
        // Real time since the previous LateUpdate, independent of timeScale.
        this.timeDeltaReal = Time.realtimeSinceStartup - this.timeLastUpdate;
        this.timeLastUpdate = Time.realtimeSinceStartup;
        this.frameCount++;

        // add in freshly created or temporarily loaded elements
        // because we may be adding in some new event elements, call this first so that they can recive these events
		if (this.listElementsToAdd.Count > 0) {
			foreach (SimpleGUIElement elem in this.listElementsToAdd) {
				this.doAddElement(elem, false);
			}
			this.listElementsToAdd.Clear();
		}
        // Event elements are flushed after plain ones; an element queued in both lists still
        // appears in listAllElements once.
        if (this.listEventElementsToAdd.Count > 0) {
            foreach (SimpleGUIElement elem in this.listEventElementsToAdd) {
                this.doAddElement(elem, true);
            }
            this.listEventElementsToAdd.Clear();
        }

        // wait for a couple frames to hear back from game manager
        if (this.frameCount == 2) {
            // frameCount 1 and 3 return early, 2 configures visibility and returns, and input runs
            // from frame 4. The delta is held at 0 and the clock reset, so the first processed
            // frame measures only one frame.
            this.timeDeltaReal = 0.0f;
            this.timeLastUpdate = Time.realtimeSinceStartup;
            this.configuGuiElements();
            return;
        } else if (this.frameCount < 4) {
            this.timeDeltaReal = 0.0f;
            this.timeLastUpdate = Time.realtimeSinceStartup;
            return;
        }

        // call input handler's update (it will call the method to process touches and controller)
        this.inputHandler.onUpdate();

    }

    // if seomthing needs to block input events
    // may not be needed with Ray-based currently
    public void notifyEventConsumed(int fingerId) {
        // Forwards the finger id to InputHandler.consume.
        this.inputHandler.consume(fingerId);
    }

    /// <summary>
    /// Runs after tag-based shows; every listener gets each tag in order.
    /// </summary>
    protected void notifyListenersShowTag(string guiTag) {
        foreach (SimpleGUIListener listener in this.listeners) {
            listener.onShowTag(guiTag);
        }
    }

    /// <summary>
    /// Calls show or hide with immediate set, according to each element's current isEnabled, so
    /// every element's visuals match its flag after the startup frames.
    /// </summary>
    void configuGuiElements() {
        foreach (SimpleGUIElement elem in this.listAllElements) {
            if (elem.isEnabled) {
                elem.show(true);
            } else {
                elem.hide(true);
            }
        }
        foreach (SimpleGUIElement elem in this.listAllElements) {
            if (elem.isContainer()) {
            }
        }
    }

    public void showElementsWithTag(string guiTag) {
        // Uses the animated, non-immediate show.
        this.showElementsWithTag(guiTag, false);
    }
    /// <summary>
    /// Only top-level elements, those with no parent, whose Unity tag matches are shown; elements
    /// already enabled are left alone. Listeners are told about the tag even if nothing changed.
    /// </summary>
    public void showElementsWithTag(string guiTag, bool immediate) {
        foreach (SimpleGUIElement elem in this.listAllElements) {
            if (elem.getParent() == null) {                                             // skip sub-elements
                if (elem.tag == guiTag) {
                    if (!elem.isEnabled) { 
                        elem.show(immediate);
                    }
                }
            }
        }
        this.notifyListenersShowTag(guiTag);
    }
    /// <summary>
    /// Unlike the show methods, this also reaches sub-elements, always hides non-immediately, and
    /// does not notify listeners.
    /// </summary>
    public void hideElementsWithTag(string guiTag) {
        foreach (SimpleGUIElement elem in this.listAllElements) {
            if (elem.tag == guiTag) {
                if (elem.isEnabled) {
                    elem.hide(false);
                }
            }
        }
    }
    public void hideAllElements() {
        this.hideAllElements(false);
    }
    /// <summary>
    /// Touches only enabled elements, including sub-elements.
    /// </summary>
    public void hideAllElements(bool immediate) {
        foreach (SimpleGUIElement elem in this.listAllElements) {
            if (elem.isEnabled) {
                elem.hide(immediate);
            }
        }
    }
    /// <summary>
    /// Convenience form that wraps two tags in a list.
    /// </summary>
    public void showOnlyElementsWithTags(string tag1, string tag2) {
        List<string> tags = new List<string>();
        tags.Add(tag1);
        tags.Add(tag2);
        this.showOnlyElementsWithTags(tags);
    }
    /// <summary>
    /// Shows top-level elements whose tag is in the list and hides the other top-level ones;
    /// sub-elements are untouched. Listeners get one call per list entry, so a duplicated tag is
    /// announced twice.
    /// </summary>
    public void showOnlyElementsWithTags(List<string> tags) {
        foreach (SimpleGUIElement elem in this.listAllElements) {
            if (elem.getParent() == null) {                                             // skip sub-elements
                if (tags.Contains(elem.tag)) {
                    if (!elem.isEnabled) {
                        elem.show(false);
                    }
                } else {
                    if (elem.isEnabled) {
                        elem.hide(false);
                    }
                }
            }
        }
        foreach (string tag in tags) {
            this.notifyListenersShowTag(tag);
        }
    }
    public void showOnlyElementsWithTag(string guiTag) {
        this.showOnlyElementsWithTag(guiTag, false);
    }
    /// <summary>
    /// Single-tag form of showOnlyElementsWithTags, with a choice of immediate switching.
    /// </summary>
    public void showOnlyElementsWithTag(string guiTag, bool immediate) {
        foreach (SimpleGUIElement elem in this.listAllElements) {
            if (elem.getParent() == null) {                                             // skip sub-elements
                if (elem.tag == guiTag) {
                    if (!elem.isEnabled) {
                        elem.show(immediate);
                    }
                } else {
                    if (elem.isEnabled) {
                        elem.hide(immediate);
                    }
                }
            }
        }
        this.notifyListenersShowTag(guiTag);
    }
    /// <summary>
    /// Checks every registered element, sub-elements included. Elements in the list that were never
    /// registered are not shown.
    /// </summary>
    public void showOnlyElements(List<SimpleGUIElement> listElements) {
        foreach (SimpleGUIElement elem in this.listAllElements) {
            if (listElements.Contains(elem)) {
                if (!elem.isEnabled) {
                    elem.show(false);
                }
            } else {
                if (elem.isEnabled) {
                    elem.hide(false);
                }
            }
        }
    }
    /// <summary>
    /// Works on the given array directly, registered or not; a null entry throws.
    /// </summary>
    public void showElements(SimpleGUIElement[] elements) {
        for (int i = 0; i < elements.Length; i++) {
            if (!elements[i].isEnabled) {
                elements[i].show(false);
            }
        }
    }

    /// <summary>
    /// Like showElements, acts only on the passed array and skips elements already hidden.
    /// </summary>
    public void hideElements(SimpleGUIElement[] elements) {
        for (int i = 0; i < elements.Length; i++) {
            if (elements[i].isEnabled) {
                elements[i].hide(false);
            }
        }
    }

    public bool isModalState() {
        return this.isModal;
    }
	/// <summary>
	/// Copies the list, so later changes to the caller's list have no effect. Modal mode turns on
	/// even for an empty list, which then blocks all element events.
	/// </summary>
	public void setModalElements(List<SimpleGUIElement> list) {
		this.listElementsModal.Clear();
		foreach (SimpleGUIElement elem in list) {
			this.listElementsModal.Add(elem);
		}
		this.isModal = true;
	}
	/// <summary>
	/// Membership test by reference through List.Contains; it is true even while modal mode is off.
	/// </summary>
	public bool isModalElement(SimpleGUIElement elem) {
		if (this.listElementsModal.Contains(elem)) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Turns modal mode off and forgets the modal elements, so every enabled element receives
	/// events again.
	/// </summary>
	public void clearModal() {
		this.isModal = false;
		this.listElementsModal.Clear();
	}

    /// <summary>
    /// Runs a per-finger state machine. Began, Moved and Stationary either hit-test a free finger
    /// or update its held element. Ended and Canceled first try a swipe, then release, tap or
    /// deactivate. uiTouchElem[fingerId] is the state, and every path that ends contact sets it
    /// back to null.
    /// </summary>
    public void ProcessTouch(Vector2 pos, TouchPhase phase, int fingerId, int tapCount, Vector2 posDelta, float pressure, float maxPressure) {
        // Only start and end phases go into the history, so calcSwipeEvent can pair a lift with
        // its press.
        if (phase == TouchPhase.Began || phase == TouchPhase.Canceled || phase == TouchPhase.Ended) {
            this.saveInputEvent(fingerId, pos, phase);
        }
        if (phase == TouchPhase.Began || phase == TouchPhase.Moved || phase == TouchPhase.Stationary) {
            // A finger holding nothing is hit-tested on Moved and Stationary too, so sliding onto
            // an element from outside activates it.
            if (this.uiTouchElem[fingerId] == null) {                              // probably newly pressed

                // handle touch down
                foreach (SimpleGUIElement elem in this.listEventElements) {
                    // The element must be enabled, active in the hierarchy and, while modal, in
                    // the modal list. The first hit in descending guiLayer order wins.
                    if (elem.isEnabled && elem.gameObject.activeInHierarchy) {
                        if (!this.isModal || this.listElementsModal.Contains(elem)) {
                            if (elem.isInBounds(pos, fingerId)) {
                                    this.uiTouchElem[fingerId] = elem;
                                if (elem.effectActivated != null) {
                                    elem.effectActivated.execute(elem);
                                }
                                elem.processActivated(pos, fingerId);
                                this.evtBoundsCount++;
                                break;
                            }
                        }
                    }
                }
            } else {
                // While the finger stays inside its held element, it keeps getting continued
                // events.
                if (this.uiTouchElem[fingerId].isInBounds(pos, fingerId)) {

                    // moved event
                    if (this.uiTouchElem[fingerId].isEnabled && this.uiTouchElem[fingerId].gameObject.activeInHierarchy) {
                        this.uiTouchElem[fingerId].processActiveContinued(pos, posDelta, fingerId);
                        // Pressure counts only on devices reporting a maxPressure of at least 2;
                        // pressure 1.5 of 2.0 gives 0.75, which passes 0.7. It must stay held for
                        // more than 0.25 real seconds, fires at most once per second, and dropping
                        // below the threshold resets the accumulation.
                        if (maxPressure >= 2.0f) {
                            if ((pressure / maxPressure) >= 0.7f) {
                                this.timePressureApplied += this.timeDeltaReal;
                                if (this.timePressureApplied > 0.25f && (Time.realtimeSinceStartup - this.timeLastPressureEvent) > 1.0f) {
                                    this.uiTouchElem[fingerId].processPressure(pos, fingerId);
                                    this.timeLastPressureEvent = Time.realtimeSinceStartup;
                                    this.timePressureApplied = 0.0f;
                                }
                            } else {
                                this.timePressureApplied = 0.0f;
                            }
                        }
                        this.evtBoundsCount++;
                    }
                } else {                                                            // if we've dragged out of the bounds of the element        

                    // Dragging out deactivates without a release and frees the finger, so sliding
                    // back onto the element re-activates it through a fresh hit test.
                    if (this.uiTouchElem[fingerId].effectDeactivated != null) {
                        this.uiTouchElem[fingerId].effectDeactivated.execute(this.uiTouchElem[fingerId]);
                    }
                    this.uiTouchElem[fingerId].processDeactivated(pos, fingerId);
                    this.uiTouchElem[fingerId] = null;
                }
            }
        } else if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled) {          // when we let go of the touch event and there's an element, then send released event
            // A swipe that some element accepts replaces the release: the held element is only
            // deactivated.
            if (calcSwipeEvent(fingerId)) {

                // cleared elem for swipe event consumption
                if (this.uiTouchElem[fingerId] != null) {

                    if (this.uiTouchElem[fingerId].effectDeactivated != null) {
                        this.uiTouchElem[fingerId].effectDeactivated.execute(this.uiTouchElem[fingerId]);
                    }
                    this.uiTouchElem[fingerId].processDeactivated(pos, fingerId);

                    this.uiTouchElem[fingerId] = null;
                }

            } else {
                if (this.uiTouchElem[fingerId] != null) {

                    // A lift inside the element gives deactivated, then released, then a tap
                    // check, in that order.
                    if (this.uiTouchElem[fingerId].isInBounds(pos, fingerId)) {
                        if (this.uiTouchElem[fingerId].effectDeactivated != null) {
                            this.uiTouchElem[fingerId].effectDeactivated.execute(this.uiTouchElem[fingerId]);
                        }
                        this.uiTouchElem[fingerId].processDeactivated(pos, fingerId);
                        if (this.uiTouchElem[fingerId].effectReleased != null) {
                            this.uiTouchElem[fingerId].effectReleased.execute(this.uiTouchElem[fingerId]);
                        }
                        this.uiTouchElem[fingerId].processReleased(pos, fingerId);

                        if (tapCount == 1) {
                            // we're on mobile and looking for quick taps, not long presses
                            if (Application.platform == RuntimePlatform.Android) {
                                // On Android a single tap also needs a Began event less than 0.25
                                // seconds old in scaled Time.time; a longer press still gets a
                                // release but no tap.
                                if (this.dictInputEvent.TryGetValue(fingerId, out this.scratchEventList)) {
                                    foreach (InputEvent evt in this.scratchEventList) {
                                        // only process if we did a quick tap
                                        if (evt.phase == TouchPhase.Began && (Time.time - evt.time) < 0.25f) {
                                            this.uiTouchElem[fingerId].processSingleTap(pos, fingerId);
                                            break;
                                        }
                                    }
                                }
                            } else {
                                this.uiTouchElem[fingerId].processSingleTap(pos, fingerId);
                            }

                        } else if (tapCount == 2) {
                            // Double taps rely on the platform's tapCount alone, with no timing
                            // check here.
                            this.uiTouchElem[fingerId].processDoubleTap(pos, fingerId);
                        }
                        this.evtBoundsCount++;
                    } else {                                                        // did not hit in bounds
                        // A lift outside the held element only deactivates it.
                        if (this.uiTouchElem[fingerId].effectDeactivated != null) {
                            this.uiTouchElem[fingerId].effectDeactivated.execute(this.uiTouchElem[fingerId]);
                        }
                        this.uiTouchElem[fingerId].processDeactivated(pos, fingerId);
                    }
                    // Frees the finger in both branches, so the next Began starts a new hit test.
                    this.uiTouchElem[fingerId] = null;
                }
            }
        }
    }

    /// <summary>
    /// Creates a finger's list on its first event and inserts at index 0, so the newest event comes
    /// first. Lists are never removed, only pruned.
    /// </summary>
    protected void saveInputEvent(int fingerId, Vector2 pos, TouchPhase phase) {
        if (!this.dictInputEvent.TryGetValue(fingerId, out this.scratchEventList)) {
            this.scratchEventList = new List<InputEvent>();
            this.dictInputEvent.Add(fingerId, this.scratchEventList);
        }
        this.scratchEventList.Insert(0, new InputEvent(pos, phase));

    }

    /// <summary>
    /// The lookup would throw without history, but ProcessTouch saves the Ended or Canceled event
    /// before calling, so an entry exists. After pruning, index 0 is that end event and index 1 the
    /// one before it. Swipe candidates are asked from the highest layer down, and the first to
    /// return true consumes the lift.
    /// </summary>
    protected bool calcSwipeEvent(int fingerId) {
        this.scratchEventList = this.dictInputEvent[fingerId];

        // clear out any old events
        this.scratchEventList.RemoveAll(SimpleGUI.isOldEvent);

        // process the events
        if (this.scratchEventList.Count >= 2) {
            // we need the beginning event which should be the second entry in the list

            InputEvent evt = this.scratchEventList[1];
            // Only a direct press and lift within two seconds qualifies. For example, Began at
            // 10.0 and Ended at 10.4 leave [Ended, Began], and the swipe runs from the Began
            // position to the Ended position.
            if (evt.phase == TouchPhase.Began) {
                foreach (SimpleGUIElement elem in this.listSwipeEventElements) {
                    if (elem.isEnabled) {
                        if (elem.processSwipe(this.scratchEventList[1].pos, this.scratchEventList[0].pos)) {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// An event is old once it is more than two seconds behind the current scaled Time.time.
    /// </summary>
    private static bool isOldEvent(InputEvent e) {
        if (e.time < (Time.time - 2.0f)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Re-applies every element's layer, so hiddenIfController elements hide or reappear when the
    /// controller state changes.
    /// </summary>
    public void onControllerChange(InputHandler.InputControllerLevel controllerLevel) {
        Debug.Log("OnControllerChange");
        foreach (SimpleGUIElement elem in this.listAllElements) {
            this.setElementLayer(elem);
        }
    }
    public void processTouchButtonSpecial() {
        // Runs only in the Editor or on Android, where Unity reports the Android back button as
        // Escape.
        if ((Application.isEditor || Application.platform == RuntimePlatform.Android)) {
            if (Input.GetKeyDown(KeyCode.Escape)) {

                //Reverse order for back button since overlay is usually whats needed
                foreach (SimpleGUIElement elem in this.listEventElements) {
                    // Walks from the highest guiLayer down and stops at the first element that
                    // reports the back press handled.
                    if (elem.isEnabled) {
                        if (!this.isModal || this.listElementsModal.Contains(elem)) {
                            if (elem.processTouchButtonSpecial(InputHandler.TouchButtonSpecial.Back)) break;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Every enabled, modal-permitted element in both the event and swipe lists gets
    /// processController on each call, without any hit test.
    /// </summary>
    public void processController() {
        foreach (SimpleGUIElement elem in this.listEventElements) {
            if (elem.isEnabled) {
                if (!this.isModal || this.listElementsModal.Contains(elem)) {
                    elem.processController();
                }
            }
        }
        foreach (SimpleGUIElement elem in this.listSwipeEventElements) {
            if (elem.isEnabled) {
                if (!this.isModal || this.listElementsModal.Contains(elem)) {
                    elem.processController();
                }
            }
        }
    }
    /// <summary>
    /// Runs a left-button state machine like ProcessTouch, using 0 as the id, plus hover enter and
    /// leave effects and a per-call broadcast to every element.
    /// </summary>
    public void processMouseAndKey() {
        this.pos = Input.mousePosition;
        // Movement since the previous call, which continued presses use as their drag delta.
        this.posDelta = this.pos - this.lastMousePos;
        this.lastMousePos = pos;

        // gather a list of the enabled gui elements
        this.listEventsElementsEnabled.Clear();
        foreach (SimpleGUIElement elem in this.listEventElements) {
            if (elem.isEnabled) {
                this.listEventsElementsEnabled.Add(elem);
            }
        }

        // check mouse events
        if (Input.GetMouseButtonDown(0) && this.uiMouseElem == null) {                               // mouse button clicked

            // Elements on the hidden layer cannot be clicked. A hit returns at once, so the hover,
            // release and broadcast steps are skipped for that call.
            foreach (SimpleGUIElement elem in this.listEventsElementsEnabled) {
                if (elem.gameObject.layer != MyGameMgr.LAYER_HIDDEN) {
                    if (!this.isModal || this.listElementsModal.Contains(elem)) {
                        if (elem.isInBounds(pos, 0)) {
                            this.uiMouseElem = elem;
                            if (elem.effectActivated != null) {
                                elem.effectActivated.execute(elem);
                            }
                            elem.processActivated(pos, 0);
                            this.timeMouseActivate = Time.realtimeSinceStartup;
                            return;
                        }
                    }
                }
            }
        } 
        // While the button is held, a drag inside continues the press and a drag outside
        // deactivates it and frees the mouse.
        if (Input.GetMouseButton(0)) {
            if (this.uiMouseElem != null) {
                if (this.uiMouseElem.isInBounds(pos, 0)) {
                    this.uiMouseElem.processActiveContinued(this.pos, this.posDelta, 0);
                } else {
                    if (this.uiMouseElem.effectDeactivated != null) {
                        this.uiMouseElem.effectDeactivated.execute(this.uiMouseElem);
                    }
                    this.uiMouseElem.processDeactivated(pos, 0);
                    this.uiMouseElem = null;
                }
            }
        } else {

            // Hover is tracked only while the button is up. With overlapping elements the first one
            // in the list that contains the pointer, the topmost layer, ends as elemMouseOver.
            foreach (SimpleGUIElement elem2 in this.listEventsElementsEnabled) {
                if (!isModal || this.listElementsModal.Contains(elem2)) {
                    if (elem2.isInBounds(pos, 0)) {
                        if (this.elemMouseOver != elem2) {
                            if (elem2.effectMouseEnter != null) {
                                elem2.effectMouseEnter.execute(elem2);
                            }
                            if (this.elemMouseOver != null && this.elemMouseOver.effectMouseLeave != null) {
                                this.elemMouseOver.effectMouseLeave.execute(this.elemMouseOver);
                            }
                            this.elemMouseOver = elem2;
                        }
                        break;
                    }
                }
            }
        }
        // Runs on every call, even while the button is held, so hover clears as soon as the
        // pointer leaves the element.
        if (this.elemMouseOver != null && !this.elemMouseOver.isInBounds(pos, 0)) {
            if (this.elemMouseOver.effectMouseLeave != null) {
                this.elemMouseOver.effectMouseLeave.execute(this.elemMouseOver);
            }
            this.elemMouseOver = null;
        }

        // A release inside gives deactivated and released, plus a single tap if it came within 0.3
        // seconds: pressed at 5.00 and released at 5.25 taps, released at 5.40 does not. A release
        // outside only deactivates.
        if (Input.GetMouseButtonUp(0) && this.uiMouseElem != null) {

            if (this.uiMouseElem.isInBounds(pos, 0)) {
                if (this.uiMouseElem.effectDeactivated != null) {
                    this.uiMouseElem.effectDeactivated.execute(this.uiMouseElem);
                }
                this.uiMouseElem.processDeactivated(pos, 0);

                if (this.uiMouseElem.effectReleased != null) {
                    this.uiMouseElem.effectReleased.execute(this.uiMouseElem);
                }
                this.uiMouseElem.processReleased(pos, 0);

                // process single tap if quick click and release
                if (Time.realtimeSinceStartup - this.timeMouseActivate < 0.3f) {
                    this.uiMouseElem.processSingleTap(pos, 0);
                }

            } else {
                if (this.uiMouseElem.effectDeactivated != null) {
                    this.uiMouseElem.effectDeactivated.execute(this.uiMouseElem);
                }
                this.uiMouseElem.processDeactivated(pos, 0);
            }
            this.uiMouseElem = null;

        }

        // send mouse and key events to every gui element
        foreach (SimpleGUIElement elem in this.listEventsElementsEnabled) {
            // Every enabled event element permitted by modal mode gets the per-call mouse-and-key
            // call, whether or not the pointer is over it.
            if (!this.isModal || this.listElementsModal.Contains(elem)) {
                elem.processMouseAndKey();
            }
        }
        foreach (SimpleGUIElement elem in this.listSwipeEventElements) {
            // Swipe elements are not in the enabled snapshot, so their enabled flag is checked
            // here.
            if (elem.isEnabled) {
                if (!this.isModal || this.listElementsModal.Contains(elem)) {
                    elem.processMouseAndKey();
                }
            }
        }
    }

}
