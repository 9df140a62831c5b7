// Stand-in for UnityEngine.Input (the Unity engine cannot be had here): touches, mouse, keys, axes and buttons
// as a device would report them, fed by simulated events (simulateTap, simulateDrag, simulateWheel, simulateKey)
// that play out over the next frames. Screen pixels, Y up from the bottom, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		/// <summary>Moved frames a simulated drag takes between its Began and Ended frames.</summary>
		public const int DRAG_MOVE_FRAMES = 5;
		/// <summary>A tap that begins this soon after the last tap ended, this close to it, counts on (double tap).</summary>
		private const float MULTI_TAP_TIME = 0.3f;
		private const float MULTI_TAP_DISTANCE = 25f;
		/// <summary>Unity's default sensitivity of the "Mouse X"/"Mouse Y" axes (per pixel moved).</summary>
		private const float MOUSE_AXIS_SENSITIVITY = 0.1f;
		/// <summary>What "Mouse ScrollWheel" reads for one step of the wheel.</summary>
		private const float WHEEL_STEP = 0.1f;

		/// <summary>What the device shows in one frame.</summary>
		private class FrameState
		{
			public bool hasTouch;
			public TouchPhase phase;
			public Vector2 touchPos;
			public bool isTap;
			public bool hasMouse;
			public Vector3 mousePos;
			public float wheel;
			public readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		}

		private static readonly List<FrameState> queue = new List<FrameState>();

		private static HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		private static HashSet<KeyCode> released = new HashSet<KeyCode>();
		private static Vector3 mousePos;
		private static Vector3 mouseDelta;
		private static float wheelDelta;
		private static Touch[] touchList = new Touch[0];
		// the finger currently down, for deltaPosition and tapCount
		private static Vector2 lastTouchPos;
		private static int currentTapCount;
		private static int lastTapCount;
		private static float lastTapEndTime = -1000f;
		private static Vector2 lastTapPos;

		static Input()
		{
			Player.beforeFrame += advance;
			Player.onReset += clear;
		}

		// ---- feeding ----

		/// <summary>A finger tap and left click at screen pixel (x, y): touch Began and mouse button 0 down in
		/// the first frame, touch Ended and the button up in the next.</summary>
		public static void simulateTap(float x, float y)
		{
			Vector2 p = new Vector2(x, y);
			FrameState down = new FrameState();
			down.hasTouch = true;
			down.phase = TouchPhase.Began;
			down.touchPos = p;
			down.isTap = true;
			down.hasMouse = true;
			down.mousePos = new Vector3(x, y, 0f);
			down.held.Add(KeyCode.Mouse0);
			queue.Add(down);
			FrameState up = new FrameState();
			up.hasTouch = true;
			up.phase = TouchPhase.Ended;
			up.touchPos = p;
			up.isTap = true;
			up.hasMouse = true;
			up.mousePos = down.mousePos;
			queue.Add(up);
		}

		/// <summary>A finger drag (and left-button mouse drag) from (x1, y1) to (x2, y2): Began at the start,
		/// DRAG_MOVE_FRAMES Moved frames along the line, Ended at the end; the mouse button is held until the
		/// Ended frame. With button 1 a right-button mouse drag, without a touch: the mouse is first moved to
		/// the start, so that the button is held only over the drag's own movement.</summary>
		public static void simulateDrag(float x1, float y1, float x2, float y2, int button = 0)
		{
			if(button != 0) {
				FrameState move = new FrameState();
				move.hasMouse = true;
				move.mousePos = new Vector3(x1, y1, 0f);
				queue.Add(move);
			}
			for(int i = 0; i <= DRAG_MOVE_FRAMES + 1; i++) {
				float k = Math.Min(1f, (float)i / DRAG_MOVE_FRAMES);
				Vector2 p = new Vector2(x1 + (x2 - x1) * k, y1 + (y2 - y1) * k);
				FrameState f = new FrameState();
				f.hasTouch = button == 0;
				f.phase = i == 0 ? TouchPhase.Began : (i <= DRAG_MOVE_FRAMES ? TouchPhase.Moved : TouchPhase.Ended);
				f.touchPos = p;
				f.hasMouse = true;
				f.mousePos = new Vector3(p.x, p.y, 0f);
				if(i <= DRAG_MOVE_FRAMES) {
					f.held.Add(mouseKey(button));
				}
				queue.Add(f);
			}
		}

		/// <summary>The mouse wheel turned by steps (positive away from the user) in one frame.</summary>
		public static void simulateWheel(float steps)
		{
			FrameState f = new FrameState();
			f.wheel = steps * WHEEL_STEP;
			queue.Add(f);
		}

		/// <summary>A key pressed for one frame (down and held that frame, up the next).</summary>
		public static void simulateKey(KeyCode key)
		{
			FrameState down = new FrameState();
			down.held.Add(key);
			queue.Add(down);
			queue.Add(new FrameState());
		}

		/// <summary>Start of a frame (Player.beforeFrame): the next simulated frame becomes what the device shows;
		/// with nothing queued, no touch, no key or button held, and the mouse where it was.</summary>
		private static void advance()
		{
			FrameState f;
			if(queue.Count > 0) {
				f = queue[0];
				queue.RemoveAt(0);
			} else {
				f = new FrameState();
			}
			HashSet<KeyCode> now = new HashSet<KeyCode>(f.held);
			pressed = new HashSet<KeyCode>();
			released = new HashSet<KeyCode>();
			foreach(KeyCode k in now) {
				if(!held.Contains(k)) {
					pressed.Add(k);
				}
			}
			foreach(KeyCode k in held) {
				if(!now.Contains(k)) {
					released.Add(k);
				}
			}
			held = now;
			Vector3 oldMouse = mousePos;
			if(f.hasMouse) {
				mousePos = f.mousePos;
			}
			mouseDelta = mousePos - oldMouse;
			wheelDelta = f.wheel;
			if(f.hasTouch) {
				Touch t = new Touch();
				t.fingerId = 0;
				t.position = f.touchPos;
				t.phase = f.phase;
				t.deltaTime = Time.deltaTime;
				t.pressure = 1f;
				t.maximumPossiblePressure = 1f;
				if(f.phase == TouchPhase.Began) {
					t.deltaPosition = Vector2.zero;
					if(f.isTap && Time.time - lastTapEndTime <= MULTI_TAP_TIME &&
						Vector2.Distance(lastTapPos, f.touchPos) <= MULTI_TAP_DISTANCE) {
						currentTapCount = lastTapCount + 1;
					} else {
						currentTapCount = f.isTap ? 1 : 0;
					}
				} else {
					t.deltaPosition = f.touchPos - lastTouchPos;
				}
				t.tapCount = currentTapCount;
				if(f.phase == TouchPhase.Ended && f.isTap) {
					lastTapEndTime = Time.time;
					lastTapPos = f.touchPos;
					lastTapCount = currentTapCount;
				}
				lastTouchPos = f.touchPos;
				touchList = new Touch[] { t };
			} else {
				touchList = new Touch[0];
			}
		}

		/// <summary>Player.onReset: nothing queued, nothing held, the mouse at the origin.</summary>
		private static void clear()
		{
			queue.Clear();
			held = new HashSet<KeyCode>();
			pressed = new HashSet<KeyCode>();
			released = new HashSet<KeyCode>();
			mousePos = Vector3.zero;
			mouseDelta = Vector3.zero;
			wheelDelta = 0f;
			touchList = new Touch[0];
			lastTouchPos = Vector2.zero;
			currentTapCount = 0;
			lastTapCount = 0;
			lastTapEndTime = -1000f;
			lastTapPos = Vector2.zero;
		}

		// ---- touches ----

		public static int touchCount
		{
			get { return touchList.Length; }
		}

		public static Touch GetTouch(int index)
		{
			if(index < 0 || index >= touchList.Length) {
				throw new ArgumentException("Index out of bounds.");
			}
			return touchList[index];
		}

		// ---- mouse ----

		public static Vector3 mousePosition
		{
			get { return mousePos; }
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey(mouseKey(button));
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(mouseKey(button));
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(mouseKey(button));
		}

		private static KeyCode mouseKey(int button)
		{
			if(button < 0 || button > 6) {
				throw new ArgumentException("Invalid mouse button index.");
			}
			return KeyCode.Mouse0 + button;
		}

		// ---- keys ----

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }

		// ---- axes and buttons (Unity's default Input Manager set-up) ----

		/// <summary>Mouse X/Y from the mouse's movement this frame, Mouse ScrollWheel from the wheel's turn this
		/// frame; an axis that is not set up (a game pad's, with none attached) reads 0.</summary>
		public static float GetAxis(string axisName)
		{
			switch(axisName) {
				case "Mouse X":
					return mouseDelta.x * MOUSE_AXIS_SENSITIVITY;
				case "Mouse Y":
					return mouseDelta.y * MOUSE_AXIS_SENSITIVITY;
				case "Mouse ScrollWheel":
					return wheelDelta;
				default:
					return 0f;
			}
		}

		/// <summary>The buttons asked for are a game pad's, and none is attached: never pressed.</summary>
		public static bool GetButton(string buttonName)
		{
			return false;
		}

		public static bool GetButtonDown(string buttonName)
		{
			return false;
		}

		public static bool GetButtonUp(string buttonName)
		{
			return false;
		}
	}
}
