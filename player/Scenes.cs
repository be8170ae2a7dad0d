// The host's scenes (what Unity's scene files would hold): one builder a level, setting inspector values as a designer would have.
using System;
using UnityEngine;

public static partial class Scenes
{
	// Set by the player's --host argument: the catalogue and bundles come from this URL instead of StreamingAssets.
	public static string hostUrl;

	/// <summary>
	/// The child takes its parent's layer, so everything under a UI-layer root stays on that layer.
	/// </summary>
	static GameObject Make(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>
	/// A named child carrying a widget of type T, such as UILabel, UISprite or UITexture.
	/// </summary>
	static T Label<T>(string name, GameObject parent) where T : UIWidget
	{
		return Make(name, parent).AddComponent<T>();
	}

	static Camera MainCamera(Vector3 position)
	{
		GameObject go = Make("Main Camera", null);
		// Camera.main, which Program's gesture commands need, is found by this tag.
		go.tag = "MainCamera";
		go.transform.position = position;
		return go.AddComponent<Camera>();
	}

	// The NGUI camera with its panel; widgets go under the panel.
	static GameObject UIPanelRoot()
	{
		// The layer is set on the root before its children are made, so Make copies it down to the
		// Camera and the Panel.
		GameObject root = Make("UI Root", null);
		root.layer = LayerMask.NameToLayer("UI");
		GameObject cam = Make("Camera", root);
		cam.AddComponent<Camera>();
		cam.AddComponent<UICamera>();
		GameObject panel = Make("Panel", cam);
		panel.AddComponent<UIPanel>();
		return panel;
	}

	// Level 0: the DataManager (kept across loads: its Awake calls DontDestroyOnLoad) and the splash.
	public static void Splash()
	{
		GameObject dm = Make("DataManager", null);
		dm.AddComponent<CoroutineManager>();
		DataManager data = dm.AddComponent<DataManager>();
		data.autoDownloadDatabase = true;
		data.platformString = "Standalone";
		// Streaming assets are used only without a host URL; otherwise the hosted path is set to
		// it.
		data.loadFromStreamingAssets = hostUrl == null;
		if (hostUrl != null)
			data.hostedDataPath = hostUrl;

		MainCamera(Vector3.zero);
		GameObject panel = UIPanelRoot();
		Label<UILabel>("Logo", panel).text = "Scann3D";

		GameObject go = Make("SplashManager", null);
		AudioSource source = go.AddComponent<AudioSource>();
		// A fresh clip, named so the splash sound can be identified in show output.
		source.clip = new AudioClip();
		source.clip.name = "SplashChime";
		go.AddComponent<SplashManager>().splashSoundSource = source;
		go.AddComponent<ChangeScene>().MinimumDelay = 3f;
	}

	// The card a property gets in the outliner (the small layout's card has no tagline or description).
	static GameObject CardPrefab(string name, bool full)
	{
		// The card stays an inactive template: MarkPrefab runs only after every child and
		// component is in place.
		GameObject card = Make(name, null);
		card.layer = LayerMask.NameToLayer("UI");
		card.AddComponent<UIWidget>();
		PropertyUI ui = card.AddComponent<PropertyUI>();
		Fill(ui, card, full);
		ui.startLoadBar = Make("StartLoadBar", card);
		Label<UILabel>("Label", ui.startLoadBar).text = "Download";
		ui.loadingBar = Make("LoadingBar", card);
		ui.downloadSlider = Make("Slider", ui.loadingBar).AddComponent<UISlider>();
		ui.downloadSlider.value = 0f;
		ui.downloadPercent = Label<UILabel>("Percent", ui.loadingBar);
		ui.experienceBar = Make("ExperienceBar", card);
		Label<UILabel>("Label", ui.experienceBar).text = "Experience";
		GameObject banner = Make("Banner", card);
		banner.AddComponent<UIWidget>();
		GameObject back = Make("Back", banner);
		back.AddComponent<UIWidget>();
		ui.bannerColour = Label<UISprite>("Colour", back);
		ui.bannerText = Label<UILabel>("Text", banner);
		SelectPropertyUIButton button = card.AddComponent<SelectPropertyUIButton>();
		button.uiEvent = OutlinerUIEvent.SELECTPROPERTY;
		button.propertyUI = ui;
		EngineHost.MarkPrefab(card);
		return card;
	}

	static void Fill(PropertyUI ui, GameObject parent, bool full)
	{
		// Without full, title and description stay unset.
		ui.thumbnailUI = Label<UITexture>("Thumbnail", parent);
		ui.price = Label<UILabel>("Price", parent);
		ui.address = Label<UILabel>("Address", parent);
		ui.suburb = Label<UILabel>("Suburb", parent);
		if (full)
		{
			ui.title = Label<UILabel>("Title", parent);
			ui.description = Label<UILabel>("Description", parent);
		}
	}

	// A row of cells; PropertyUIRow fills them from the last child back, so Col1 (the left) is made last.
	static GameObject RowPrefab(string name, int columns)
	{
		GameObject row = Make(name, null);
		row.layer = LayerMask.NameToLayer("UI");
		row.AddComponent<UIWidget>();
		row.AddComponent<PropertyUIRow>();
		// Counting down makes the children Col3, Col2, Col1 for three columns.
		for (int i = columns; i >= 1; i--)
		{
			GameObject col = Make("Col" + i, row);
			col.AddComponent<UIWidget>();
			Make("Cell", col).AddComponent<UIWidget>();
		}
		EngineHost.MarkPrefab(row);
		return row;
	}

	static OutlinerUILayout Layout(string name, GameObject parent, int columns, GameObject card)
	{
		OutlinerUILayout layout = Make(name, parent).AddComponent<OutlinerUILayout>();
		layout.columns = columns;
		// The row prefab is named after the layout, such as "MediumRow".
		layout.rowPrefab = RowPrefab(name + "Row", columns);
		layout.propertyPrefab = card;
		return layout;
	}

	// Level 1, outliner: the catalogue's cards, the property bar and the buttons.
	public static void Outliner()
	{
		MainCamera(new Vector3(0f, 1f, -10f));
		GameObject app = Make("ApplicationManager", null);
		app.tag = "ApplicationManager";
		OutlinerManager outliner = app.AddComponent<OutlinerManager>();
		OutlinerUIManager ui = app.AddComponent<OutlinerUIManager>();
		app.AddComponent<ToolManager>();

		GameObject panel = UIPanelRoot();
		GameObject scroll = Make("Scroll View", panel);
		scroll.AddComponent<UIPanel>();
		ui.uiScrollView = scroll.AddComponent<UIScrollView>();
		// Both layouts sit under the ApplicationManager, not under the UI panel.
		ui.mediumLayout = Layout("Medium", app, 3, CardPrefab("Card", true));
		ui.smallLayout = Layout("Small", app, 4, CardPrefab("SmallCard", false));

		GameObject bar = Make("PropertyBar", panel);
		bar.AddComponent<UIWidget>();
		ui.propertyBar = bar.AddComponent<PropertyUI>();
		Fill(ui.propertyBar, bar, true);

		GameObject buttons = Make("Buttons", panel);
		// One button per event except NONE and SELECTPROPERTY, named after the event so click can
		// target it; SORT's label stays empty in sortLabel, the others show their name.
		foreach (OutlinerUIEvent e in Enum.GetValues(typeof(OutlinerUIEvent)))
		{
			if (e == OutlinerUIEvent.NONE || e == OutlinerUIEvent.SELECTPROPERTY)
				continue;
			GameObject button = Make(e.ToString(), buttons);
			button.AddComponent<UISprite>();
			button.AddComponent<OutlinerUIButton>().uiEvent = e;
			if (e == OutlinerUIEvent.SORT)
				ui.sortLabel = Label<UILabel>("Label", button);
			else
				Label<UILabel>("Label", button).text = e.ToString();
		}

		ui.loadingOverlay = Make("LoadingOverlay", panel);
		Label<UILabel>("Label", ui.loadingOverlay).text = "Loading...";
		// Hidden from the start; show can still find it because it searches inactive objects.
		ui.loadingOverlay.SetActive(false);
	}

	// Level 1, id: type a property's id and submit; the slider and percent climb, the door opens, the viewer follows.
	public static void ID()
	{
		Camera cam = MainCamera(new Vector3(0f, 1.6f, -6f));
		// Disabled until the manager plays it, and handed over as cameraAnim below.
		Animator anim = cam.gameObject.AddComponent<Animator>();
		anim.enabled = false;

		GameObject app = Make("ApplicationManager", null);
		app.tag = "ApplicationManager";
		IDSceneManager manager = app.AddComponent<IDSceneManager>();

		GameObject panel = UIPanelRoot();
		GameObject title = Make("Title", panel);
		title.AddComponent<UILabel>().text = "Enter a property ID";
		GameObject inputGo = Make("Input", panel);
		UIInput input = inputGo.AddComponent<UIInput>();
		Label<UILabel>("Label", inputGo);
		GameObject submit = Make("Submit", panel);
		submit.AddComponent<UISprite>();
		submit.AddComponent<IDSubmit>().inputField = input;
		Label<UILabel>("Label", submit).text = "Go";

		GameObject slider = Make("Slider", panel);
		slider.AddComponent<UIWidget>();
		manager.downloadSlider = slider.AddComponent<UISlider>();
		manager.downloadSlider.value = 0f;
		// A one-unit fade from 1 to 0, disabled until started.
		TweenAlpha fade = slider.AddComponent<TweenAlpha>();
		fade.from = 1f;
		fade.to = 0f;
		fade.duration = 1f;
		fade.enabled = false;
		manager.downloadAlphaTween = fade;
		manager.downloadPercent = Label<UILabel>("Percent", panel);
		manager.downloadPercent.text = "0%";

		manager.cameraAnim = anim;
		manager.door = Make("Door", null);
		manager.door.transform.position = new Vector3(0f, 1f, 0f);
		manager.door.AddComponent<MeshRenderer>();
		// The door starts hidden; toggleObjects names the title, input and submit button as a
		// group.
		manager.door.SetActive(false);
		manager.toggleObjects = new GameObject[] { title, inputGo, submit };
	}

	// Level 1, standalone: downloads the named property's standalone bundle and opens the viewer.
	public static void Standalone(string name)
	{
		MainCamera(Vector3.zero);
		GameObject panel = UIPanelRoot();
		Label<UILabel>("Loading", panel).text = "Loading " + name + "...";
		// The same name is shown in the loading label and given to the StandaloneManager.
		Make("StandaloneManager", null).AddComponent<StandaloneManager>().propertyName = name;
	}
}
