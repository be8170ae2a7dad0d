// Tests of the viewer's tools, effects, sound and UI widgets (JOBS.md 16-22) through the player's scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ToolTests : IDisposable
{
	// Standalone Harbourview, the dollhouse camera settled at (0, 5, -8.66) looking down 30 degrees:
	// screen rows 150-300 see the South wall (z -5.1), rows 445-480 left of the middle see the floor.
	const string Home = "wait 8\n";

	/// <summary>
	/// Each test leaves the engine reset, so the next one starts from an empty scene.
	/// </summary>
	public void Dispose()
	{
		EngineHost.Reset();
	}

	static string Viewer(string commands)
	{
		return PlayerHarness.Run("standalone Harbourview", Home + commands);
	}

	// Runs the player like PlayerHarness.Run; at each line "#?" (a comment to the player) records what probe sees then.
	static List<string> Probed(string args, string commands, Func<string> probe)
	{
		// Reset and a fresh data folder first, so nothing left by an earlier run reaches this one.
		EngineHost.Reset();
		Environment.SetEnvironmentVariable("SCANN3D_DATA", PlayerHarness.NewDataFolder());
		ProbeReader reader = new ProbeReader(commands, probe);
		TextWriter console = Console.Out;
		// The player's own output is dropped; the finally restores the console even when
		// Program.Run throws, so later tests can still write.
		Console.SetOut(TextWriter.Null);
		try
		{
			Program.Run(args.Split(' '), reader);
		}
		finally
		{
			Console.SetOut(console);
		}
		// One entry for each "#?" the player read, in order; fewer if it stopped reading before
		// the end.
		return reader.seen;
	}

	class ProbeReader : StringReader
	{
		readonly Func<string> probe;
		public readonly List<string> seen = new List<string>();

		public ProbeReader(string commands, Func<string> probe) : base(commands)
		{
			this.probe = probe;
		}

		public override string ReadLine()
		{
			string line = base.ReadLine();
			// The probe runs when the player reads the "#?" line, after the lines before it were
			// read.
			if (line == "#?")
				seen.Add(probe());
			// The line is still passed on, so the player reads it as a comment of its own.
			return line;
		}
	}

	static Measurement[] Measurements()
	{
		// The tests index the result as line, area, box, the order the figures were made in.
		return UnityEngine.Object.FindObjectsOfType<Measurement>();
	}

	static string Label(Measurement m)
	{
		return m.transform.Find("text").GetComponent<TextMesh>().text;
	}

	static Vector3 Node(Measurement m, int i)
	{
		return m.GetNode(i).transform.position;
	}

	// The "active=" of each "show" line in order.
	static string Shown(string output)
	{
		// Multiline lets ^ match at each line, so "Measurement(Clone)#2/text active=False ..."
		// gives "False".
		return string.Join(",", Regex.Matches(output, "^\\S+ active=(\\w+)", RegexOptions.Multiline).Select(delegate(Match x) { return x.Groups[1].Value; }));
	}

	[Fact]
	public void MeasuresLinesAreasAndBoxesDrawsThemAndDraggingANodeUpdatesTheFigure()
	{
		Viewer("click MeasureLine\ntap 974 718\ntap 150 300\ntap 870 300\nclick MeasureArea\ntap 300 445\ntap 450 445\ntap 420 475\ntap 300 445\nclick MeasureBox\ntap 600 180\ntap 750 240\nwait 0.1");
		Measurement[] m = Measurements();
		Assert.Equal(3, m.Length);
		// The tap over the MeasureLine button was not taken: the first node is where the first tap on the wall landed.
		Assert.Equal("(-2.41, 2.30, -5.14)", Node(m[0], 0).ToString("F2"));
		Assert.Equal("3.84M", Label(m[0]));
		// The label is the node distance times 0.8, formatted "#.##": a leading zero is dropped,
		// so 0.39 shows as ".39".
		Assert.Equal((Vector3.Distance(Node(m[0], 0), Node(m[0], 1)) * 0.8f).ToString("#.##") + "M", Label(m[0]));
		Assert.Equal("1.21M2", Label(m[1]));
		Assert.Equal(0.04f, Node(m[1], 2).y, 3);
		// The box: corners 0 and 2 tapped on the wall, 1 beside 0; width * height in square metres (0.8 m a unit).
		Vector3 a = Node(m[2], 0), c = Node(m[2], 2);
		Assert.Equal(new Vector3(c.x, a.y, a.z), Node(m[2], 1));
		Assert.Equal((Mathf.Abs((c.x - a.x) * (c.y - a.y)) * 0.8f * 0.8f).ToString("#.##") + "M2", Label(m[2]));
		Assert.Equal(".39M2", Label(m[2]));
		// 20 segments of two triangles a line; the area and the box: three lines (the last back to the first) and two triangles.
		Assert.Equal(120 + 2 * (360 + 6), GL.lastFrameVertices.Count);
		// The figures are drawn as triangles only, never as GL lines.
		Assert.DoesNotContain(GL.LINES, GL.lastFrameModes);

		// A person drags the line's first node along the wall (the player has no mouse-drag command: the host's input directly).
		EngineHost.MouseDown(new Vector2(150f, 300f));
		EngineHost.Frame();
		EngineHost.MouseMove(new Vector2(300f, 330f));
		EngineHost.Frame();
		EngineHost.MouseUp(new Vector2(300f, 330f));
		EngineHost.Frame();
		// The dragged node stays on the wall's plane.
		Assert.Equal(-5.1f, Node(m[0], 0).z, 3);
		Assert.True(Node(m[0], 0).x > -2f);
		Assert.Equal((Vector3.Distance(Node(m[0], 0), Node(m[0], 1)) * 0.8f).ToString("#.##") + "M", Label(m[0]));
		Assert.NotEqual("3.84M", Label(m[0]));
	}

	[Fact]
	public void HideShowToggleCancelAndSelectingByTheLabel()
	{
		string output = Viewer("click MeasureLine\ntap 150 300\ntap 870 300\nclick MeasureBox\ntap 750 240\ntap 600 180\nclick MeasureHide\nshow Measurement(Clone)#2/text\n"
			+ "click MeasureShow\nshow Measurement(Clone)#2/mnode1\nclick MeasureToggle\nshow Measurement(Clone)#1/text\nclick MeasureToggle\nshow Measurement(Clone)#1/text\n"
			+ "click MeasureLine\ntap 300 300\nshow Measurement(Clone)#3\nclick MeasureCancel\nwait 0.1\nshow Measurement(Clone)#3\n"
			// The line's label, above the middle of the line.
			+ "tap 510 309\nclick MeasureCancel\nwait 0.1");
		// Hide gives False, show True, the two toggles False then True, and the line still being
		// measured True; after cancel, #3 is gone and prints no "active=".
		Assert.Equal("False,True,False,True,True", Shown(output));
		Assert.Contains("no object Measurement(Clone)#3", output);
		// Tapped the other way round, the box has the same figure.
		Measurement box = Assert.Single(Measurements());
		Assert.Equal(".39M2", Label(box));
		// 366: only the box's three lines and two triangles are drawn; the line was taken away by
		// tapping its label.
		Assert.Equal(3 * 120 + 6, GL.lastFrameVertices.Count);
	}

	[Fact]
	public void PhotoToggleShowsTheFirstPhotoNextAndPreviousWrapAndAPhotoButtonShowsItsIndex()
	{
		// The photo each "show Photo" printed, or off.
		Func<string, string> photos = delegate(string output)
		{
			// Pairs each "Photo active=" line with the mainTexture on the next line and drops the
			// "Harbourview_" prefix.
			return string.Join(",", Regex.Matches(output, "^Photo active=(\\w+).*\n.*mainTexture=\"?(\\w*)", RegexOptions.Multiline).Select(delegate(Match x) { return x.Groups[1].Value == "True" ? x.Groups[2].Value.Replace("Harbourview_", "") : "off"; }));
		};
		string seen = PlayerHarness.Run("outliner", "wait 3.5\nclick DOWNLOADCURRENT\nclick VIEWCURRENT\nwait 2\nclick PhotoToggle\nshow Photo\nclick PhotoPrevious\nshow Photo\n"
			+ "click PhotoNext\nshow Photo\nclick PhotoNext\nshow Photo\nclick PhotoThird\nshow Photo\nclick PhotoNext\nshow Photo\nclick PhotoToggle\nshow Photo");
		// Three photos: previous from the first wraps to the last, next from the last wraps to the
		// first.
		Assert.Equal("Kitchen,Garden,Kitchen,Lounge,Garden,Kitchen,off", photos(seen));
		Assert.Equal(ePhotoToolState.DISABLED, PlayerHarness.Get<PhotoTool>("PhotoTool").eToolState);

		// Standalone: no property selected in the catalogue, so no photos; the toggle leaves the viewer off.
		seen = PlayerHarness.Run("standalone Harbourview", "wait 4\nclick PhotoToggle\nshow Photo\nclick PhotoToggle\nshow Photo");
		Assert.Equal("off,off", photos(seen));
		Assert.Equal(ePhotoToolState.DISABLED, PlayerHarness.Get<PhotoTool>("PhotoTool").eToolState);
	}

	[Fact]
	public void GyroViewInWalkFollowsTheAttitudeWalksOnTouchRecalibratesAndEndsWithWalk()
	{
		Func<string> gyro = delegate
		{
			Transform cam = Camera.main.transform;
			return PlayerHarness.Get<GyroCam>("Main Camera").enabled + "/" + PlayerHarness.Get<TouchMove>("First Person Controller").enabled
				+ "/" + PlayerHarness.Get<ApplicationManager>("ApplicationManager").bAllowCamera + " " + cam.eulerAngles.x.ToString("F0") + "," + cam.eulerAngles.y.ToString("F0")
				+ " " + GameObject.Find("First Person Controller").transform.position.z.ToString("F1");
		};
		// The gyroscope is turned 30 degrees about y and held there; "touch 1" holds a touch for
		// one second.
		List<string> seen = Probed("standalone Harbourview --gyro", "wait 8\ndoubletap 384 450\nwait 4.5\n#?\nclick GyroToggle\ngyro 0 30 0\nwait 0.5\n#?\n"
			+ "drag 100 0\nwait 0.2\n#?\ntouch 1\n#?\nclick GyroCalibrate\nwait 0.5\n#?\nclick GyroToggle\n#?\nclick GyroToggle\nwait 0.2\nclick Home\nwait 0.2\n#?\nclick GyroToggle\nwait 0.2\n#?", gyro);
		Assert.Equal(new[]
		{
			"False/False/True 0,0 2.4",
			// The attitude turned 30 degrees about y: the camera turns the other way (Unity's handedness), dragging is off.
			"True/True/False 0,330 2.4", "True/True/False 0,330 2.4",
			// One second's touch walks 2 m forward.
			"True/True/False 0,330 4.4",
			// Calibrating makes the current attitude the zero.
			"True/True/False 0,0 4.4",
			"False/False/True 0,0 4.4",
		}, seen.GetRange(0, 6).ToArray());
		// Leaving walk turns it off, and outside walk the toggle does not hold.
		Assert.StartsWith("False/False/True", seen[6]);
		// The toggle pressed outside walk leaves the gyroscope off.
		Assert.StartsWith("False/False/True", seen[7]);
		Assert.Equal(eGyroToolState.DISABLED, PlayerHarness.Get<GyroscopeTool>("ApplicationTools").eToolState);
		Assert.Equal(eCamToolState.DOLLHOUSE, PlayerHarness.Get<CameraTool>("ApplicationTools").eToolState);

		// Waking with a gyroscope, GyroCam takes the camera's placed rotation as its base: calibrating returns to it.
		PlayerHarness.Run("viewer --gyro", "");
		PlayerHarness.Get<GyroCam>("Main Camera").Recalibrate();
		Assert.Equal(30f, Camera.main.transform.eulerAngles.x, 2);
	}

	[Fact]
	public void OculusSwitchesToTheHeadsetAndBackAndWireframeReachesGlAndTheHeadsetCamera()
	{
		Func<string> oculus = delegate
		{
			GameObject ovr = GameObject.Find("OVRCameraController");
			if (ovr != null)
				ovr.GetComponent<OculusCameraManager>().SetWireframe(true);
			return Camera.main.name + " " + PlayerHarness.Get<UIPanel>("Scann3DUI").enabled + "/" + Screen.showCursor + "/" + (GameObject.Find("Main Camera") != null)
				+ (ovr != null ? " wire " + ovr.GetComponent<OVRCameraController>().WireMode : "");
		};
		List<string> seen = Probed("standalone Harbourview", "wait 4\nclick OculusEnable\n#?\nkey Escape\n#?\nclick OculusEnable\nclick OculusDisable\n#?", oculus);
		// In the headset the UI panel and cursor are off and Main Camera is gone; Escape and
		// OculusDisable both bring them back.
		Assert.Equal(new[] { "OVRCameraController False/False/False wire True", "Main Camera True/True/True", "Main Camera True/True/True" }, seen.ToArray());
		Assert.False(GL.wireframe);

		// The default camera's manager sets GL.wireframe before each frame is drawn.
		CameraManager manager = PlayerHarness.Get<CameraManager>("Main Camera");
		manager.SetWireframe(true);
		// The flag reaches GL only when a frame is drawn.
		Assert.False(GL.wireframe);
		EngineHost.Frame();
		Assert.True(GL.wireframe);
		manager.SetWireframe(false);
		EngineHost.Frame();
		Assert.False(GL.wireframe);
	}

	[Fact]
	public void RoomButtonsAndMNBKeysSetTheFlythroughRoomAndMoveNothing()
	{
		Func<string> room = delegate
		{
			return PlayerHarness.Get<FlythroughTool>("ApplicationTools").eToolState + " " + Camera.main.transform.position + Camera.main.transform.eulerAngles;
		};
		List<string> seen = Probed("standalone Harbourview", "wait 8\n#?\nclick Kitchen\n#?\nclick Bedroom\n#?\nclick Bathroom\n#?\nkey M\n#?\nkey N\n#?\nkey B\n#?", room);
		// M, N and B pick Bedroom, Kitchen and Bathroom.
		Assert.Equal("NONE,KITCHEN,BEDROOM,BATHROOM,BEDROOM,KITCHEN,BATHROOM", string.Join(",", seen.ConvertAll(delegate(string x) { return x.Split(' ')[0]; })));
		// Everything after the state is the camera's pose: all seven probes see the same one, so
		// nothing moved.
		Assert.Single(seen.ConvertAll(delegate(string x) { return x.Substring(x.IndexOf(' ')); }).Distinct());
	}

	[Fact]
	public void EffectsStartOffOTurnsThemOnPOffAndSoundFadesToSilence()
	{
		Func<string> effects = delegate
		{
			Transform holder = GameObject.Find("EffectHolder").transform;
			string state = holder.GetChild(0).gameObject.activeSelf + "/" + holder.GetChild(1).gameObject.activeSelf;
			foreach (AudioSource source in GameObject.Find("SoundHolder").GetComponentsInChildren<AudioSource>())
				state += " " + source.volume;
			return state;
		};
		List<string> seen = Probed("standalone Harbourview", "wait 4\n#?\nkey O\n#?\nkey P\n#?", effects);
		// Effect children 0 and 1 follow O and P; every sound source is at volume 0.
		Assert.Equal(new[] { "False/False 0 0", "True/True 0 0", "False/False 0 0" }, seen.ToArray());
		Assert.Equal(2, PlayerHarness.Get<SoundManager>("ApplicationManager").soundLerpers.Count);
	}

	[Fact]
	public void RolloutsBannerAndToolButtonColours()
	{
		Func<string> ui = delegate
		{
			string state = "";
			foreach (string name in new[] { "ModeWidget", "FloorWidget", "MeasureWidget", "ToolsWidget", "GyroRollout", "OculusRollout" })
			{
				TweenPositionOffset tween = PlayerHarness.Get<TweenPositionOffset>(name);
				// E.g. "ToF1@-120": the first two letters of the name, the first letter of the
				// tween's direction, its factor, and for ToolsWidget its local y.
				state += name.Substring(0, 2) + tween.direction.ToString()[0] + tween.tweenFactor.ToString("0.#") + (name == "ToolsWidget" ? "@" + tween.transform.localPosition.y : "") + " ";
			}
			GameObject banner = GameObject.Find("BannerOverlay");
			return state + "banner " + (banner != null && banner.transform.Find("UXHelp").gameObject.activeSelf) + " line " + PlayerHarness.Get<UISprite>("MeasureLine").color + " box " + PlayerHarness.Get<UISprite>("MeasureBox").color;
		};
		List<string> seen = Probed("standalone Harbourview", "wait 9\nclick ToolsRollout\nwait 0.5\n#?\nclick ToolsRollout\nwait 0.5\n#?\n"
			+ "click GyroRolloutButton\nwait 0.5\n#?\nclick OculusRolloutButton\nwait 0.5\n#?\n"
			+ "click HelpBanner\n#?\ntap 512 600\n#?\nwait 4.5\n#?\nclick HelpBanner\n#?\n"
			+ "click MeasureLine\n#?\ntap 150 300\ntap 870 300\n#?\nclick MeasureBox\n#?\ntap 600 180\ntap 750 240\n#?", ui);
		const string w = "RGBA(1.000, 1.000, 1.000, 1.000)", o = "RGBA(1.000, 0.500, 0.000, 1.000)";
		const string white = " line " + w + " box " + w, orange = " line " + o + " box " + w;
		Assert.Equal(new[]
		{
			// Tools rolled out (forward to the end), the others played back; again: rolled in.
			"MoR0 FlR0 MeR0 ToF1@-120 GyF0 OcF0 banner False" + white,
			"MoR0 FlR0 MeR0 ToR0@0 GyF0 OcF0 banner False" + white,
			// A child rollout rolls out alone among its siblings.
			"MoR0 FlR0 MeR0 ToR0@0 GyF1 OcR0 banner False" + white,
			"MoR0 FlR0 MeR0 ToR0@0 GyR0 OcF1 banner False" + white,
			// The banner: shown; a tap within its 5 s is held until they have passed; shown once only.
			"MoR0 FlR0 MeR0 ToR0@0 GyR0 OcF1 banner True" + white,
			"MoR0 FlR0 MeR0 ToR0@0 GyR0 OcF1 banner True" + white,
			"MoR0 FlR0 MeR0 ToR0@0 GyR0 OcF1 banner False" + white,
			"MoR0 FlR0 MeR0 ToR0@0 GyR0 OcF1 banner False" + white,
			// The line tool's button: the activated colour while measuring, back when done.
			"MoR0 FlR0 MeR0 ToR0@0 GyR0 OcF1 banner False" + orange,
			"MoR0 FlR0 MeR0 ToR0@0 GyR0 OcF1 banner False" + white,
			// The box's button likewise.
			"MoR0 FlR0 MeR0 ToR0@0 GyR0 OcF1 banner False line " + w + " box " + o,
			"MoR0 FlR0 MeR0 ToR0@0 GyR0 OcF1 banner False" + white,
		}, seen.ToArray());
	}
}
