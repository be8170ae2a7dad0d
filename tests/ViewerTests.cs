// Tests of the viewer's modes, camera controls, walking in and floors (JOBS.md 12-15) through the player's scenes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ViewerTests : IDisposable
{
	/// <summary>
	/// Each test has its own data folder, deleted in Dispose.
	/// </summary>
	readonly string data = PlayerHarness.NewDataFolder();
	// The viewer is open and its first camera lerps (position and rotation, then projection) are done.
	const string Ready = "wait 8\n";
	const string Lerps = "wait 4.5\n";
	const string Tool = "show ApplicationTools\n";
	const string Cam = "show Main Camera\n";
	const string Fpc = "show First Person Controller\n";

	public void Dispose()
	{
		EngineHost.Reset();
		Directory.Delete(data, true);
	}

	string Run(string commands)
	{
		return PlayerHarness.Run("standalone Harbourview", commands, data);
	}

	// The camera tool's state at each "show ApplicationTools".
	static string States(string output)
	{
		// The lazy .*? takes the first eToolState after "CameraTool: ", not one from another
		// component on the line.
		return string.Join(",", Values(output, @"CameraTool: .*?eToolState=(\w+)"));
	}

	// position (or euler) of NAME at each show of it.
	static List<Vector3> Poses(string output, string name, string key = "position")
	{
		return Values(output, "^" + Regex.Escape(name) + " active=.*?" + key + @"=\(([^)]*)\)").ConvertAll(delegate(string s)
		{
			string[] p = s.Split(',');
			// The invariant culture parses the "." decimals the output uses, whatever the
			// machine's locale.
			return new Vector3(F(p[0]), F(p[1]), F(p[2]));
		});
	}

	static List<string> Values(string output, string pattern)
	{
		List<string> list = new List<string>();
		foreach (Match m in Regex.Matches(output, pattern, RegexOptions.Multiline))
			list.Add(m.Groups[1].Value);
		return list;
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.002f)
	{
		// 0.002 by default, so the printed poses' rounding passes.
		Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + " got " + actual);
	}

	[Fact]
	public void ModesComeFromTheirButtonsAndTheZoomRulesOnceTheCameraLerpsAreDone()
	{
		string output = Run("wait 6\n" + Cam + "click Floorplan\n" + Tool + "wait 2\nclick Floorplan\n" + Lerps + Tool + Cam
			+ "pinch 600\n" + Lerps + Tool + Cam
			+ "click WalkIn\n" + Lerps + Tool + Cam + "click Home\n" + Lerps + Tool
			+ "pinch -400\n" + Lerps + Tool + Cam + "pinch 600\n" + Lerps + Tool);
		// Home: the orbit view (distance 10, pitch 30) is reached while the projection still lerps, so Floorplan waits.
		Assert.Equal("DOLLHOUSE,FLOORPLAN,DOLLHOUSE,WALK,DOLLHOUSE,FLOORPLAN,DOLLHOUSE", States(output));
		List<Vector3> at = Poses(output, "Main Camera");
		List<Vector3> euler = Poses(output, "Main Camera", "euler");
		// Distance 10 at pitch 30: y = 10 sin 30 = 5, z = -10 cos 30 = -8.66.
		Near(new Vector3(0f, 5f, -8.66f), at[0]);
		Near(new Vector3(30f, 0f, 0f), euler[0]);
		// Info view: top-down over the point the camera looked at, 1.5 x zoom 7 high.
		Near(new Vector3(0f, 10.5f, -4.33f), at[1]);
		Near(new Vector3(90f, 0f, 0f), euler[1]);
		// A pinch of 600 px (15.9 cm x 0.2) takes the zoom under 4: home again.
		Near(new Vector3(0f, 5f, -8.66f), at[2]);
		// Walk: the camera at camerapos on the controller at floor 1's spawn, parented to it.
		Near(new Vector3(2f, 0.7f, -2f), at[3]);
		// Zooming out past 12 goes to info view; back home the projection has lerped to the 60 degree perspective.
		Near(new Vector3(90f, 0f, 0f), euler[4]);
		Matrix4x4 p = Camera.main.projectionMatrix;
		// A perspective matrix: row 3 is (0, 0, -1, 0) and [1, 1] is 1 / tan(60 / 2) = 1.732.
		Assert.Equal(-1f, p[3, 2], 4);
		Assert.Equal(0f, p[3, 3], 4);
		Assert.Equal(1f / Mathf.Tan(30f * Mathf.Deg2Rad), p[1, 1], 3);
		Assert.False(PlayerHarness.Get<ApplicationManager>("ApplicationManager").bModeChanging);
		// Home clears only depth on the main camera: the camera that renders first clears the colour.
		Assert.Equal(CameraClearFlags.Depth, Camera.main.clearFlags);
		List<Camera> cameras = new List<Camera>(UnityEngine.Object.FindObjectsOfType<Camera>());
		cameras.Sort(delegate(Camera a, Camera b) { return a.depth.CompareTo(b.depth); });
		// Sorted by depth, cameras[0] renders first.
		Assert.NotEqual(CameraClearFlags.Depth, cameras[0].clearFlags);
	}

	[Fact]
	public void GesturesOrbitZoomAndPanInHomeRotateZoomAndPanInInfoViewAndTurnTheViewInWalk()
	{
		string output = Run(Ready + "drag 100 -50\npinch 378\npan 100 0\nwait 2\n" + Cam
			+ "click WalkIn\n" + Lerps + "drag 1000 0\npan 100 0\nwait 2\n" + Cam
			+ "click Floorplan\n" + Lerps + Cam + "drag 100 0\ntwist 30\npinch 189\npan 100 0\nwait 2\n" + Cam);
		List<Vector3> at = Poses(output, "Main Camera");
		List<Vector3> euler = Poses(output, "Main Camera", "euler");
		// Home: yaw +20, pitch 30 + 10, distance 10 - 2, panned 1 m to the left of the view.
		Quaternion q = Quaternion.Euler(40f, 20f, 0f);
		// The orbit offset rotated by the pitch and yaw, then the pan along the view's left.
		Near(q * new Vector3(0f, 0f, -8f) + q * new Vector3(-1f, 0f, 0f), at[0]);
		Near(new Vector3(40f, 20f, 0f), euler[0]);
		// Walk: a 1000 px drag (2.646 cm a frame, then decelerating) turns the view 1.764 degrees to the left; no pan there.
		Assert.Contains("pan ignored", output);
		Assert.Equal(360f - 1.764f, euler[1].y, 2);
		Assert.Equal(0f, euler[1].x, 3);
		// Info view: drag and twist add 20 + 30 degrees of yaw, the zoom 7 - 1 puts it 9 high
		// (orthographic of half height 6), the pan moves 1 m.
		Assert.Equal(50f, ((euler[3].y - euler[2].y) % 360f + 540f) % 360f - 180f, 2);
		Assert.Equal(90f, euler[3].x, 2);
		Assert.Equal(9f, at[3].y, 2);
		Near(at[2] + Quaternion.Euler(90f, euler[3].y, 0f) * new Vector3(-1f, 0f, 0f), new Vector3(at[3].x, at[2].y, at[3].z));
		// Orthographic: [3, 3] is 1 and [1, 1] is 1 over the half height, 1 / 6.
		Assert.Equal(1f, Camera.main.projectionMatrix[3, 3], 4);
		Assert.Equal(1f / 6f, Camera.main.projectionMatrix[1, 1], 4);
	}
	[Fact]
	public void DoubleTapOnAFloorWalksInThenMoveDoubleTapRPinchAndZoomingDownWork()
	{
		string output = Run(Ready + "doubletap 300 420\n" + Lerps + Fpc + Cam + "doubletap 560 60\nwait 2.5\n" + Fpc + Tool
			+ "key R\n" + Lerps + Tool + "pinch 1200\nwait 1\n" + Tool + Fpc
			+ Lerps + "hold Move 1\n" + Fpc + Cam + "pinch -300\nwait 1\n" + Tool + "pinch -400\n" + Lerps + Tool);
		List<Vector3> fpc = Poses(output, "First Person Controller");
		List<Vector3> cam = Poses(output, "Main Camera");
		// The tapped floor point (behind the south wall's top), the controller's half height above it; the camera at camerapos.
		Near(new Vector3(-3.517f, 0.9f, 1.195f), fpc[0]);
		Near(fpc[0] + new Vector3(0f, 0.7f, 0f), cam[0]);
		// In walk a double-tap low on the screen lerps the controller to that floor point ahead.
		Near(new Vector3(-3.280f, 0.9f, 4.480f), fpc[1]);
		// R goes home; zooming in to 3.65 brings the camera down to the floor inside the south wall: walk there.
		Assert.Equal("WALK,DOLLHOUSE,WALK,WALK,DOLLHOUSE", States(output));
		Assert.Equal(0f, fpc[2].x, 3);
		Assert.Equal(0.9f, fpc[2].y, 3);
		Assert.InRange(fpc[2].z, -4.6f, -3.1f);
		// Holding Move a second: 31 MOVE events (the press and 30 frames; the release sends none) of the camera tool (0.1 m/s) and the gyroscope tool (1 m/s), forward;
		// the camera, parented to the controller, follows. A pinch of -300 px is too weak to leave walk, -400 leaves it.
		Near(fpc[2] + new Vector3(0f, 0f, 31f * 1.1f / 30f), fpc[3]);
		Near(fpc[3] + new Vector3(0f, 0.7f, 0f), cam[1]);
		// Leaving walk takes the camera off the controller.
		Assert.Null(Camera.main.transform.parent);
	}

	[Fact]
	public void DoubleTapsOnAWallTheSkyASpotTooNearAWallOrUnderTheUIDoNotWalkIn()
	{
		// South wall, sky, floor 0.2 m from the north wall; then in info view under the HelpBanner button, and beside it.
		string output = Run(Ready + "doubletap 512 384\ndoubletap 512 760\ndoubletap 370 495\n" + Tool
			+ "click Floorplan\n" + Lerps + "doubletap 662 718\n" + Tool + Fpc + "doubletap 662 600\n" + Tool + Fpc);
		Assert.Contains("HIT!South", output);
		Assert.Equal(2, Regex.Matches(output, "HIT!FloorBox").Count);
		Assert.Equal("DOLLHOUSE,FLOORPLAN,WALK", States(output));
		List<Vector3> fpc = Poses(output, "First Person Controller");
		// None of the first double-taps moved the controller from floor 1's spawn.
		Near(new Vector3(2f, 0f, -2f), fpc[0]);
		// Beside the button the same floor walks in: 2.73 m right, 0.39 m behind the floor plan's centre.
		Near(new Vector3(2.734f, 0.9f, -0.391f), fpc[1], 0.01f);
	}

	[Fact]
	public void FloorButtonsShowOneFloorMoveTheControllerToItsSpawnAndRefuseAMissingFloor()
	{
		const string Floors = "show LoadedProperty/Level_01\nshow LoadedProperty/Level_02\n" + Fpc;
		string output = Run(Ready + "click Floor2\n" + Lerps + Floors + Cam + "click Floor3\n" + Floors + "click Floor1\n" + Floors
			+ "click FloorToggle\n" + Floors + "click FloorToggle\n" + Floors);
		// One pair (Level_01, Level_02) for each button: Floor3 is refused and keeps floor 2 alone
		// shown, and the toggle switches between the two floors.
		Assert.Equal("False,True,False,True,True,False,False,True,True,False",
			string.Join(",", Values(output, @"Floor: enabled=True, bVisible=(\w+)")));
		List<Vector3> fpc = Poses(output, "First Person Controller");
		Vector3 spawn1 = new Vector3(2f, 0f, -2f), spawn2 = new Vector3(-2f, 3f, -2f);
		Near(spawn2, fpc[0]);
		Near(spawn2, fpc[1]);
		Near(spawn1, fpc[2]);
		Near(spawn2, fpc[3]);
		Near(spawn1, fpc[4]);
		// The dollhouse camera orbits floor 2's pivot, 3 m up.
		Near(new Vector3(0f, 8f, -8.66f), Poses(output, "Main Camera")[0]);
		// Floor 2 hidden: its renderers and colliders off.
		Assert.False(GameObject.Find("LoadedProperty/Level_02/Walls/North").GetComponent<Renderer>().enabled);
		Assert.False(GameObject.Find("LoadedProperty/Level_02/Fixes/FloorColliders/FloorBox").GetComponent<BoxCollider>().enabled);
		Assert.True(GameObject.Find("LoadedProperty/Level_01/Walls/North").GetComponent<Renderer>().enabled);
	}
}
