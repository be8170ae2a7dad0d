// Tests of the other components (JOBS.md 24-26) through the player's scenes.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ComponentTests : IDisposable
{
	/// <summary>
	/// Each test gets its own data folder, so saved preferences never carry from one test to
	/// another.
	/// </summary>
	readonly string data = PlayerHarness.NewDataFolder();
	// The viewer with Harbourview, the camera settled at its orbit view.
	const string Viewer = "wait 10\n";

	public void Dispose()
	{
		EngineHost.Reset();
		// The language is static and one test sets French, so it is cleared before the next test.
		Localization.language = null;
		Directory.Delete(data, true);
	}

	string Run(string commands)
	{
		return PlayerHarness.Run("standalone Harbourview", commands, data);
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", got " + actual);
	}

	// The state that "show NAME" printed for one component, e.g. "BobbingBoat: enabled=False".
	static string Shown(string output, string component)
	{
		int at = output.LastIndexOf("  " + component + ":");
		// LastIndexOf takes the latest "show"; +2 skips the indent. The line must end with a
		// newline, or Substring throws.
		return output.Substring(at + 2, output.IndexOf('\n', at) - at - 2).Trim();
	}

	// A point tapped at depth 2 in the camera's frame, as ObjectGenerator records it.
	static Vector2 Recorded(Camera cam, float x, float y)
	{
		Vector3 p = cam.transform.InverseTransformPoint(cam.ScreenToWorldPoint(new Vector3(x, y, 2f)));
		return new Vector2(p.x, p.y);
	}

	[Fact]
	public void ObjectGeneratorClosesRecordedShapesIntoMeshesAndCancelsUnderThreePoints()
	{
		// Shape 1 has two points and U; shape 2 has three points and U; shape 3 is closed by
		// tapping 260,590, near its first point 250,600; shape 4 stays open.
		Run(Viewer + "key Y\ntap 250 250\ntap 780 250\nkey U\n"
			+ "key Y\ntap 250 250\ntap 780 250\ntap 512 600\nkey U\n"
			+ "key Y\ntap 250 600\ntap 780 600\ntap 512 250\ntap 260 590\n"
			+ "key Y\ntap 250 250\ntap 780 250\ntap 512 600\n");

		// The last shape is still being recorded: two lines between its points and one to the pointer, 120 vertices each.
		Assert.Equal(3, PlayerHarness.Get<ObjectGenerator>("ObjectGenerator").vertexList.Count);
		Assert.Equal(360, GL.lastFrameVertices.Count);

		// Two points and U made nothing; U and a tap on the first point each closed a triangle.
		List<GameObject> made = new List<GameObject>();
		foreach (MeshFilter filter in UnityEngine.Object.FindObjectsOfType<MeshFilter>())
			if (filter.gameObject.name == "GeneratedObject(Clone)")
				made.Add(filter.gameObject);
		Assert.Equal(2, made.Count);

		Camera cam = Camera.main;
		Vector2[][] shapes = {
			new Vector2[] { Recorded(cam, 250, 250), Recorded(cam, 780, 250), Recorded(cam, 512, 600) },
			new Vector2[] { Recorded(cam, 250, 600), Recorded(cam, 780, 600), Recorded(cam, 512, 250) } };
		for (int i = 0; i < 2; i++)
		{
			// The mesh is placed at the centroid of the recorded points, and its vertices are
			// stored relative to it.
			Vector2 centre = (shapes[i][0] + shapes[i][1] + shapes[i][2]) / 3f;
			GameObject shape = made.Find(delegate(GameObject go) { return Vector3.Distance(go.transform.position, cam.transform.TransformPoint(new Vector3(centre.x, centre.y, 2f))) < 0.01f; });
			Assert.NotNull(shape);
			// The generated shape faces the camera, so its forward is opposite the camera's.
			Near(-cam.transform.forward, shape.transform.forward);
			Mesh mesh = shape.GetComponent<MeshFilter>().mesh;
			Assert.Equal(3, mesh.vertices.Length);
			// Sorted because only the set of indices is fixed, not the winding.
			Assert.Equal(new int[] { 0, 1, 2 }, SortedCopy(mesh.triangles));
			Vector3 sum = Vector3.zero;
			foreach (Vector3 v in mesh.vertices)
			{
				sum += v;
				Vector2 point = new Vector2(v.x, v.y) + centre;
				Assert.Contains(shapes[i], delegate(Vector2 p) { return Vector2.Distance(p, point) < 0.001f; });
			}
			// Vertices relative to the centroid of three points always sum to zero.
			Near(Vector3.zero, sum);
		}
	}

	static int[] SortedCopy(int[] values)
	{
		int[] copy = (int[])values.Clone();
		Array.Sort(copy);
		return copy;
	}

	[Fact]
	public void LookingAtAnElevatorNodeTurnsItGreenThenWipesThroughBlackToTheOtherNode()
	{
		// Walk in a metre in front of the lower node, at eye height, facing it.
		const string WalkIn = Viewer + "doubletap 359 415\n";
		// Every run below starts with WalkIn, so its waits count from the same walk-in.
		Run(WalkIn + "wait 1.5");
		Assert.Equal(Color.green, PlayerHarness.Get<Renderer>("ElevatorNode_Lower").material.color);
		Assert.Equal(Color.white, PlayerHarness.Get<Renderer>("ElevatorNode_Upper").material.color);
		Transform wipe = GameObject.Find("WipeThroughBlack").transform;
		Near(new Vector3(0f, -20f, 1f), wipe.localPosition);
		Assert.True(Camera.main.transform.position.y < 2f);

		// After 2.5 s the wipe rises 0.65 s at 12 m/s, the camera moves to the upper node, then the wipe rises 1.3 s more
		// (each phase stops at its last frame within its duration, up to a frame's 0.4 m short).
		Run(WalkIn + "wait 6");
		Camera cam = Camera.main;
		Near(new Vector3(-2.5f, 4.5f, 2f), cam.transform.position);
		Near(Vector3.forward, cam.transform.forward);
		wipe = GameObject.Find("WipeThroughBlack").transform;
		// 0.65 s + 1.3 s = 1.95 s at 12 m/s gives a 23.4 m rise, so y ends at 3.4. Each of the two
		// phases may stop up to 0.4 m short, so y can be as low as 2.6.
		Assert.InRange(wipe.localPosition.y, -20f + 1.95f * 12f - 0.8f, -20f + 1.95f * 12f);
		Assert.Equal(1f, wipe.localPosition.z, 4);
		Assert.Equal(Color.white, PlayerHarness.Get<Renderer>("ElevatorNode_Lower").material.color);

		// Then the upper node, from floor 2, takes the camera down, and the lower node again takes it up, not back down.
		string output = Run(WalkIn + "wait 6\nkey R\nwait 4\nclick Floor2\nwait 4\ndoubletap 359 415\nwait 6.5\nshow Main Camera\n"
			+ "key R\nwait 4\nclick Floor1\nwait 4\ndoubletap 359 415\nwait 6");
		// At y 1.5 the upper node has taken the camera down. The final y of 4.5 shows the lower
		// node then took it up.
		Assert.Contains("Main Camera active=True layer=0 tag=MainCamera position=(-2.5, 1.5, 2)", output);
		Near(new Vector3(-2.5f, 4.5f, 2f), Camera.main.transform.position);
	}

	[Fact]
	public void BoatBobsAfterItsDelayInItsRenderQueueAndIsToggledWithTheEffects()
	{
		string output = Run("wait 5\nkey P\nshow Boat\nkey O\nwait 0.5");
		// Key P turned the effects off when Boat was shown; key O turned them back on before the
		// checks below.
		Assert.Equal("BobbingBoat: enabled=False", Shown(output, "BobbingBoat"));

		GameObject boat = GameObject.Find("Boat");
		BobbingBoat bobbing = boat.GetComponent<BobbingBoat>();
		Assert.True(bobbing.enabled);
		Assert.False(boat.GetComponent<DelayEnable>().enabled);
		Assert.Contains(bobbing, PlayerHarness.Get<EffectManager>("ApplicationManager").toggleableComponents);
		// materials copies each material with its renderQueue, so 3000 is also the assigned
		// material's queue.
		Assert.Equal(3000, boat.GetComponent<Renderer>().materials[0].renderQueue);

		float t = Time.time;
		Assert.Equal(Mathf.Cos(t) * 0.06f - 0.15f, boat.transform.position.y, 3);
		Assert.Equal(Mathf.Sin(t) * 5f, Signed(boat.transform.eulerAngles.x), 2);
		Assert.Equal(Mathf.Sin(t * 0.8f) * 5f, Signed(boat.transform.eulerAngles.z), 2);
	}

	static float Signed(float degrees)
	{
		// eulerAngles run 0..360; a tilt of -5 reads as 355 and maps back to -5.
		return degrees > 180f ? degrees - 360f : degrees;
	}

	[Fact]
	public void ViewerWidgetsShowTheInfoPanelRollByTheirOffsetAndOfferTheLanguages()
	{
		string output = Run(Viewer + "show LanguagePopup\ntype LanguagePopup French\nclick ToolsRollout\nshow ToolsRollout\nclick ToolsRollout\nshow ToolsRollout\n"
			+ "click InfoShow\nshow PropertyInfoPanel\nclick InfoHide\nclick ModeRollout\nwait 0.5");
		Assert.Contains("PropertyInfoPanel active=True", output);
		Assert.False(GameObject.Find("PropertyInfoPanel") != null);
		Near(new Vector3(-120f, 0f, 0f), GameObject.Find("ModeWidget").transform.localPosition);

		Assert.Equal(new string[] { "English", "French" }, PlayerHarness.Get<UIPopupList>("LanguagePopup").items.ToArray());
		// The popup was shown before French was typed, so it still held English.
		Assert.Contains("value=\"English\"", output);
		Assert.Equal("French", Localization.language);

		// The tools rollout's play tween: each click runs ToggleButton.Toggle (its UIButton.onClick), flipping the direction.
		int at = output.IndexOf("playDirection=Reverse");
		// Reverse must come before Forward, which proves the second click flipped the direction
		// back.
		Assert.True(at > 0 && output.IndexOf("playDirection=Forward", at) > 0);
	}

	[Fact]
	public void ViewerWithoutAPropertyShowsTheDebugPlaceholderAndBlendsTheCameraMatrix()
	{
		PlayerHarness.Run("viewer", "wait 8", data);

		Property property = PlayerHarness.Get<Property>("LoadedProperty");
		Assert.NotNull(property.GetComponent<DebugProperty>());
		Assert.NotNull(property.data);
		Assert.Equal(PropertyImportState.AVAILABLE, property.data.importState);
		Assert.Equal(1, property.floorCount);

		Camera cam = Camera.main;
		Matrix4x4 from = cam.projectionMatrix;
		Matrix4x4 to = Matrix4x4.Ortho(-8f, 8f, -6f, 6f, 0.3f, 1000f);
		cam.GetComponent<MatrixBlender>().BlendToMatrix(to, 1f);
		Frames(0.5f);
		// The fraction is read from the last entry that changes; entries equal in both matrices
		// give no fraction.
		float f = 0f;
		for (int i = 0; i < 16; i++)
			if (from[i] != to[i])
				f = (cam.projectionMatrix[i] - from[i]) / (to[i] - from[i]);
		Assert.InRange(f, 0.4f, 0.6f);
		// Every entry must sit at that same fraction, so the whole matrix moves as one lerp.
		for (int i = 0; i < 16; i++)
			Assert.Equal(Mathf.Lerp(from[i], to[i], f), cam.projectionMatrix[i], 4);
		Frames(0.6f);
		// At 1.1 s the 1 s blend is over, so the matrix is exactly the target.
		Assert.Equal(to, cam.projectionMatrix);
	}

	static void Frames(float seconds)
	{
		// Rounds up to whole frames. Float accumulation of t can add one frame more.
		for (float t = 0f; t < seconds; t += EngineHost.frameStep)
			EngineHost.Frame();
	}

	[Fact]
	public void SplashChangesSceneAfterItsMinimumDelayWithoutTheSplashManager()
	{
		EngineHost.Reset();
		EngineHost.persistentDataPath = data;
		EngineHost.dataPath = Program.FindAssets();
		EngineHost.RegisterLevel(0, Scenes.Splash);
		EngineHost.RegisterLevel(1, Scenes.ID);
		EngineHost.Start();
		// With the manager disabled, the scene change must come from the splash's own minimum
		// delay, which falls between 2.9 s and 3.1 s.
		GameObject.Find("SplashManager").GetComponent<SplashManager>().enabled = false;
		Frames(2.9f);
		Assert.Equal(0, Application.loadedLevel);
		Frames(0.2f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(PlayerHarness.Get<IDSceneManager>("ApplicationManager"));
	}
}
