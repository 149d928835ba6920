/*
 * Drives the level's Joypad with simulated buttons, axes and touches, one frame per step. Button
 * counters count up while held and back down after release. The left and right halves of the
 * screen feed the left and right sticks, and a right-side touch also starts button 3.
 * ignoreControls and the ShowControls setting decide what input is kept and which on-screen
 * controls are shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class JoypadTests : Fixture
{
	static Joypad LoadLevel()
	{
		SceneManager.LoadScene("LevelPark");
		UnityHost.Step();
		return Global.global.game.joypad;
	}

	/// <summary>
	/// Replaces all touches with a single finger at the given x and steps one frame; the y is fixed
	/// and does not matter for these checks.
	/// </summary>
	static void Touch(TouchPhase phase, float x)
	{
		Input.touches = new[] { new Touch(0, new Vector2(x, 300f), phase) };
		UnityHost.Step();
	}

	[Fact]
	public void HeldButtonCountsUpThenDownAndRightTouchStartsButton3()
	{
		Joypad joypad = LoadLevel();

		Input.SetButton("Pass", 0, true);
		UnityHost.Step();
		Assert.True(joypad.ButtonPushStart(1));
		UnityHost.Steps(2);
		// The counter goes up by one per frame while held: 1 on the first frame, 3 after two more.
		Assert.Equal(3, joypad.button1);
		Assert.True(joypad.ButtonPushAfterStart(1));
		Input.SetButton("Pass", 0, false);
		UnityHost.Step();
		Assert.True(joypad.ButtonPushEnd(1));
		Assert.Equal(1, joypad.lastButtonPushed);
		// Three held frames at 60 per second give a press time of 3/60 seconds.
		Assert.Equal(3f / 60f, joypad.lastButtonPressTime, 4);
		UnityHost.Steps(4);
		// After release the counter runs back to 0 within four frames, and the push-end signal
		// fires only once.
		Assert.Equal(0, joypad.button1);
		Assert.False(joypad.ButtonPushEnd(1));

		// A touch at x 200 is on the left half and drives the left stick only.
		Touch(TouchPhase.Began, 200f);
		Touch(TouchPhase.Ended, 200f);
		Assert.True(joypad.button3 == 0, "lifting the left thumb leaves button 3 alone: " + joypad.button3 + " last " + joypad.lastButtonPushed);
		// A touch at x 1000 is on the right half and sets the right stick to full length.
		Touch(TouchPhase.Began, 1000f);
		Assert.True(joypad.ButtonPushStart(3));
		Assert.Equal(1f, joypad.joyR.magnitude, 3);
		Touch(TouchPhase.Ended, 1000f);
		Assert.Equal(Vector2.zero, joypad.joyR);
		Assert.Equal(3, joypad.lastButtonPushed);
		Touch(TouchPhase.Began, 200f);
		Assert.True(joypad.joyL.x > 0f);
		Assert.Equal(Vector2.zero, joypad.joyR);
		// A new left touch after the right finger lifts must not restart button 3.
		Assert.False(joypad.ButtonPush(3));
	}

	[Fact]
	public void SticksUseTheDeadZoneAndIgnoreControlsZeroesThem()
	{
		Joypad joypad = LoadLevel();

		Input.SetAxis("Move Horizontal", 0, 0.5f);
		// A vertical value of 0.1 falls inside the dead zone and reads as 0, while 0.5 passes
		// through unchanged.
		Input.SetAxis("Move Vertical", 0, 0.1f);
		// The trick axis drives the right stick and starts button 3 just as a right-side touch
		// does.
		Input.SetAxis("Trick Vertical", 0, -0.5f);
		UnityHost.Step();
		Assert.Equal(new Vector2(0.5f, 0f), joypad.joyL);
		Assert.Equal(new Vector2(0f, -0.5f), joypad.joyR);
		Assert.True(joypad.ButtonPushStart(3));

		Global.global.game.ignoreControls = true;
		UnityHost.Step();
		Assert.Equal(Vector2.zero, joypad.joyL);
		Assert.Equal(Vector2.zero, joypad.joyR);
		Assert.Equal(0, joypad.button3);
		// With controls ignored, even a fresh right-side touch leaves the stick and button 3 at
		// zero.
		Touch(TouchPhase.Began, 1000f);
		Assert.Equal(Vector2.zero, joypad.joyR);
		Assert.Equal(0, joypad.button3);
	}

	[Fact]
	public void VisualsFollowShowControlsTouchAndController()
	{
		Joypad joypad = LoadLevel();
		GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool("ShowControls", true);
		joypad.UpdateControls();
		UnityHost.Step();
		// Without touch input only the right back image shows.
		Assert.False(joypad.hasTouch);
		Assert.True(joypad.joyBackR.activeSelf);
		Assert.False(joypad.joyBack.activeSelf);

		GameEngineSingleton<GameEngineInput>.Instance.hasTouch = true;
		joypad.UpdateControls();
		UnityHost.Step();
		Assert.True(joypad.joyBack.activeSelf);
		// A connected gamepad hides the touch stick background again even though the device
		// reports touch.
		Input.SetJoystickNames("Gamepad");
		UnityHost.Step();
		Assert.False(joypad.joyBack.activeSelf);

		GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool("ShowControls", false);
		joypad.UpdateControls();
		UnityHost.Step();
		Assert.False(joypad.joyBackR.activeSelf);
	}
}
