// Host program: the builder of level 2, the viewer scene (what Unity's scene file would hold), with its inspector values.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Layer 5 is Unity's built-in UI layer, and every VUI object is put on it.
	/// </summary>
	const int VUILayer = 5;
	/// <summary>
	/// Measurement prefabs sit on layer 9, which is outside VWalkMask (value 257, bits 0 and 8).
	/// Anything tested against that mask ignores measurement nodes and labels.
	/// </summary>
	const int VMeasureLayer = 9;
	// Default and Walkable: a wall stops a tap.
	const int VWalkMask = (1 << 0) | (1 << 8);

	// The builder of level 2. Creation order is the order of Awake and Start.
	public static void Viewer()
	{
		// GameObject.Find sees only active objects, so an inactive DataManager would not stop a
		// second one being made here.
		if (GameObject.Find("DataManager") == null)
		{
			// The viewer built as the first level (the FLOW viewer): no splash made the DataManager.
			GameObject dataGO = new GameObject("DataManager");
			DataManager data = dataGO.AddComponent<DataManager>();
			dataGO.AddComponent<CoroutineManager>();
			data.loadFromStreamingAssets = true;
			data.platformString = "Standalone";
		}

		// It is made ahead of the managers, so its Awake runs before theirs.
		new GameObject("SetupProperty").AddComponent<SetupProperty>();

		// Managers.
		GameObject appGO = new GameObject("ApplicationManager");
		appGO.tag = "ApplicationManager";
		// AddComponent wakes each component at once, so ToolManager wakes before
		// ApplicationManager on the same object.
		appGO.AddComponent<ToolManager>();
		ApplicationManager app = appGO.AddComponent<ApplicationManager>();
		appGO.AddComponent<EffectManager>();
		appGO.AddComponent<SoundManager>();
		appGO.AddComponent<PropertyManager>();
		appGO.AddComponent<MeasurementManager>();
		UIManager ui = appGO.AddComponent<UIManager>();
		app.tapToWalkMask = VWalkMask;

		// The main camera and its controls.
		GameObject camGO = VMake("Main Camera", null, new Vector3(0f, 8f, -12f));
		camGO.tag = "MainCamera";
		// The camera is pitched 30° down from a height of 8, so its line of sight meets y 0 about
		// 13.9 ahead (8 / tan 30°), near z 1.9.
		camGO.transform.rotation = Quaternion.Euler(30f, 0f, 0f);
		Camera cam = camGO.AddComponent<Camera>();
		cam.clearFlags = CameraClearFlags.Depth;
		camGO.AddComponent<CameraManager>();
		// Below the main camera (which clears only depth outside walk), a camera that clears the colour each frame.
		Camera background = VMake("Background Camera", null, Vector3.zero).AddComponent<Camera>();
		background.clearFlags = CameraClearFlags.SolidColor;
		// Depth -1 draws this camera before the main camera (depth 0) and the UI camera (1), whose
		// depth-only clears keep its colour. It is untagged, so Camera.main never picks it.
		background.depth = -1f;
		camGO.AddComponent<LineRendererGL>();
		CameraFreeLook freeLook = camGO.AddComponent<CameraFreeLook>();
		freeLook.fMinDist = 1f;
		freeLook.fRotXMin = -360f;
		freeLook.fRotXMax = 360f;
		freeLook.fRotYMin = 10f;
		freeLook.fRotYMax = 80f;
		CameraFloorPlan floorPlan = camGO.AddComponent<CameraFloorPlan>();
		floorPlan.fMinDist = 1f;
		floorPlan.fHeightOffset = 14f;
		floorPlan.fRotXMin = -360f;
		floorPlan.fRotXMax = 360f;
		floorPlan.fRotYMin = 0f;
		floorPlan.fRotYMax = 90f;
		CameraFPS fps = camGO.AddComponent<CameraFPS>();
		fps.fRotXMin = -60f;
		fps.fRotXMax = 60f;
		GyroCam gyroCam = camGO.AddComponent<GyroCam>();
		camGO.AddComponent<Skybox>().enabled = false;
		camGO.AddComponent<MatrixBlender>();

		// The first person controller (walk mode), at floor 1's spawn once the floor tool starts.
		GameObject fpcGO = VMake("First Person Controller", null, new Vector3(0f, 1f, 0f));
		CharacterController controller = fpcGO.AddComponent<CharacterController>();
		// With the default centre the capsule spans 0.9 either side of the object. At y 1 its
		// bottom starts 0.1 above y 0.
		controller.height = 1.8f;
		controller.radius = 0.3f;
		TouchMove touchMove = fpcGO.AddComponent<TouchMove>();
		// The eye point is 0.7 above the controller's centre, which is 1.6 above the capsule's
		// bottom (0.9 + 0.7).
		VMake("camerapos", fpcGO, new Vector3(0f, 0.7f, 0f));
		app.firstPersonController = controller;

		// Camera settings: dollhouse, floor plan, walk.
		GameObject settingsGO = VMake("CameraSettings", null, Vector3.zero);
		CameraSettings dollhouse = VSettings("CameraDollhouse", settingsGO, camGO, freeLook, false);
		// Only the floor plan settings are orthographic.
		CameraSettings floorSettings = VSettings("CameraFloorplan", settingsGO, camGO, floorPlan, true);
		CameraSettings walk = VSettings("CameraWalk", settingsGO, camGO, fps, false);
		// The walk settings alone follow the first person controller.
		walk.parentObject = fpcGO;

		// The NGUI camera (orthographic over the UI root, far below the property) and the UI.
		GameObject uiRoot = VMake("UI Root", null, new Vector3(0f, -1000f, 0f));
		uiRoot.layer = VUILayer;
		// The UI camera sees 2 world units of height, so this scale makes 768 panel units fill it.
		// One unit is one pixel on a 768-pixel-tall screen, and y 334 lands at 0.87.
		uiRoot.transform.localScale = Vector3.one * (2f / 768f);
		// This is the same position as the UI Root, so panel (0, 0) is the centre of the UI view.
		GameObject uiCamGO = VMake("NGUICamera", null, new Vector3(0f, -1000f, 0f));
		uiCamGO.layer = VUILayer;
		Camera uiCam = uiCamGO.AddComponent<Camera>();
		uiCam.clearFlags = CameraClearFlags.Depth;
		uiCam.depth = 1f;
		// The aspect is read once, when the scene is built, so a later window resize leaves this
		// projection unchanged. Button edges at ±507 need an aspect of at least 1.32. At 4:3 the
		// view spans ±512 panel units, at 5:4 only ±480.
		float aspect = (float)Screen.width / Screen.height;
		// The clip range is -10 to 10 around the camera, so UI objects at z 0 fall inside it.
		uiCam.projectionMatrix = Matrix4x4.Ortho(-aspect, aspect, -1f, 1f, -10f, 10f);
		app.NGUICamera = uiCamGO.AddComponent<UICamera>();

		GameObject panel = VUI("Scann3DUI", uiRoot, 0f, 0f);
		panel.AddComponent<UIPanel>();
		ui.uiObject = panel;

		GameObject nameGO = VUI("PropertyName", panel, 0f, 278f);
		ui.propertyName = nameGO.AddComponent<UILabel>();

		// Banner overlay: its children are the UX overlays that modes and the banner button show.
		GameObject banner = VUI("BannerOverlay", panel, 0f, 0f);
		UISprite bannerSprite = banner.AddComponent<UISprite>();
		// The banner starts transparent, matching the tween's from value, so a forward play fades
		// it in over 0.5 s.
		bannerSprite.color = new Color(0f, 0f, 0f, 0f);
		TweenAlpha bannerTween = banner.AddComponent<TweenAlpha>();
		bannerTween.from = 0f;
		bannerTween.to = 1f;
		bannerTween.duration = 0.5f;
		bannerTween.enabled = false;
		GameObject uxInfo = VOverlay("UXInfoView", banner, "Drag to rotate, pinch to zoom, zoom in to go back to the dollhouse.");
		GameObject uxWalk = VOverlay("UXWalkIn", banner, "Drag to look around, hold Move to walk, double-tap to move there.");
		GameObject uxHelp = VOverlay("UXHelp", banner, "Double-tap a floor to walk in. Use the tools to measure, browse photos and change floors.");
		// The banner is deactivated after its overlays are made. Each overlay is already inactive,
		// so showing the banner alone shows none of them.
		banner.SetActive(false);
		ui.bannerOverlay = banner;
		VButton("HelpBanner", panel, 150f, 334f).AddComponent<UXBannerButton>().overlay = uxHelp;

		GameObject toolColliderGO = VUI("ToolCollider", panel, 0f, 334f);
		BoxCollider toolCollider = toolColliderGO.AddComponent<BoxCollider>();
		// The collider is the same 90 x 50 as a button at top-row height, but it stays off until
		// enabled.
		toolCollider.size = new Vector3(90f, 50f, 1f);
		toolCollider.enabled = false;
		ui.toolCollider = toolCollider;
		ui.activatedColor = new Color(1f, 0.5f, 0f, 1f);
		ui.deactivatedColor = Color.white;

		// Scene buttons (top row).
		VButton("Return", panel, -350f, 334f).AddComponent<EventButton>().eventType = ViewerEvent.RETURNTOSELECTSCREEN;
		VButton("Synchronise", panel, -250f, 334f).AddComponent<SceneButton>().eventType = AppEvent.SYNCHRONISE;
		VButton("ClearCache", panel, -150f, 334f).AddComponent<SceneButton>().eventType = AppEvent.CLEARCACHE;
		VButton("Exit", panel, 350f, 334f).AddComponent<SceneButton>().eventType = AppEvent.EXIT;
		GameObject language = VButton("LanguagePopup", panel, 250f, 334f);
		language.AddComponent<UIPopupList>();
		language.AddComponent<LanguageSelection>();

		// Property information panel and its show / hide buttons.
		GameObject infoPanel = VUI("PropertyInfoPanel", panel, 250f, 200f);
		infoPanel.AddComponent<UISprite>();
		VUI("InfoText", infoPanel, 0f, 0f).AddComponent<UILabel>();
		infoPanel.SetActive(false);
		UIButtonActivate infoShow = VButton("InfoShow", panel, -350f, 278f).AddComponent<UIButtonActivate>();
		infoShow.target = infoPanel;
		infoShow.state = true;
		UIButtonActivate infoHide = VButton("InfoHide", panel, -250f, 278f).AddComponent<UIButtonActivate>();
		infoHide.target = infoPanel;
		infoHide.state = false;

		// Widgets, rolled out and in by the rollout buttons (bottom row).
		CustomWidget modeWidget = VWidget("ModeWidget", panel, new Vector3(-120f, 0f, 0f));
		// This has the same offset as the mode widget, so both roll out 120 to the left.
		CustomWidget floorWidget = VWidget("FloorWidget", panel, new Vector3(-120f, 0f, 0f));
		CustomWidget measureWidget = VWidget("MeasureWidget", panel, new Vector3(120f, 0f, 0f));
		CustomWidget toolsWidget = VWidget("ToolsWidget", panel, new Vector3(0f, -120f, 0f));
		ui.orderedWidgets.Add(modeWidget);
		ui.orderedWidgets.Add(floorWidget);
		ui.orderedWidgets.Add(measureWidget);
		ui.orderedWidgets.Add(toolsWidget);
		VButton("ModeRollout", panel, -350f, -334f).AddComponent<RolloutButton>().attachedWidget = modeWidget;
		VButton("FloorRollout", panel, -250f, -334f).AddComponent<RolloutButton>().attachedWidget = floorWidget;
		VButton("MeasureRollout", panel, -150f, -334f).AddComponent<RolloutButton>().attachedWidget = measureWidget;
		GameObject toolsRollout = VButton("ToolsRollout", panel, -50f, -334f);
		toolsRollout.AddComponent<RolloutButton>().attachedWidget = toolsWidget;
		// NGUI's way: a play tween on the button aimed at its widget, its direction flipped by ToggleButton.Toggle (on the button's onClick).
		toolsRollout.AddComponent<UIPlayTween>().tweenTarget = toolsWidget.gameObject;
		// Arguments evaluate left to right, so UIButton is added, and wakes, before ToggleButton.
		// Add drops a callback that is already in the list.
		EventDelegate.Add(toolsRollout.AddComponent<UIButton>().onClick, toolsRollout.AddComponent<ToggleButton>().Toggle);

		// Modes (left column).
		ui.modeBtnDollhouse = VEventButton("Home", modeWidget.gameObject, VLeft(0), ViewerEvent.STARTHOME);
		ui.modeBtnFloorplan = VEventButton("Floorplan", modeWidget.gameObject, VLeft(1), ViewerEvent.STARTINFOVIEW);
		ui.modeBtnWalkIn = VEventButton("WalkIn", modeWidget.gameObject, VLeft(2), ViewerEvent.STARTWALKIN);

		// Floors.
		VFloorButton("Floor1", floorWidget.gameObject, VLeft(3), eFloorEvent.FLOOR1);
		VFloorButton("Floor2", floorWidget.gameObject, VLeft(4), eFloorEvent.FLOOR2);
		VFloorButton("Floor3", floorWidget.gameObject, VLeft(5), eFloorEvent.FLOOR3);
		VFloorButton("FloorToggle", floorWidget.gameObject, VLeft(6), eFloorEvent.TOGGLE);

		// Walk: Move fires while held; shown in walk mode only.
		GameObject move = VButton("Move", panel, VLeft(7).x, VLeft(7).y);
		ToolButton moveButton = move.AddComponent<ToolButton>();
		moveButton.eventType = ViewerEvent.MOVE;
		moveButton.bFireContinuously = true;
		move.SetActive(false);

		// Tools widget: gyroscope and Oculus child rollouts.
		CustomChildWidget gyroRollout = VChildWidget("GyroRollout", toolsWidget, new Vector3(0f, 56f, 0f));
		CustomChildWidget oculusRollout = VChildWidget("OculusRollout", toolsWidget, new Vector3(0f, 56f, 0f));
		VButton("GyroRolloutButton", toolsWidget.gameObject, VLeft(8).x, VLeft(8).y).AddComponent<SimpleRolloutButton>().attachedWidget = gyroRollout;
		VButton("OculusRolloutButton", toolsWidget.gameObject, VRight(8).x, VRight(8).y).AddComponent<SimpleRolloutButton>().attachedWidget = oculusRollout;
		GameObject gyroToggle = VButton("GyroToggle", gyroRollout.gameObject, VLeft(9).x, VLeft(9).y);
		gyroToggle.AddComponent<GyroscopeToolButton>().eventType = eGyroEvent.TOGGLE;
		// The toggle starts untappable. Its collider and sprite are handed to WalkInMode below.
		gyroToggle.GetComponent<BoxCollider>().enabled = false;
		VButton("GyroCalibrate", gyroRollout.gameObject, VLeft(10).x, VLeft(10).y).AddComponent<GyroscopeToolButton>().eventType = eGyroEvent.CALIBRATE;
		ui.btnGyroscope = gyroToggle;
		VButton("OculusEnable", oculusRollout.gameObject, VRight(9).x, VRight(9).y).AddComponent<OculusToolButton>().eventType = eOculusEvent.ENABLE;
		VButton("OculusDisable", oculusRollout.gameObject, VRight(10).x, VRight(10).y).AddComponent<OculusToolButton>().eventType = eOculusEvent.DISABLE;

		// Measuring (right column).
		ui.btnMeasureLine = VMeasureButton("MeasureLine", measureWidget.gameObject, VRight(0), eMeasureEvent.STARTLINE);
		ui.btnMeasureArea = VMeasureButton("MeasureArea", measureWidget.gameObject, VRight(1), eMeasureEvent.STARTAREA);
		ui.btnMeasureBox = VMeasureButton("MeasureBox", measureWidget.gameObject, VRight(2), eMeasureEvent.STARTSQUARE);
		VMeasureButton("MeasureHide", measureWidget.gameObject, VRight(3), eMeasureEvent.HIDE);
		VMeasureButton("MeasureShow", measureWidget.gameObject, VRight(4), eMeasureEvent.SHOW);
		VMeasureButton("MeasureToggle", measureWidget.gameObject, VRight(5), eMeasureEvent.TOGGLEVISIBLE);
		VMeasureButton("MeasureCancel", measureWidget.gameObject, VRight(6), eMeasureEvent.CANCEL);

		// Photos: the toggle, and the viewer (hidden until toggled) with next / previous.
		VButton("PhotoToggle", panel, VRight(7).x, VRight(7).y).AddComponent<PhotoToolButton>().eventType = ePhotoEvent.TOGGLE;
		GameObject photoViewer = VUI("PhotoViewer", panel, 0f, 0f);
		UITexture photo = VUI("Photo", photoViewer, 0f, 0f).AddComponent<UITexture>();
		photo.SetDimensions(640, 480);
		VButton("PhotoPrevious", photoViewer, 250f, -278f).AddComponent<PhotoToolButton>().eventType = ePhotoEvent.PREVIOUSPHOTO;
		VButton("PhotoNext", photoViewer, 350f, -278f).AddComponent<PhotoToolButton>().eventType = ePhotoEvent.NEXTPHOTO;
		// A photo button placed by hand (SetupProperty's generated "photo_i" buttons are never made: nothing calls its PhotoCallback).
		PhotoToolButton thirdPhoto = VButton("PhotoThird", photoViewer, 150f, -278f).AddComponent<PhotoToolButton>();
		thirdPhoto.eventType = ePhotoEvent.SWITCH;
		// Index 2 is the third photo, counting from 0.
		thirdPhoto.photoIndex = 2;
		// The viewer is deactivated after its children are made, so they start hidden with it.
		photoViewer.SetActive(false);
		VUI("Photo_Grid", panel, -300f, -220f).AddComponent<UIGrid>().cellWidth = 70f;

		// Flythrough rooms.
		VButton("Bedroom", panel, -350f, -278f).AddComponent<FlythroughToolButton>().eventType = eFlyEvent.BEDROOM;
		VButton("Kitchen", panel, -250f, -278f).AddComponent<FlythroughToolButton>().eventType = eFlyEvent.KITCHEN;
		VButton("Bathroom", panel, -150f, -278f).AddComponent<FlythroughToolButton>().eventType = eFlyEvent.BATHROOM;

		// Modes.
		GameObject modesGO = VMake("Modes", null, Vector3.zero);
		HomeMode home = VMake("HomeMode", modesGO, Vector3.zero).AddComponent<HomeMode>();
		InfoViewMode infoView = VMake("InfoViewMode", modesGO, Vector3.zero).AddComponent<InfoViewMode>();
		infoView.uxOverlay = uxInfo;
		WalkInMode walkIn = VMake("WalkInMode", modesGO, Vector3.zero).AddComponent<WalkInMode>();
		walkIn.uxOverlay = uxWalk;
		walkIn.moveButton = move;
		walkIn.gyroSprite = gyroToggle.GetComponent<UISprite>();
		walkIn.gyroCollider = gyroToggle.GetComponent<BoxCollider>();
		walkIn.gyroRollout = gyroRollout;
		app.mode_home = home;
		app.mode_infoview = infoView;
		app.mode_walkin = walkIn;

		// The Oculus rig: off until the Oculus tool turns it on (then its camera is the main one).
		GameObject ovrGO = VMake("OVRPlayerController", null, new Vector3(0f, 1.7f, -15f));
		GameObject ovrCamGO = VMake("OVRCameraController", ovrGO, Vector3.zero);
		// This camera is also tagged MainCamera, but Camera.main only takes a camera on an active
		// object. camGO stays the main camera while this rig is off.
		ovrCamGO.tag = "MainCamera";
		ovrCamGO.AddComponent<Camera>();
		ovrCamGO.AddComponent<OVRCameraController>();
		ovrCamGO.AddComponent<OculusCameraManager>();
		ovrGO.SetActive(false);

		// Tools (after the managers, whose Awake they read).
		GameObject toolsGO = new GameObject("ApplicationTools");
		toolsGO.tag = "ApplicationTools";
		CameraTool cameraTool = toolsGO.AddComponent<CameraTool>();
		cameraTool.bAllowOnStart = true;
		cameraTool.cameraDollhouse = dollhouse;
		cameraTool.cameraFloor = floorSettings;
		cameraTool.cameraWalk = walk;
		cameraTool.firstPersonController = controller;
		cameraTool.floorUI = floorWidget.gameObject;
		cameraTool.moveUI = move;
		FloorTool floorTool = toolsGO.AddComponent<FloorTool>();
		floorTool.bAllowOnStart = true;
		floorTool.SCANN3DUI = panel;
		MeasurementTool measureTool = toolsGO.AddComponent<MeasurementTool>();
		measureTool.bAllowOnStart = true;
		measureTool.hitLayerMask = VWalkMask;
		GyroscopeTool gyroTool = toolsGO.AddComponent<GyroscopeTool>();
		gyroTool.bAllowOnStart = true;
		gyroTool.gyroCam = gyroCam;
		gyroTool.touchMove = touchMove;
		gyroTool.SCANN3DUI = panel;
		gyroTool.firstPersonController = fpcGO;
		// Not started at load: starting it would switch to the headset.
		OculusTool oculusTool = toolsGO.AddComponent<OculusTool>();
		oculusTool.Scann3DUI = panel;
		oculusTool.OVRCharacterController = ovrGO;
		oculusTool.defaultCamera = camGO;
		FlythroughTool flyTool = toolsGO.AddComponent<FlythroughTool>();
		flyTool.bAllowOnStart = true;

		// PhotoTool sits on its own object, not on ApplicationTools. photoUI and photoHolder are
		// the same viewer object.
		GameObject photoToolGO = new GameObject("PhotoTool");
		PhotoTool photoTool = photoToolGO.AddComponent<PhotoTool>();
		photoTool.bAllowOnStart = true;
		photoTool.photoUI = photoViewer;
		photoTool.photoHolder = photoViewer;
		photoTool.photoSprite = photo;

		// Sound and effects.
		GameObject soundHolder = VMake("SoundHolder", null, Vector3.zero);
		VMake("Ambience", soundHolder, Vector3.zero).AddComponent<AudioSource>().loop = true;
		VMake("Birds", soundHolder, new Vector3(5f, 2f, 5f)).AddComponent<AudioSource>().loop = true;
		GameObject effectHolder = VMake("EffectHolder", null, Vector3.zero);
		VMake("Fireplace", effectHolder, new Vector3(2f, 0.5f, 3f)).AddComponent<ParticleSystem>();
		VMake("Lights", effectHolder, new Vector3(0f, 2.5f, 0f));

		// Wipe through black (the elevator's transition): a child of the camera, rising past its view.
		GameObject wipe = VMake("WipeThroughBlack", camGO, new Vector3(0f, -20f, 1f));
		BlackTransitionMove wipeMove = wipe.AddComponent<BlackTransitionMove>();
		wipeMove.bUseLocalPos = true;
		// With bUseLocalPos the start is in the camera's local space. It equals the spawn
		// position, 20 below the view centre.
		wipeMove.v3StartPos = new Vector3(0f, -20f, 1f);
		// The EffectManager was added to appGO above; its wipe particles live on this camera
		// child.
		appGO.GetComponent<EffectManager>().m_wipeParticles = wipe.AddComponent<ParticleSystem>();

		// Gestures: the two-finger drag (pan), enabled by the dollhouse and floor plan cameras.
		GameObject gestures = VMake("FingerGestures", null, Vector3.zero);
		app.doubleDragRecogniser = gestures.AddComponent<DragRecognizer>();

		// Small scene pieces: a bobbing boat (its bobbing enabled after a delay, handed to the effects),
		// a pair of elevator nodes, the object generator.
		GameObject boat = VMake("Boat", null, new Vector3(12f, -0.15f, 12f));
		VRenderer(boat);
		boat.AddComponent<SetRenderQueue>();
		BobbingBoat bobbing = boat.AddComponent<BobbingBoat>();
		// Awake has already run inside AddComponent. Disabling the component holds back Start and
		// Update until DelayEnable turns it on.
		bobbing.enabled = false;
		DelayEnable delay = boat.AddComponent<DelayEnable>();
		delay.delayedObjects = new MonoBehaviour[] { bobbing };
		delay.delayedAnimators = new Animator[0];
		boat.AddComponent<EffectAdder>().effects.Add(bobbing);

		// The elevator nodes at eye height in the north-west room, one above the other.
		GameObject lower = VMake("ElevatorNode_Lower", null, new Vector3(-2.5f, 1.5f, 2f));
		// The nodes are 3 apart vertically and are linked to each other both ways.
		GameObject upper = VMake("ElevatorNode_Upper", null, new Vector3(-2.5f, 4.5f, 2f));
		ElevatorNode lowerNode = VElevatorNode(lower);
		ElevatorNode upperNode = VElevatorNode(upper);
		lowerNode.otherNodeGameObj = upperNode;
		upperNode.otherNodeGameObj = lowerNode;

		GameObject generatedPrefab = new GameObject("GeneratedObject");
		generatedPrefab.AddComponent<MeshFilter>();
		VRenderer(generatedPrefab);
		EngineHost.MarkPrefab(generatedPrefab);
		new GameObject("ObjectGenerator").AddComponent<ObjectGenerator>().m_objectPrefab = generatedPrefab;

		// Measurement prefabs: a node (dragged by its collider) and a measurement with its label.
		GameObject nodePrefab = new GameObject("MeasurementNode");
		// Layer 9 keeps nodes out of VWalkMask, the same mask each node is given as its
		// hitLayerMask.
		nodePrefab.layer = VMeasureLayer;
		nodePrefab.AddComponent<BoxCollider>();
		VRenderer(nodePrefab);
		nodePrefab.AddComponent<MeasurementNode>().hitLayerMask = VWalkMask;
		EngineHost.MarkPrefab(nodePrefab);

		GameObject measurementPrefab = new GameObject("Measurement");
		measurementPrefab.layer = VMeasureLayer;
		measurementPrefab.AddComponent<Measurement>().measurementNodePrefab = nodePrefab;
		GameObject text = VMake("text", measurementPrefab, Vector3.zero);
		text.layer = VMeasureLayer;
		text.AddComponent<TextMesh>();
		text.AddComponent<BoxCollider>().size = new Vector3(6f, 2f, 1f);
		text.AddComponent<MeasurementText>();
		EngineHost.MarkPrefab(measurementPrefab);
		measureTool.measurementPrefab = measurementPrefab;
	}

	// An object at a local position under a parent (or at a world position), unrotated, unscaled.
	static GameObject VMake(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = Make(name, parent);
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	// A UI object at panel coordinates (pixels from the screen centre).
	static GameObject VUI(string name, GameObject parent, float x, float y)
	{
		GameObject go = VMake(name, parent, new Vector3(x, y, 0f));
		go.layer = VUILayer;
		return go;
	}

	// A button: a sprite and a collider of 90 x 50 pixels.
	static GameObject VButton(string name, GameObject parent, float x, float y)
	{
		GameObject go = VUI(name, parent, x, y);
		go.AddComponent<UISprite>().SetDimensions(90, 50);
		// The collider matches the sprite and is 1 deep. Buttons 56 apart in a column leave 6
		// between their colliders.
		go.AddComponent<BoxCollider>().size = new Vector3(90f, 50f, 1f);
		return go;
	}

	// Panel coordinates of the left and right button columns.
	static Vector2 VLeft(int slot)
	{
		// Slot 0 is the top row's y, 334, and each slot is 56 lower, so slot 10 sits at -226. The
		// columns are at x ±462.
		return new Vector2(-462f, 334f - 56f * slot);
	}

	static Vector2 VRight(int slot)
	{
		return new Vector2(462f, 334f - 56f * slot);
	}

	static GameObject VEventButton(string name, GameObject parent, Vector2 at, ViewerEvent e)
	{
		GameObject go = VButton(name, parent, at.x, at.y);
		go.AddComponent<EventButton>().eventType = e;
		return go;
	}

	static GameObject VFloorButton(string name, GameObject parent, Vector2 at, eFloorEvent e)
	{
		GameObject go = VButton(name, parent, at.x, at.y);
		go.AddComponent<FloorToolButton>().eventType = e;
		return go;
	}

	static GameObject VMeasureButton(string name, GameObject parent, Vector2 at, eMeasureEvent e)
	{
		GameObject go = VButton(name, parent, at.x, at.y);
		go.AddComponent<MeasurementToolButton>().eventType = e;
		return go;
	}

	// A UX overlay: a label under the banner overlay, hidden until shown.
	static GameObject VOverlay(string name, GameObject banner, string message)
	{
		GameObject go = VUI(name, banner, 0f, 0f);
		go.AddComponent<UILabel>().text = message;
		go.SetActive(false);
		return go;
	}

	// A widget that rolls by an offset; its play tween drives its own (disabled) position tween.
	static CustomWidget VWidget(string name, GameObject parent, Vector3 offset)
	{
		GameObject go = VUI(name, parent, 0f, 0f);
		TweenPositionOffset tween = go.AddComponent<TweenPositionOffset>();
		tween.offset = offset;
		tween.duration = 0.3f;
		// The tween is kept off so it does not play at start; the UIPlayTween below plays it.
		tween.enabled = false;
		UIPlayTween play = go.AddComponent<UIPlayTween>();
		// The play tween is aimed at its own object.
		play.tweenTarget = go;
		CustomWidget widget = go.AddComponent<CustomWidget>();
		widget.rolloutTween = play;
		return widget;
	}

	static CustomChildWidget VChildWidget(string name, CustomWidget parent, Vector3 offset)
	{
		GameObject go = VUI(name, parent.gameObject, 0f, 0f);
		TweenPositionOffset tween = go.AddComponent<TweenPositionOffset>();
		tween.offset = offset;
		tween.duration = 0.3f;
		tween.enabled = false;
		UIPlayTween play = go.AddComponent<UIPlayTween>();
		play.tweenTarget = go;
		CustomChildWidget child = go.AddComponent<CustomChildWidget>();
		child.rolloutTween = play;
		child.parentWidget = parent;
		// The link goes both ways: the child knows its parent widget and is in the parent's
		// childrenWidgets.
		parent.childrenWidgets.Add(child);
		return child;
	}

	// Camera settings for one camera control: both lerpers aimed at the main camera.
	static CameraSettings VSettings(string name, GameObject parent, GameObject camGO, CameraControl control, bool ortho)
	{
		GameObject go = VMake(name, parent, Vector3.zero);
		PositionRotationLerper lerper = go.AddComponent<PositionRotationLerper>();
		// Both lerpers move the main camera object, not this settings object.
		lerper.m_target = camGO;
		Matrix4x4Lerper matrixLerper = go.AddComponent<Matrix4x4Lerper>();
		matrixLerper.m_target = camGO;
		CameraSettings settings = go.AddComponent<CameraSettings>();
		settings.cameraControl = control;
		settings.bOrtho = ortho;
		return settings;
	}

	static void VRenderer(GameObject go)
	{
		go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
	}

	static ElevatorNode VElevatorNode(GameObject go)
	{
		go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		VRenderer(go);
		return go.AddComponent<ElevatorNode>();
	}
}
