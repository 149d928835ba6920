/*
 * Turns controller axes and buttons plus on-screen touch sticks into per-player stick vectors and
 * three button states, and moves the on-screen stick knobs to match. Joypad is the scene
 * component: it owns five JoypadData slots, advances slots 0 and 4 each frame, and exposes the
 * slot picked by currentJoypad through forwarding properties and query methods. Each JoypadData
 * keeps a button as a frame counter: 0 when idle, PUSH_START on the update it goes down, rising by
 * one each held update, then PUSH_END or lower for a few updates after release before it returns
 * to 0.
 */
using UnityEngine;

public class Joypad : MonoBehaviour
{
	public Canvas canvas;
	public GameObject joyBack;
	public GameObject joyFront;
	public GameObject button1go;
	public GameObject button2go;
	public GameObject joyBackR;
	public GameObject joyBackRButton3;
	public GameObject joyFrontR;
	
	// Public
	public bool hasTouch = false;
	public bool showControls = false;
	public bool showControlsRight = false;
	public bool showButton3 = false;
	public bool ignoreInput;
	/// <summary>
	/// Slots are created in Awake; only slot 0 gets the visuals, and slot 4 is given player index
	/// -1 so it never reads devices.
	/// </summary>
	public JoypadData[] data = new JoypadData[5];
	
	public UnityEngine.UI.Image imageUp;
	public UnityEngine.UI.Image imageUpRight;
	public UnityEngine.UI.Image imageRight;
	public UnityEngine.UI.Image imageDownRight;
	public UnityEngine.UI.Image imageDown;
	public UnityEngine.UI.Image imageDownLeft;
	public UnityEngine.UI.Image imageLeft;
	public UnityEngine.UI.Image imageUpLeft;

	/// <summary>
	/// Picks the slot that the properties and query methods forward to; it indexes data without a
	/// check, so it must stay in 0..4.
	/// </summary>
	public int currentJoypad;
	
	// Constants
	public const int PUSH_START = 1;
	public const int PUSH_END = -1;
	
	/// <summary>
	/// Each property forwards to the slot chosen by currentJoypad; writes go straight into that
	/// slot and are processed on its next UpdateData.
	/// </summary>
	public int button1
	{
		get { return data[currentJoypad].button1; }
		set { data[currentJoypad].button1 = value; }
	}
	
	public int button2
	{
		get { return data[currentJoypad].button2; }
		set { data[currentJoypad].button2 = value; }
	}
	
	public int button3
	{
		get { return data[currentJoypad].button3; }
		set { data[currentJoypad].button3 = value; }
	}
	
	public Vector2 joyL
	{
		get { return data[currentJoypad].joyL; }
		set { data[currentJoypad].joyL = value; }
	}
	
	public Vector2 joyR
	{
		get { return data[currentJoypad].joyR; }
		set { data[currentJoypad].joyR = value; }
	}
	
	public float buttonPressTime
	{
		get { return data[currentJoypad].buttonPressTime; }
		set { data[currentJoypad].buttonPressTime = value; }
	}

	public int lastButtonPushed
	{
		get { return data[currentJoypad].lastButtonPushed; }
	}
	
	public float lastButtonPressTime
	{
		get { return data[currentJoypad].lastButtonPressTime; }
	}
	
	public float timeSinceLastButtonPushed
	{
		get { return data[currentJoypad].timeSinceLastButtonPushed; }
	}
	
	public bool trickWithJoypad
	{
		get { return data[currentJoypad].trickWithJoypad; }
	}
	
	/// <summary>
	/// In playback mode the controls are hidden; otherwise they follow the stored ShowControls
	/// setting, whose default is whether the input system reports touch. The right side is switched
	/// on in both cases, and the objects themselves are toggled each frame in UpdateData.
	/// </summary>
	public void UpdateControls()
	{
		if (Game.playbackModeActive)
			showControls = false;
		else
		{
			hasTouch = GameEngineSingleton<GameEngineInput>.Instance.hasTouch;
			showControls = GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool("ShowControls", hasTouch);
		}
		
		showControlsRight = true;
	}
	
	/// <summary>
	/// All slots must exist before Reset and UpdateControls run, since Reset indexes data directly.
	/// </summary>
	void Awake()
	{
		PlayerProfile playerProfile = GameEngineSingleton<PlayerProfile>.Instance;
		
		for (int i = 0; i < data.Length; i++)
		{
			data[i] = new JoypadData();
			data[i].indexPlayer = i;
			data[i].Reset();
		}
		
		data[0].joypadVisuals = this;
		// Index -1 makes UpdateData return right after advancing the button counters, so this
		// slot's sticks and buttons only change when written from outside.
		data[4].indexPlayer = -1;
		
		// Reset
		Reset();
		
		UpdateControls();
	}
	
	/// <summary>
	/// Only slots 0 and 4 advance; slots 1 to 3 keep whatever state they were given.
	/// </summary>
	void Update()
	{
		data[0].UpdateData();
		data[4].UpdateData();
	}
	
	/// <summary>
	/// Clears only the current slot, and clears ignoreInput, which halts slot 0's UpdateData while
	/// it is set.
	/// </summary>
	public void Reset()
	{
		data[currentJoypad].Reset();
		ignoreInput = false;
	}
	
	/// <summary>
	/// With allJoypads set, slot 0 is reset whatever currentJoypad is; button 0 clears all three
	/// buttons.
	/// </summary>
	public void ButtonReset(int button, bool allJoypads = false)
	{
		if (!allJoypads)
			data[currentJoypad].ButtonReset(button);
		else
			data[0].ButtonReset(button);
	}
	
	/// <summary>
	/// With anyJoypad set, only slot 0 is checked, not the current slot.
	/// </summary>
	public bool ButtonPush(int button, bool anyJoypad = false)
	{
		PlayerProfile playerProfile = GameEngineSingleton<PlayerProfile>.Instance;
		
		if (!anyJoypad)
		{
			return data[currentJoypad].ButtonPush(button);
		}
		else
		{
			if (data[0].ButtonPush(button)) return true;
		}
	
		return false;
	}
	
	public bool ButtonPushAfterStart(int button)
	{
		return data[currentJoypad].ButtonPushAfterStart(button);
	}
	
	public bool ButtonPushStart(int button)
	{
		return data[currentJoypad].ButtonPushStart(button);
	}
	
	public bool ButtonPushEnd(int button)
	{
		return data[currentJoypad].ButtonPushEnd(button);
	}
}

/// <summary>
/// One player's sticks and three buttons, advanced once per update by UpdateData and queried by the
/// ButtonPush methods.
/// </summary>
public class JoypadData
{
	public int button1;
	public int button2;
	public int button3;
	public Vector2 joyL;
	public Vector2 joyR;
	public float buttonPressTime;
	public int indexPlayer;
	/// <summary>
	/// Set when a press began on the controller; only then can a released controller button end it,
	/// so a touch-started button3 is ended by its touch, not by the idle axis. It is shared by all
	/// three buttons.
	/// </summary>
	public bool pushStartWithJoypad;
	/// <summary>
	/// Set while the stick was outside the dead zone on the last update, so the next update still
	/// enters the read block and zeroes the vector once the stick is let go.
	/// </summary>
	public bool runWithJoypad;
	public bool trickWithJoypad;
	public Joypad joypadVisuals;
	public int lastButtonPushed;
	public float lastButtonPressTime;
	public float timeSinceLastButtonPushed;
	/// <summary>
	/// Finger IDs that own the left and right touch areas, -1 when none; they let a touch that ends
	/// outside its half still recenter its stick.
	/// </summary>
	int fingerIdLeft = -1;
	int fingerIdRight = -1;
	
	/// <summary>
	/// Leaves the finger IDs and the WithJoypad flags untouched.
	/// </summary>
	public void Reset()
	{
		button1 = button2 = button3 = 0;
		joyL.Set(0f, 0f);
		joyR.Set(0f, 0f);
		buttonPressTime = 0f;
		lastButtonPushed = 0;
		lastButtonPressTime = 0f;
		timeSinceLastButtonPushed = 0f;
	}
	
	public void UpdateData()
	{
		var input = GameEngineSingleton<GameEngineInput>.Instance;
	
		if (joypadVisuals != null)
		{
			// The left stick shows only with touch and no controller connected; the right side
			// shows the plain background unless showButton3 is set, in which case the button3
			// variant appears, again only on touch without a controller.
			joypadVisuals.joyBack.SetActive(joypadVisuals.showControls && joypadVisuals.hasTouch && !GameEngineSingleton<GameEngineInput>.Instance.IsControllerConnected());
			joypadVisuals.joyBackR.SetActive(joypadVisuals.showControls && !joypadVisuals.showButton3 && joypadVisuals.showControlsRight);
			joypadVisuals.joyBackRButton3.SetActive(joypadVisuals.showControls && joypadVisuals.showButton3 && joypadVisuals.showControlsRight && joypadVisuals.hasTouch && !GameEngineSingleton<GameEngineInput>.Instance.IsControllerConnected());
			// Returning here also skips the counter steps below, so every button value stays
			// frozen while ignoreInput is set.
			if (joypadVisuals.ignoreInput) return;
		}
		
		PlayerProfile playerProfile = GameEngineSingleton<PlayerProfile>.Instance;
		
		// Released buttons count down first: -1 becomes -2, -3, -4 and then 0, so ButtonPushEnd
		// holds for the release update and the three after it, and a new press is accepted only
		// once the value is back at 0.
		if (button1 <= Joypad.PUSH_END)
			ButtonResetInternal(1);
		if (button2 <= Joypad.PUSH_END)
			ButtonResetInternal(2);
		if (button3 <= Joypad.PUSH_END)
			ButtonResetInternal(3);
		
		// Held buttons advance before new input is read, so a press registered below stays at
		// PUSH_START until the next update, which ButtonPushStart relies on. Each held button adds
		// its own deltaTime, so with two held the shared press time grows twice as fast.
		if (button1 >= Joypad.PUSH_START)
		{
			button1++;
			buttonPressTime += Game.deltaTime;
		}
		
		if (button2 >= Joypad.PUSH_START)
		{
			button2++;
			buttonPressTime += Game.deltaTime;
		}
		
		if (button3 >= Joypad.PUSH_START)
		{
			button3++;
			buttonPressTime += Game.deltaTime;
		}
		
		// Don't read joystick and button input from keyboard for AI and remote players
		if (indexPlayer == -1) return;
		
		// Get mouse/touch input
		if (joypadVisuals != null)
		{
			var useMouseInput = false;
			var useTouchInput = true;
			if (useMouseInput)
			{
				if (input.GetMouseButtonDown(0) || input.GetMouseButtonUp(0) || input.GetMouseButton(0))
				{
					var phase = TouchPhase.Moved;
					if (input.GetMouseButtonDown(0)) phase = TouchPhase.Began;
					if (input.GetMouseButtonUp(0)) phase = TouchPhase.Ended;
					HandleTouchInput(input.mousePosition, phase, -1);
				}
			}
			if (useTouchInput)
			{
				// Every active touch is routed; each can move a stick, and touches on the right
				// half also drive button3.
				for (var i = 0; i < input.touches.Length; i++)
				{
					var touch = input.touches[i];
					HandleTouchInput(touch.position, touch.phase, touch.fingerId);
				}
			}
		}
		
		// Get joystick input
		if (Mathf.Abs(input.GetAxis("Move Horizontal", indexPlayer)) > 0.01f || Mathf.Abs(input.GetAxis("Move Vertical", indexPlayer)) > 0.01f || runWithJoypad)
		{
			// The block runs while either axis moves or runWithJoypad is still set; after a
			// release that last pass zeroes joyL and clears the flag. Coming after the touch loop,
			// it overwrites any touch-driven joyL while the controller is in use.
			joyL.x = input.GetAxis("Move Horizontal", indexPlayer);
			joyL.y = input.GetAxis("Move Vertical", indexPlayer);
			// Per-axis dead zone: components under 0.2 become 0, e.g. (0.15, 0.7) becomes (0,
			// 0.7).
			if (Mathf.Abs(joyL.x) < 0.2f) joyL.x = 0.0f;
			if (Mathf.Abs(joyL.y) < 0.2f) joyL.y = 0.0f;
			if (Global.global.game.ignoreControls) joyL = Vector2.zero;
			runWithJoypad = (joyL.x != 0.0f || joyL.y != 0.0f);
			
			if (joypadVisuals != null)
			{
				var rectTransformBack = joypadVisuals.joyBack.GetComponent<RectTransform>();
				var rectTransformFront = joypadVisuals.joyFront.GetComponent<RectTransform>();
				// factor is half the background width scaled to pixels, and dividing by
				// scaleFactor cancels that scaling again, so the knob travels up to 90% of the
				// background's half width in local units; a 200-wide background with joyL (1, 0)
				// puts it at x = 90.
				float factor = rectTransformBack.rect.width * 0.5f * joypadVisuals.canvas.scaleFactor;
				rectTransformFront.localPosition = new Vector3(joyL.x * factor * 0.9f / joypadVisuals.canvas.scaleFactor, joyL.y * factor * 0.9f / joypadVisuals.canvas.scaleFactor, 0f);
			}
		}
		
		if (Mathf.Abs(input.GetAxis("Trick Horizontal", indexPlayer)) > 0.01f || Mathf.Abs(input.GetAxis("Trick Vertical", indexPlayer)) > 0.01f || trickWithJoypad)
		{
			// Same flow as the left stick, for the trick stick and trickWithJoypad.
			joyR.x = input.GetAxis("Trick Horizontal", indexPlayer);
			joyR.y = input.GetAxis("Trick Vertical", indexPlayer);
			if (Mathf.Abs(joyR.x) < 0.2f) joyR.x = 0.0f;
			if (Mathf.Abs(joyR.y) < 0.2f) joyR.y = 0.0f;
			if (Global.global.game.ignoreControls) joyR = Vector2.zero;
			trickWithJoypad = (joyR.x != 0.0f || joyR.y != 0.0f);
			
			if (joypadVisuals != null)
			{
				var rectTransformBack = joypadVisuals.joyBackR.GetComponent<RectTransform>();
				var rectTransformFront = joypadVisuals.joyFrontR.GetComponent<RectTransform>();
				float factor = rectTransformBack.rect.width * 0.5f * joypadVisuals.canvas.scaleFactor;
				rectTransformFront.localPosition = new Vector3(joyR.x * factor * 0.9f / joypadVisuals.canvas.scaleFactor, joyR.y * factor * 0.9f / joypadVisuals.canvas.scaleFactor, 0f);
			}
		}
		
		// Get keyboard input
		bool joy1        = input.GetButton("Pass", indexPlayer);
		bool joy1Start   = input.GetButtonDown("Pass", indexPlayer);
		// A controller press ends only when the button is up, the counter is positive and
		// pushStartWithJoypad is set; a new press starts only from 0, so a button still counting
		// down after release cannot restart.
		if (!joy1 && button1 > 0 && pushStartWithJoypad)
			button1 = Joypad.PUSH_END; // Push end
		else if (joy1Start && button1 == 0)
		{
			button1 = Joypad.PUSH_START; // Push start
			pushStartWithJoypad = true;
		}
		
		bool joy2        = input.GetButton("Shoot", indexPlayer);
		bool joy2Start   = input.GetButtonDown("Shoot", indexPlayer);
		if (!joy2 && button2 > 0 && pushStartWithJoypad)
			button2 = Joypad.PUSH_END; // Push end
		else if (joy2Start && button2 == 0)
		{
			button2 = Joypad.PUSH_START; // Push start
			pushStartWithJoypad = true;
		}
		
		// Button3 comes from pushing the trick stick down past -0.1; because the start flag equals
		// the held flag, a stick still held down starts a new press as soon as the counter is back
		// at 0.
		bool joy3 = (input.GetAxis("Trick Vertical", indexPlayer) < -0.1f);
		bool joy3Start = joy3;
		if (!joy3 && button3 > 0 && pushStartWithJoypad)
			button3 = Joypad.PUSH_END; // Push end
		else if (joy3Start && button3 == 0)
		{
			button3 = Joypad.PUSH_START; // Push start
			pushStartWithJoypad = true;
		}
		
		// Non-playable characters can't use certain buttons
		if (Global.global.game.ignoreControls)
		{
			button3 = 0;
		}

		// buttonPressTime is shared by all buttons and restarts whenever any one starts, so it
		// measures from the latest press.
		if (button1 == Joypad.PUSH_START || button2 == Joypad.PUSH_START || button3 == Joypad.PUSH_START)
			buttonPressTime = 0f;
		
		timeSinceLastButtonPushed += Game.deltaTime;

		// If several buttons end on the same update, the lowest-numbered one is recorded as
		// lastButtonPushed, together with the shared press time.
		if (button1 == Joypad.PUSH_END)
		{
			lastButtonPushed = 1;
			lastButtonPressTime = buttonPressTime;
			timeSinceLastButtonPushed = 0f;
		}
		else if (button2 == Joypad.PUSH_END)
		{
			lastButtonPushed = 2;
			lastButtonPressTime = buttonPressTime;
			timeSinceLastButtonPushed = 0f;
		}
		else if (button3 == Joypad.PUSH_END)
		{
			lastButtonPushed = 3;
			lastButtonPressTime = buttonPressTime;
			timeSinceLastButtonPushed = 0f;
		}
	}

	/// <summary>
	/// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corners 0 and 2
	/// give the rect's origin and size.
	/// </summary>
	public Rect GetScreenCoordinates(RectTransform uiElement)
     {
         var worldCorners = new Vector3[4];
         uiElement.GetWorldCorners(worldCorners);
         return new Rect(
                       worldCorners[0].x,
                       worldCorners[0].y,
                       worldCorners[2].x - worldCorners[0].x,
                       worldCorners[2].y - worldCorners[0].y);
     }
	
	/// <summary>
	/// Touches in the lower 85% of the screen drive the left stick on the left half and the right
	/// stick on the right half; the top strip is ignored. A touch ending with the finger that owns
	/// a side is accepted anywhere so that stick recenters; mouse input uses ID -1, which never
	/// takes ownership.
	/// </summary>
	void HandleTouchInput(Vector2 touchPos, TouchPhase touchPhase, int fingerId)
	{
		if (GameEngineMath.DoesLeftBottomRectContainPoint(new Rect(0f, 0f, Screen.width * 0.5f, Screen.height * 0.85f), touchPos) ||
			touchPhase == TouchPhase.Ended && fingerId != -1 && fingerId == fingerIdLeft)
		{
			var rectTransformLeft = joypadVisuals.joyBack.GetComponent<RectTransform>();
			float factorLeft = rectTransformLeft.rect.width * 0.5f * joypadVisuals.canvas.scaleFactor;
			
			if (touchPhase == TouchPhase.Ended)
			{
				joyL.Set(0f, 0f);
				
				fingerIdLeft = -1;
			}
			else
			{
				var screenPos = rectTransformLeft.TransformPoint(0, 0, 0);
				// The stick vector is the touch's offset from the background's world position.
				joyL = touchPos - (Vector2)screenPos;
				var factor = joyL.magnitude;
				// Offsets under 10 scaled pixels are a dead zone; inside the radius the offset is
				// divided by the radius, beyond it normalized to length 1. With radius 100, offset
				// (50, 0) gives (0.5, 0) and offset (300, 400) gives (0.6, 0.8).
				if (factor < 10f * joypadVisuals.canvas.scaleFactor)
				{
					joyL.Set(0f, 0f);
				}
				else if (factor < factorLeft)
				{
					joyL.Set(joyL.x / factorLeft, joyL.y / factorLeft);
				}
				else
				{
					joyL.Set(joyL.x / factor, joyL.y / factor);
				}
				
				if (fingerId != -1)
					fingerIdLeft = fingerId;
			}
			
			if (Global.global.game.ignoreControls) joyL = Vector2.zero;
			
			var rectTransformFrontLeft = joypadVisuals.joyFront.GetComponent<RectTransform>();
			rectTransformFrontLeft.localPosition = new Vector3(joyL.x * factorLeft * 0.9f / joypadVisuals.canvas.scaleFactor, joyL.y * factorLeft * 0.9f / joypadVisuals.canvas.scaleFactor, 0f);
		}
		
		if (GameEngineMath.DoesLeftBottomRectContainPoint(new Rect(Screen.width * 0.5f, 0f, Screen.width * 0.5f, Screen.height * 0.85f), touchPos) ||
			touchPhase == TouchPhase.Ended && fingerId != -1 && fingerId == fingerIdRight)
		{
			var rectTransformRight = joypadVisuals.joyBackR.GetComponent<RectTransform>();
			float factorRight = rectTransformRight.rect.width * 0.5f * joypadVisuals.canvas.scaleFactor;
			
			if (touchPhase == TouchPhase.Ended)
			{
				joyR.Set(0f, 0f);
				
				fingerIdRight = -1;
			}
			else
			{
				var screenPos = rectTransformRight.TransformPoint(0, 0, 0);
				joyR = touchPos - (Vector2)screenPos;
				var factor = joyR.magnitude;
				if (factor < 10f * joypadVisuals.canvas.scaleFactor)
				{
					joyR.Set(0f, 0f);
				}
				else if (factor < factorRight)
				{
					joyR.Set(joyR.x / factorRight, joyR.y / factorRight);
				}
				else
				{
					joyR.Set(joyR.x / factor, joyR.y / factor);
				}
				
				if (fingerId != -1)
					fingerIdRight = fingerId;
			}
			
			if (Global.global.game.ignoreControls) joyR = Vector2.zero;
			
			var rectTransformFrontRight = joypadVisuals.joyFrontR.GetComponent<RectTransform>();
			rectTransformFrontRight.localPosition = new Vector3(joyR.x * factorRight * 0.9f / joypadVisuals.canvas.scaleFactor, joyR.y * factorRight * 0.9f / joypadVisuals.canvas.scaleFactor, 0f);
			
			// A new right-side touch sets button3 to PUSH_START whatever its counter is and clears
			// pushStartWithJoypad so the idle controller axis can't end it; lifting the finger
			// ends the press.
			if (touchPhase == TouchPhase.Began)
			{
				button3 = Joypad.PUSH_START;
				pushStartWithJoypad = false;
			}
			else if (touchPhase == TouchPhase.Ended)
			{
				button3 = Joypad.PUSH_END;
			}
			
			// Non-playable characters can't use certain buttons
			if (Global.global.game.ignoreControls)
			{
				button3 = 0;
			}
		}
	}
	
	/// <summary>
	/// Runs each update for a value at or below PUSH_END: it steps down while at -3 or above and
	/// turns anything lower into 0.
	/// </summary>
	void ButtonResetInternal(int button)
	{
		if (button == 1) button1 = (button1 >= -3) ? button1 - 1 : 0;
		else if (button == 2) button2 = (button2 >= -3) ? button2 - 1 : 0;
		else if (button == 3) button3 = (button3 >= -3) ? button3 - 1 : 0;
	}

	/// <summary>
	/// Button 0 clears all three; any call also clears the last-release record, even for a button
	/// that was not the last one released.
	/// </summary>
	public void ButtonReset(int button)
	{
		if (button == 1 || button == 0) button1 = 0;
		if (button == 2 || button == 0) button2 = 0;
		if (button == 3 || button == 0) button3 = 0;
		
		lastButtonPushed = 0;
		lastButtonPressTime = 0f;
		timeSinceLastButtonPushed = 0f;
	}
	
	/// <summary>
	/// Any number other than 1 to 3 asks whether any button is held, counting its start update.
	/// </summary>
	public bool ButtonPush(int button)
	{
		if (button == 1) return button1 >= Joypad.PUSH_START;
		if (button == 2) return button2 >= Joypad.PUSH_START;
		if (button == 3) return button3 >= Joypad.PUSH_START;
		
		return button1 >= Joypad.PUSH_START || button2 >= Joypad.PUSH_START || button3 >= Joypad.PUSH_START;
	}
	
	/// <summary>
	/// True from the second update of a hold onward, when the counter is 2 or more.
	/// </summary>
	public bool ButtonPushAfterStart(int button)
	{
		if (button == 1) return button1 > Joypad.PUSH_START;
		if (button == 2) return button2 > Joypad.PUSH_START;
		if (button == 3) return button3 > Joypad.PUSH_START;
		
		return button1 > Joypad.PUSH_START || button2 > Joypad.PUSH_START || button3 > Joypad.PUSH_START;
	}
	
	/// <summary>
	/// True only until the update after the press was registered.
	/// </summary>
	public bool ButtonPushStart(int button)
	{
		if (button == 1) return button1 == Joypad.PUSH_START;
		if (button == 2) return button2 == Joypad.PUSH_START;
		if (button == 3) return button3 == Joypad.PUSH_START;
		
		return button1 == Joypad.PUSH_START || button2 == Joypad.PUSH_START || button3 == Joypad.PUSH_START;
	}
	
	/// <summary>
	/// Always false while lastButtonPressTime is 0, as after Reset or ButtonReset or when a release
	/// was recorded with no accumulated press time.
	/// </summary>
	public bool ButtonPushEnd(int button)
	{
		if (lastButtonPressTime == 0f) return false;
		
		if (button == 1) return button1 <= Joypad.PUSH_END;
		if (button == 2) return button2 <= Joypad.PUSH_END;
		if (button == 3) return button3 <= Joypad.PUSH_END;
		
		return button1 <= Joypad.PUSH_END || button2 <= Joypad.PUSH_END || button3 <= Joypad.PUSH_END;
	}
}
