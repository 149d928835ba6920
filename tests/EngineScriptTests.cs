/*
 * Drives scene scripts with chosen Step lengths and checks their effects: the idle animation's
 * picks, a marker's facing and height, the ghost fire's texture scroll and follow, the
 * landing-beam billboard, and the debug log's timestamped output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EngineScriptTests : Fixture
{
	/// <summary>
	/// A tolerance of 0.001 absorbs float error from rotations; the message shows the actual vector
	/// on failure.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.001f, actual.ToString());
	}

	[Fact]
	public void ScriptsAnimateIdleMarkerGhostFireAndBillboard()
	{
		SceneManager.LoadScene("LevelPark");
		Animator animator = GameObject.Find("Stick").GetComponent<Animator>();
		Stick stick = animator.GetComponent<Stick>();
		// Re-enabling the animator 200 times is expected to draw a fresh Idle value each time, so
		// the set collects every value the picker can choose.
		Func<HashSet<int>> picks = () =>
		{
			HashSet<int> set = new HashSet<int>();
			for (int i = 0; i < 200; i++)
			{
				animator.enabled = false;
				animator.enabled = true;
				set.Add(animator.GetInteger("Idle"));
			}
			return set;
		};
		Assert.Equal(10, picks().Count);
		stick.isSad = true;
		// While sad only 1, 8 and 9 may be picked; replacing the behaviour's states array then
		// limits picks to exactly those values.
		Assert.Equal(new HashSet<int> { 1, 8, 9 }, picks());
		stick.isSad = false;
		((IdleStateMachineBehaviour)animator.behaviours[0]).states = new[] { 3, 7 };
		Assert.Equal(new HashSet<int> { 3, 7 }, picks());

		Marker marker = GameObject.FindObjectOfType<Marker>();
		GhostFire fire = GameObject.FindObjectOfType<GhostFire>();
		fire.ghostHead.position = new Vector3(1f, 2f, 3f);
		// Rotating the camera 90 degrees about y turns its forward to +x, which the marker and the
		// beam are expected to match.
		Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
		LandingBeamBillboard beam = GameObject.FindObjectOfType<LandingBeamBillboard>();

		// After 0.25 s the texture offset must be (0.5, 0.75) and the fire must sit 0.5 above the
		// ghost head at (1, 2, 3).
		UnityHost.Step(0.25f);
		Near(new Vector3(1f, 0f, 0f), marker.transform.forward);
		Assert.Equal(new Vector2(0.5f, 0.75f), fire.GetComponent<Renderer>().material.GetTextureOffset("_MainTex"));
		Near(new Vector3(1f, 2.5f, 3f), fire.transform.position);
		Near(new Vector3(1f, 0f, 0f), beam.transform.forward);

		// At 0.4 s total the marker is at height 2.15 and the offset's x is back to 0; at 0.8 s
		// the height is 1.95.
		UnityHost.Step(0.15f);
		Assert.Equal(2.15f, marker.transform.position.y, 3);
		Assert.Equal(new Vector2(0f, 0.75f), fire.GetComponent<Renderer>().material.GetTextureOffset("_MainTex"));
		UnityHost.Step(0.4f);
		Assert.Equal(1.95f, marker.transform.position.y, 3);
	}

	[Fact]
	public void DebugLogPrintsTimedMessagesOnlyWhileEnabled()
	{
		// Console output is captured; the finally block restores it and disables the log so later
		// tests see neither change.
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			GameEngineDebugLog.Log("hidden");
			GameEngineDebugLog.enabled = true;
			GameEngineDebugLog.Log("shown");
		}
		finally
		{
			GameEngineDebugLog.enabled = false;
			Console.SetOut(console);
		}
		// Only the message logged while enabled may appear, prefixed by an hh:mm:ss time and
		// ending in one newline.
		Assert.Matches(@"^\d\d:\d\d:\d\d shown\r?\n$", output.ToString());
	}
}
