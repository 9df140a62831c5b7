/*
 * Routes each frame's input to callbacks. One InputHandler instance holds the delegates, and its
 * onUpdate polls InControl for a connected controller and clears the per-finger consumed flags. It
 * then branches on the static inputMode: real touches or mouse-simulated touches are fanned out to
 * every touch handler, followed by the special-button and controller callbacks, or only the
 * mouse-and-key callback runs. init picks inputMode from the running platform, and onGuiUpdate
 * drives the on-screen keyboard requested through showTouchKeyboard. ControllerInputInfo wraps one
 * named Unity input with range remapping, 0.5 thresholds and a once-per-frame consume flag.
 * ControllerInputInControl answers the same queries from InControl's active device.
 */
using UnityEngine;
using System.Collections.Generic;
using InControl;
using KGFUtils.Settings;

// Singleton
public class InputHandler
{
    /// <summary>
    /// Selects which branch of onUpdate runs each frame.
    /// </summary>
    public enum InputMode
    {
        MOUSE_AND_KEY,
        TOUCH,
        TOUCH_SIMULATE,
        CONTROLLER,
        NONE
    };
    
    /// <summary>
    /// Within this class only None and InControl are ever assigned.
    /// </summary>
    public enum InputControllerType
    {
        None,
        
        WindowsXBox,
        AndroidXBox,
        AndroidPS3,
        AndroidGeneric,
        AndroidSamsung,
        ProjectShield,      // android TV console by nvidia
        MogaPocket,         // android
        MogaPro,            // android
        OUYA,               // android TV console
        Gamestick,          // android TV console
        
        IOS,
        
        InControl
    };
    
    /// <summary>
    /// Passed to onControllerChangeHandler; this class sets Full when a controller connects and
    /// None when it is lost.
    /// </summary>
    public enum InputControllerLevel
    {
        None,
        Limited,
        Extended,
        Full
    }
    
    public enum TouchButtonSpecial
    {
        None,
        Home,
        Back
    }
    
    /// <summary>
    /// Stays TOUCH until init runs, and also when init sees a platform it does not list.
    /// </summary>
    public static InputMode inputMode = InputMode.TOUCH;
    public static InputControllerType controllerType;
    public static InputControllerLevel controllerLevel;
    
    /// <summary>
    /// Sizes evtConsumed when an instance is created; consume ignores finger ids at or above this
    /// value.
    /// </summary>
    public static int MAX_TOUCHES = 32;
    /// <summary>
    /// Set by the constructor, so the most recently constructed handler wins.
    /// </summary>
    public static InputHandler instance;
    
    /// <summary>
    /// Order matters: initControllerInput creates an entry for every value from LStickX through
    /// Touchpanel and marks the eight values LStickX..RTrigger as axes, so inserting members shifts
    /// both ranges. BTN_UNDEF is an alias of None (0).
    /// </summary>
    public enum ControllerInput
    {
        None,
        BTN_UNDEF = None,
        LStickX, 
        LStickY, 
        RStickX, 
        RStickY, 
        DpadX, 
        DpadY,
        LTrigger, 
        RTrigger, 
        LBumper,
        RBumper,
        BtnUp,
        BtnDown,
        BtnLeft,
        BtnRight,
        BtnBack,
        BtnStart,
        BtnLStick,
        BtnRStick,
        BtnOther1,
        BtnOther2,
        BtnOther3,
        BtnOther4,
        BtnOther5,
        BtnOther6,
        BtnOther7,
        BtnOther8,
        Touchpanel,
    }
    
    /// <summary>
    /// Every touch event, real or simulated, is passed to each handler here in list order.
    /// </summary>
    public List<ProcessTouchHandler> listTouchHandlers;
    /// <summary>
    /// Invoked once before each touch event is fanned out to listTouchHandlers.
    /// </summary>
    public ResetEventBoundsCountHandler resetEventBoundsHandler;
    public ProcessControllerHandler processControllerHandler;
    public ProcessTouchButtonSpecialHandler processTouchSpecialHandler;
    public ProcessMouseAndKeyHandler processMouseAndKeyHandler;
    
    public OnControllerChange onControllerChangeHandler;
    
    
    /// <summary>
    /// Starts as a no-op; nothing in this class invokes it.
    /// </summary>
    public ProcessGlobalPause processGlobalPause;
    
    // 
    // TOUCH_SIMULATE stuff
    //
    protected bool mouseLeftDown = false;
    /// <summary>
    /// Both drag branches share lastPosMouse to compute their deltas.
    /// </summary>
    protected bool mouseRightDown = false;
    protected Vector2 lastPosMouse;
    protected Vector2 mouseLeftDownPos;
    /// <summary>
    /// Press time of the left button, used to decide whether the release counts as a tap.
    /// </summary>
    protected float timeMouseDown;
    
    /// <summary>
    /// Indexed by finger id and cleared at the start of every onUpdate.
    /// </summary>
    protected bool[] evtConsumed = new bool[MAX_TOUCHES];
    
    // for the keyboard
    protected string keyInput;
    /// <summary>
    /// Records a keyboard request; the keyboard itself is opened on the next onGuiUpdate.
    /// </summary>
    protected bool needShow = false; // need to open the keyboard
    protected string keyTextShow = string.Empty; // text to show when opening the keyboard
    protected TouchScreenKeyboard keyboard;
    protected KeyboardInputHandler keyboardHandler;
    
    
    /// <summary>
    /// touchCount and touch are reused scratch values for the TOUCH branch of onUpdate.
    /// </summary>
    protected int touchCount = 0;
    protected Touch touch;
    
    
    //
    // controller/joystick input map
    //
    public Dictionary<ControllerInput, ControllerInputInfo> mapControllerInput = new Dictionary<ControllerInput, ControllerInputInfo>();
    /// <summary>
    /// Static, so checkForController reacts only to connect and disconnect transitions, not to
    /// every frame.
    /// </summary>
    public static bool hasController;

    /// <summary>
    /// Every delegate gets a no-op default before checkForController runs. A controller present at
    /// construction therefore reaches the logging default rather than a null delegate, and later
    /// callers can replace any handler without null checks.
    /// </summary>
    public InputHandler ()
    {
        instance = this;
        listTouchHandlers = new List<ProcessTouchHandler>();
        processControllerHandler = new ProcessControllerHandler(doNothing);
        processMouseAndKeyHandler = new ProcessMouseAndKeyHandler(doNothing);
        processTouchSpecialHandler = new ProcessTouchButtonSpecialHandler(doNothing);
        resetEventBoundsHandler = new ResetEventBoundsCountHandler(doNothing);
        onControllerChangeHandler = new OnControllerChange(doNothingControllerLevel);
        
        processGlobalPause = new ProcessGlobalPause(doNothing);
        
        checkForController();
    }
    
    /// <summary>
    /// Static and independent of the instance. In the editor it always chooses TOUCH_SIMULATE
    /// whatever the target platform; mobile players get TOUCH and desktop players MOUSE_AND_KEY.
    /// </summary>
    public static void init()
    {
        if ( Application.isEditor )
        {
            Debug.Log("App platform: " + Application.platform);
            inputMode = InputMode.TOUCH_SIMULATE;
        }
        else if ( Application.platform == RuntimePlatform.IPhonePlayer )
            inputMode = InputMode.TOUCH;

        else if ( Application.platform == RuntimePlatform.Android )
            inputMode = InputMode.TOUCH;
        else if ( Application.platform == RuntimePlatform.WindowsPlayer )
            inputMode = InputMode.MOUSE_AND_KEY;
        else if ( Application.platform == RuntimePlatform.OSXPlayer )
            inputMode = InputMode.MOUSE_AND_KEY;
        else if ( Application.platform == RuntimePlatform.LinuxPlayer )
            inputMode = InputMode.MOUSE_AND_KEY;
        
        MonoBehaviour.print("Input mode: " + inputMode);
    }
    
    
    //
    // no callbacks
    //
    
    protected void doNothing ()
    {
        // do nothing
    }
    
    /// <summary>
    /// Default onControllerChangeHandler; it only logs the new level.
    /// </summary>
    protected void doNothingControllerLevel( InputControllerLevel currentControllerLevel )
    {
        Debug.Log("Controller change detected: " + currentControllerLevel);
    }
    
    
    /// <summary>
    /// Runs on each controller connect. It replaces the whole map with fresh
    /// ControllerInputInControl entries for every value except None, so no consume or interval
    /// state carries over from a previous connection.
    /// </summary>
    protected void initControllerInput()
    {
        controllerType = InputControllerType.InControl;
        controllerLevel = InputControllerLevel.Full;
        
        // Guarded by a static flag, so only the first connect does any work there.
        ControllerInputInControl.initializeInput();

        mapControllerInput = new Dictionary<ControllerInput, ControllerInputInfo>();
        for( ControllerInput v = ControllerInput.LStickX; v <= ControllerInput.Touchpanel; v++ )
        {
            mapControllerInput[v] = new ControllerInputInControl();
            mapControllerInput[v].initialize(v);
        }
        
        // Only the stick, d-pad and trigger values are flagged as axes; every button stays
        // non-axis.
        for( ControllerInput v = ControllerInput.LStickX; v <= ControllerInput.RTrigger; v++ )
        {
            mapControllerInput[v].isAxis = true;
        }
    }
    /// <summary>
    /// Called at the top of onUpdate before any handler runs, so a consume lasts exactly one frame.
    /// </summary>
    public void clearConsumedFlags()
    {
        for( int i = 0; i < MAX_TOUCHES; i++ )
        {
            evtConsumed[i] = false;
        }
    }
    /// <summary>
    /// Finger ids at or above MAX_TOUCHES are silently not recorded.
    /// </summary>
    public void consume( int fingerId )
    {
        if( fingerId < MAX_TOUCHES )
        {
            evtConsumed[fingerId] = true;
        }
    }
    /// <summary>
    /// True only if consume was called for this id since the last clearConsumedFlags.
    /// </summary>
    public bool isEventConsumed( int fingerId )
    {
        return evtConsumed[fingerId];
    }
    
    //
    // keyboard stuff
    //
    
    public void showTouchKeyboard (KeyboardInputHandler keyboardHandler, string s)
    {
        // Only stores the request, text and callback; a second call before the next onGuiUpdate
        // replaces both the text and the callback.
        needShow = true;
        keyTextShow = s;
        this.keyboardHandler = keyboardHandler;
    }
    
    /// <summary>
    /// Must keep being called while a keyboard is open, because it polls the keyboard's text and
    /// done state on each call instead of receiving an event.
    /// </summary>
    public void onGuiUpdate ()
    {
        // trigger opening keyboard
        if ( needShow )
        {
            needShow = false;
            
            // Arguments after the type turn autocorrection and multiline off.
            keyboard = TouchScreenKeyboard.Open(keyTextShow, TouchScreenKeyboardType.Default, false, false);
        }
        
        if ( keyboard != null )
        {
            keyInput = keyboard.text;
            
            // On done the callback receives the final text and the reference is dropped, so later
            // calls stop polling.
            if ( keyboard.done == true )
            {
                keyboardHandler(keyInput);
                keyboard = null;
            }
        }
    }
    
    
    //
    // controller/joystick should be handled here.
    //
    protected bool detectController()
    {
        // No active device means no controller.
        if ( InputManager.ActiveDevice == InputDevice.Null )
        {
            return false;
        }

        // An unrecognised device is rejected only in the editor; in a build any non-null device
        // counts as a controller.
        if ( !InputManager.ActiveDevice.IsKnown )
        {
            if ( Application.isEditor )
            {
                return false;
            }
        }

        return true;
    }
    
    /// <summary>
    /// Called from the constructor and at the start of every onUpdate. onControllerChange fires
    /// once per connect or disconnect, not on every frame.
    /// </summary>
    public void checkForController()
    {
        if( detectController() )
        {
            if( !hasController )
            {
                hasController = true;
                
                onControllerChange();
            }
        }
        else
        {
            if( hasController)
            {
                hasController = false;
                // controllerType is reset here; controllerLevel and the map are reset in
                // onControllerChange.
                controllerType = InputControllerType.None;
                
                onControllerChange();
            }
        }
    }
    /// <summary>
    /// On connect it rebuilds the map at level Full. On disconnect it sets level None and empties
    /// the map, so the per-frame resetConsume loops iterate nothing. The handler is told the new
    /// level in both cases.
    /// </summary>
    protected void onControllerChange()
    {
        if( hasController )
        {
            initControllerInput();
        }
        else
        {
            controllerLevel = InputControllerLevel.None;
            mapControllerInput.Clear();
        }
        
        onControllerChangeHandler( controllerLevel );
    }
    
    
    /// <summary>
    /// The controller check runs first so the map matches the current device, and consumed flags
    /// are cleared before any touch handler can set them.
    /// </summary>
    public void onUpdate()
    {
        checkForController();
        
        clearConsumedFlags();
        
        if( inputMode == InputMode.TOUCH )
        {
            touchCount = Input.touchCount;
            
            if ( touchCount > 0 )
            {
                // Each touch gets its own bounds reset followed by a call to every handler, in the
                // order Unity reports the touches.
                for( int i = 0; i < touchCount; i++ )
                {
                    touch = Input.GetTouch(i);
                    
                    resetEventBoundsHandler();
                    foreach( ProcessTouchHandler func in listTouchHandlers )
                    {
                        func(touch.position, touch.phase, touch.fingerId, touch.tapCount, 
                            touch.deltaPosition, touch.pressure, touch.maximumPossiblePressure );
                    }
                }
            }

            // Runs every TOUCH frame, including frames with no touches.
            processTouchSpecialHandler();
            
            // handle controller this way on information changes through time on the same update
            if( hasController )
            {
                // Re-arms getButtonDownConsume on every entry, so a press can be consumed again
                // this frame.
                foreach( KeyValuePair<ControllerInput, ControllerInputInfo> pair in mapControllerInput )
                {
                    pair.Value.resetConsume();
                }
                
                processControllerHandler();
            }
        }
        else if( inputMode == InputMode.CONTROLLER )
        {
            // we will check, but not process touches here since we know
            // these will be only used in android TV
            //
            if ( Application.platform == RuntimePlatform.Android )
            {
                // for controller this will be just Go Back
                processTouchSpecialHandler();
            }
            
            //handle controller this way on information changes through time on the same update
            foreach( KeyValuePair<ControllerInput, ControllerInputInfo> pair in mapControllerInput )
            {
                // No hasController guard here; with no controller the map is empty and only
                // processControllerHandler runs.
                pair.Value.resetConsume();
            }
            
            processControllerHandler();
        }
        else if( inputMode == InputMode.TOUCH_SIMULATE )
        {
            // These become the pressure and maximum-pressure arguments; holding E in the editor
            // reports pressure 3 out of 6.
            float factorForPressure = 1.0f;
            float maxPressure = 1.0f;
            
            if ( Application.isEditor && Input.GetKey(KeyCode.E) )
            {
                factorForPressure = 3.0f;
                maxPressure = 6.0f;
            }
            
            
            // Left drag reports finger 1 moving. Example: the mouse moves from (100,200) to
            // (110,195), giving a delta of (10,-5) measured from the previous frame's position.
            if ( mouseLeftDown )
            {
                // drag
                Vector2 nowMouse = Input.mousePosition;
                Vector2 delta = nowMouse - lastPosMouse;
                
                lastPosMouse = Input.mousePosition;
                
                resetEventBoundsHandler();
                foreach( ProcessTouchHandler func in listTouchHandlers )
                {
                    func(Input.mousePosition, TouchPhase.Moved,  
                        1, 0, delta, factorForPressure, maxPressure );
                }
                
            }
            
            // Right drag emits the same move for fingers 1 and 2 to mimic a two-finger gesture. If
            // the left button is also held, the left block has already advanced lastPosMouse, so
            // this delta is zero.
            if ( mouseRightDown )
            {
                // drag
                Vector2 nowMouse = Input.mousePosition;
                Vector2 delta = nowMouse - lastPosMouse;
                
                lastPosMouse = Input.mousePosition;
                
                resetEventBoundsHandler();
                foreach( ProcessTouchHandler func in listTouchHandlers )
                {
                    func(Input.mousePosition, TouchPhase.Moved,  
                        1, 0, delta, factorForPressure, maxPressure );
                    
                    func(Input.mousePosition, TouchPhase.Moved,  
                        2, 0, delta, factorForPressure, maxPressure );
                }
                
            }
            
            // The else-if chain handles only one button transition per frame, in priority order:
            // left down, left up, right down, right up, middle down.
            if ( Input.GetMouseButtonDown(0) )
            {
                
                lastPosMouse = Input.mousePosition;
                mouseLeftDownPos = Input.mousePosition;
                
                mouseLeftDown = true;

                timeMouseDown = Time.realtimeSinceStartup;
                
                resetEventBoundsHandler();
                foreach( ProcessTouchHandler func in listTouchHandlers )
                {
                    func(Input.mousePosition, TouchPhase.Began, 1, 0, Vector2.zero, factorForPressure, maxPressure );
                }
                
            }
            else if ( Input.GetMouseButtonUp(0) )
            {
                mouseLeftDown = false;

                int tapCount = 0;
                // A release counts as a tap only within 0.3 s of the press and less than 5% of
                // screen height from the press point; on a 1080-pixel-high screen that is under 54
                // pixels.
                if ( Time.realtimeSinceStartup - timeMouseDown < .3f &&
                     Vector2.Distance( mouseLeftDownPos, Input.mousePosition) < Screen.height*.05f )
                {
                    tapCount = 1;
                }

                resetEventBoundsHandler();
                foreach( ProcessTouchHandler func in listTouchHandlers )
                {
                    func(Input.mousePosition, TouchPhase.Ended, 1, tapCount, Vector2.zero, factorForPressure, maxPressure );
                }
            }
            else if ( Input.GetMouseButtonDown(1) )
            {
                // Right press begins fingers 1 and 2 at the same point and starts both drags from
                // here.
                lastPosMouse = Input.mousePosition;
                mouseRightDown = true;

                resetEventBoundsHandler();
                foreach( ProcessTouchHandler func in listTouchHandlers )
                {
                    func(Input.mousePosition, TouchPhase.Began, 1, 0, Vector2.zero, factorForPressure, maxPressure );
                    func(Input.mousePosition, TouchPhase.Began, 2, 0, Vector2.zero, factorForPressure, maxPressure );
                }
            }
            else if ( Input.GetMouseButtonUp(1) )
            {
                // Ends both simulated fingers; no tap is ever reported for the right button.
                mouseRightDown = false;
                
                resetEventBoundsHandler();
                foreach( ProcessTouchHandler func in listTouchHandlers )
                {
                    func(Input.mousePosition, TouchPhase.Ended, 1, 0, Vector2.zero, factorForPressure, maxPressure );
                    func(Input.mousePosition, TouchPhase.Ended, 2, 0, Vector2.zero, factorForPressure, maxPressure );
                }
            }
            else if ( Input.GetMouseButtonDown(2) )
            {
                // A middle click emits Began and then Ended with tapCount 2 in the same frame,
                // simulating a double tap on finger 1.
                resetEventBoundsHandler();
                foreach( ProcessTouchHandler func in listTouchHandlers )
                {
                    func(Input.mousePosition, TouchPhase.Began, 1, 0, Vector2.zero, factorForPressure, maxPressure );
                    func(Input.mousePosition, TouchPhase.Ended, 1, 2, Vector2.zero, factorForPressure, maxPressure );
                }
            }
            
            
            // As in TOUCH mode, the special-button and controller callbacks follow the simulated
            // touches.
            processTouchSpecialHandler();

            // handle controller this way on information changes through time on the same update
            if( hasController )
            {
                foreach( KeyValuePair<ControllerInput, ControllerInputInfo> pair in mapControllerInput )
                {
                    pair.Value.resetConsume();
                }
                
                processControllerHandler();
            }
        }
        else if( inputMode == InputMode.MOUSE_AND_KEY )
        {
            // Only this callback runs in this mode, although checkForController and
            // clearConsumedFlags have already run this frame.
            processMouseAndKeyHandler();
        }
        
    }
}


/// <summary>
/// Base input wrapper that reads Unity's Input Manager through inputName.
/// </summary>
public class ControllerInputInfo
{
    /// <summary>
    /// Seconds between repeated non-zero results from getAxisDiscreteWithInterval while an axis
    /// stays pushed.
    /// </summary>
    public static float AXIS_DISCRETE_INTERVAL = .50f;

    public string inputName;
    public InputHandler.ControllerInput inputID;
    public bool isAxis;
    public bool invert;
    public bool isConsumed;
    
    /// <summary>
    /// When set, mapAxisRange turns -1..1 into 0..1 before any inversion.
    /// </summary>
    public bool remapNegativeToPositiveRange;
    
    /// <summary>
    /// Real time before which getAxisDiscreteWithInterval returns 0 for a held axis.
    /// </summary>
    public float timeNextDiscrete;
    
    // we use a "scratch" value and the lastValue for each 
    // call to getAxis* functions
    //
    protected float lastValue;
    /// <summary>
    /// Holds the raw device value between the read and mapAxisRange.
    /// </summary>
    protected float scratchValue;
    
    // we use a "scratch" and "last" state for each call
    // to getButton* functions
    //
    protected int lastState;
    protected int scratchState;

    
    public ControllerInputInfo ()
    {
    }
    
    
    /// <summary>
    /// The enum name becomes the axis or button name, so the Input.* calls below need an entry with
    /// that exact name in Unity's input settings.
    /// </summary>
    public virtual void initialize( InputHandler.ControllerInput inputType )
    {
        inputName = inputType.ToString();
    }
    
    /// <summary>
    /// Called for every map entry at each onUpdate, re-arming getButtonDownConsume.
    /// </summary>
    public void resetConsume()
    {
        isConsumed = false;
    }
    
    /// <summary>
    /// With remapping, -1, 0 and 1 become 0, 0.5 and 1, and invert negates that to 0..-1. Without
    /// remapping, invert just flips the sign.
    /// </summary>
    protected float mapAxisRange( float f)
    {
        if( remapNegativeToPositiveRange )
        {
            
            if( invert )
            {
                return -0.5f*(f+1.0f);
            }
            else
            {
                return 0.5f*(f+1.0f);
            }
        }
        else
        {
            if( invert )
            {
                return -1.0f * f;
            }
            else
            {
                return f;
            }
        }
    }
    
    public virtual float getAxis()
    {
        return mapAxisRange(Input.GetAxis(inputName));
    }
    
    /// <summary>
    /// The magnitude threshold is 0.5: 0.7 gives 1, -0.6 gives -1, 0.3 gives 0. With
    /// remapNegativeToPositiveRange a centred input maps to 0.5 and therefore reads as 1.
    /// </summary>
    public virtual int getAxisDiscrete()
    {
        lastValue = mapAxisRange(Input.GetAxis(inputName));
        
        if( Mathf.Abs(lastValue) < 0.5f )
        {
            return 0;
        }
        
        if( lastValue >= 0.5f )
        {
            return 1;
        }
        
        return -1;
    }
    
    /// <summary>
    /// Gives key-repeat behaviour. A push at t=10.0 returns 1 and sets the next time to 10.5;
    /// t=10.2 returns 0; t=10.6 returns 1 again. Dropping below 0.5 resets the time so the next
    /// push fires at once.
    /// </summary>
    public virtual int getAxisDiscreteWithInterval()
    {
        lastValue = mapAxisRange(Input.GetAxis(inputName));
        
        if( Mathf.Abs(lastValue) < 0.5f )
        {
            timeNextDiscrete = 0.0f;
            return 0;
        }
        
        if( Time.realtimeSinceStartup > timeNextDiscrete )
        {
            timeNextDiscrete = Time.realtimeSinceStartup + AXIS_DISCRETE_INTERVAL;
            if( lastValue >= 0.5f )
            {
                return 1;
            }
            
            return -1;
        }
        
        return 0;
    }
    
    public virtual bool getButtonDown()
    {
        return Input.GetButtonDown(inputName);
    }
    
    /// <summary>
    /// After one true result, later calls return false until resetConsume runs. Several listeners
    /// in one frame therefore see a single press only once.
    /// </summary>
    public virtual bool getButtonDownConsume()
    {
        if( isConsumed )
        {
            return false;
        }
        
        if( Input.GetButtonDown(inputName) )
        {
            isConsumed = true;
            return true;
        }
        
        return false;
    }
    
    public virtual bool getButtonUp()
    {
        return Input.GetButtonUp(inputName);
    }
    
    public virtual bool getButton()
    {
        return Input.GetButton(inputName);
    }
}

/// <summary>
/// Answers queries from InControl's active device; the choice of control depends on the stored
/// inputType, not on inputName.
/// </summary>
public class ControllerInputInControl : ControllerInputInfo
{
    /// <summary>
    /// Static, so initializeInput does its work once for the whole process.
    /// </summary>
    protected static bool initialized;
    protected InputHandler.ControllerInput inputType;
    
    public ControllerInputInControl () : base()
    {
    }
    
    
    public override void initialize( InputHandler.ControllerInput inputType )
    {
        inputName = inputType.ToString();
        // inputType selects the branch in every query below.
        this.inputType = inputType;
    }

    public static void initializeInput()
    {
        if( initialized )
        {
            return;
        }
        
        initialized = true;
    }
    
    /// <summary>
    /// Only the eight axis values read a device control; any other value yields mapAxisRange(0),
    /// which is 0, or 0.5 when remapping.
    /// </summary>
    public override float getAxis()
    {
        scratchValue = 0.0f;
        
        if( inputType == InputHandler.ControllerInput.LStickX )
        {
            scratchValue = InputManager.ActiveDevice.LeftStickX.Value;
        }
        else if( inputType == InputHandler.ControllerInput.RStickX )
        {
            scratchValue = InputManager.ActiveDevice.RightStickX.Value;
        }
        else if( inputType == InputHandler.ControllerInput.LStickY )
        {
            scratchValue = InputManager.ActiveDevice.LeftStickY.Value;
        }
        else if( inputType == InputHandler.ControllerInput.RStickY )
        {
            scratchValue = InputManager.ActiveDevice.RightStickY.Value;
        }
        else if( inputType == InputHandler.ControllerInput.DpadX )
        {
            scratchValue = InputManager.ActiveDevice.DPadX;
        }
        else if( inputType == InputHandler.ControllerInput.DpadY )
        {
            scratchValue = InputManager.ActiveDevice.DPadY;
        }
        else if( inputType == InputHandler.ControllerInput.LTrigger )
        {
            scratchValue = InputManager.ActiveDevice.LeftTrigger.Value;
        }
        else if( inputType == InputHandler.ControllerInput.RTrigger )
        {
            scratchValue = InputManager.ActiveDevice.RightTrigger.Value;
        }
        
        return mapAxisRange(scratchValue);
    }
    
    /// <summary>
    /// Uses the same 0.5 thresholds as the base class, applied to the device value from getAxis.
    /// </summary>
    public override int getAxisDiscrete()
    {
        // getAxis has already applied mapAxisRange.
        lastValue = getAxis();
        
        if( Mathf.Abs(lastValue) < 0.5f )
        {
            return 0;
        }
        
        if( lastValue >= 0.5f )
        {
            return 1;
        }
        
        return -1;
    }
    
    /// <summary>
    /// Same repeat timing as the base version, applied to the device value from getAxis.
    /// </summary>
    public override int getAxisDiscreteWithInterval()
    {
        lastValue = getAxis();
        
        if( Mathf.Abs(lastValue) < 0.5f )
        {
            timeNextDiscrete = 0.0f;
            return 0;
        }
        
        if( Time.realtimeSinceStartup > timeNextDiscrete )
        {
            timeNextDiscrete = Time.realtimeSinceStartup + AXIS_DISCRETE_INTERVAL;
            if( lastValue >= 0.5f )
            {
                return 1;
            }
            
            return -1;
        }
        
        return 0;
    }
    
    /// <summary>
    /// Face buttons map to InControl actions: BtnDown to Action1, BtnRight to Action2, BtnLeft to
    /// Action3, BtnUp to Action4. Start and Back are looked up by control type. BtnOther*,
    /// Touchpanel and the axis values return false.
    /// </summary>
    public override bool getButtonDown()
    {
        if( inputType == InputHandler.ControllerInput.BtnLeft )
        {
            return InputManager.ActiveDevice.Action3.WasPressed;
        }
        else if( inputType == InputHandler.ControllerInput.BtnRight )
        {
            return InputManager.ActiveDevice.Action2.WasPressed;
        }
        else if( inputType == InputHandler.ControllerInput.BtnDown )
        {
            return InputManager.ActiveDevice.Action1.WasPressed;
        }
        else if( inputType == InputHandler.ControllerInput.BtnUp )
        {
            return InputManager.ActiveDevice.Action4.WasPressed;
        }
        else if( inputType == InputHandler.ControllerInput.RBumper )
        {
            return InputManager.ActiveDevice.RightBumper.WasPressed;
        }
        else if( inputType == InputHandler.ControllerInput.LBumper )
        {
            return InputManager.ActiveDevice.LeftBumper.WasPressed;
        }
        else if( inputType == InputHandler.ControllerInput.BtnLStick )
        {
            return InputManager.ActiveDevice.LeftStickButton.WasPressed;
        }
        else if( inputType == InputHandler.ControllerInput.BtnRStick )
        {
            return InputManager.ActiveDevice.RightStickButton.WasPressed;
        }
        else if( inputType == InputHandler.ControllerInput.BtnStart )
        {
            return InputManager.ActiveDevice.GetControl(InputControlType.Start).WasPressed;
        }
        else if( inputType == InputHandler.ControllerInput.BtnBack )
        {
            return InputManager.ActiveDevice.GetControl(InputControlType.Back).WasPressed;
        }

        
        return false;        
    }
    
    /// <summary>
    /// Goes through the overridden getButtonDown, so consumption follows the InControl mapping.
    /// </summary>
    public override bool getButtonDownConsume()
    {
        if( isConsumed )
        {
            return false;
        }
        
        if( getButtonDown() )
        {
            isConsumed = true;
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// Same button mapping as getButtonDown, reporting release instead of press.
    /// </summary>
    public override bool getButtonUp()
    {
        if( inputType == InputHandler.ControllerInput.BtnLeft )
        {
            return InputManager.ActiveDevice.Action3.WasReleased;
        }
        else if( inputType == InputHandler.ControllerInput.BtnRight )
        {
            return InputManager.ActiveDevice.Action2.WasReleased;
        }
        else if( inputType == InputHandler.ControllerInput.BtnDown )
        {
            return InputManager.ActiveDevice.Action1.WasReleased;
        }
        else if( inputType == InputHandler.ControllerInput.BtnUp )
        {
            return InputManager.ActiveDevice.Action4.WasReleased;
        }
        else if( inputType == InputHandler.ControllerInput.RBumper )
        {
            return InputManager.ActiveDevice.RightBumper.WasReleased;
        }
        else if( inputType == InputHandler.ControllerInput.LBumper )
        {
            return InputManager.ActiveDevice.LeftBumper.WasReleased;
        }
        else if( inputType == InputHandler.ControllerInput.BtnLStick )
        {
            return InputManager.ActiveDevice.LeftStickButton.WasReleased;
        }
        else if( inputType == InputHandler.ControllerInput.BtnRStick )
        {
            return InputManager.ActiveDevice.RightStickButton.WasReleased;
        }
        else if( inputType == InputHandler.ControllerInput.BtnStart )
        {
            return InputManager.ActiveDevice.GetControl(InputControlType.Start).WasReleased;
        }
        else if( inputType == InputHandler.ControllerInput.BtnBack )
        {
            return InputManager.ActiveDevice.GetControl(InputControlType.Back).WasReleased;
        }
        
        return false;        
    }
    
    /// <summary>
    /// Same button mapping as getButtonDown, reporting whether the button is currently held.
    /// </summary>
    public override bool getButton()
    {
        if( inputType == InputHandler.ControllerInput.BtnLeft )
        {
            return InputManager.ActiveDevice.Action3.IsPressed;
        }
        else if( inputType == InputHandler.ControllerInput.BtnRight )
        {
            return InputManager.ActiveDevice.Action2.IsPressed;
        }
        else if( inputType == InputHandler.ControllerInput.BtnDown )
        {
            return InputManager.ActiveDevice.Action1.IsPressed;
        }
        else if( inputType == InputHandler.ControllerInput.BtnUp )
        {
            return InputManager.ActiveDevice.Action4.IsPressed;
        }
        else if( inputType == InputHandler.ControllerInput.RBumper )
        {
            return InputManager.ActiveDevice.RightBumper.IsPressed;
        }
        else if( inputType == InputHandler.ControllerInput.LBumper )
        {
            return InputManager.ActiveDevice.LeftBumper.IsPressed;
        }
        else if( inputType == InputHandler.ControllerInput.BtnLStick )
        {
            return InputManager.ActiveDevice.LeftStickButton.IsPressed;
        }
        else if( inputType == InputHandler.ControllerInput.BtnRStick )
        {
            return InputManager.ActiveDevice.RightStickButton.IsPressed;
        }
        else if( inputType == InputHandler.ControllerInput.BtnStart )
        {
            return InputManager.ActiveDevice.GetControl(InputControlType.Start).IsPressed;
        }
        else if( inputType == InputHandler.ControllerInput.BtnBack )
        {
            return InputManager.ActiveDevice.GetControl(InputControlType.Back).IsPressed;
        }

        return false;  
    }

}
