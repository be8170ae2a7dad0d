// Tests of start, catalogue and choosing a property (JOBS.md 1-10, 23) through the player's scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests the player's start, catalogue and property choice by driving its scenes with scripted
/// commands. xUnit builds a new instance for each test, so each test gets its own data folder.
/// Every Run in a test is given that folder, so later runs start again on the PlayerPrefs and
/// bundle cache that earlier runs left. Each Run resets the engine first, and assertions read
/// whatever scene state the last run left behind. The helpers read the cards in the scroll view in
/// display order, along with their names and label texts.
/// </summary>
public class StartTests : IDisposable
{
	/// <summary>
	/// Shared by every Run in this test and deleted in Dispose, so a test can check what a second
	/// start does with the first start's data.
	/// </summary>
	readonly string data = PlayerHarness.NewDataFolder();
	/// <summary>
	/// The splash loads the next screen at three seconds, so after 3.5 seconds the run is on the
	/// catalogue screen (level 1).
	/// </summary>
	const string Loaded = "wait 3.5\n";

	public void Dispose()
	{
		// The last Run leaves its scene in place for the assertions, so it is cleared here before
		// the folder and its kept prefs and cache are removed.
		EngineHost.Reset();
		Directory.Delete(data, true);
	}

	string Run(string args, string commands)
	{
		return PlayerHarness.Run(args, commands, data);
	}

	static DataManager Data()
	{
		return PlayerHarness.Get<DataManager>("DataManager");
	}

	/// <summary>
	/// Regex.Escape makes the part match literally, so text such as "Online sync successful!" is
	/// counted as written. The count is of occurrences that do not overlap.
	/// </summary>
	static int Count(string text, string part)
	{
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	// The cards as shown: rows top to bottom, columns left to right.
	static List<PropertyUI> Cards()
	{
		// A row is a child of the scroll view and holds up to four cells, Col1 to Col4. An empty
		// cell has no child, so a short last row adds fewer cards.
		List<PropertyUI> cards = new List<PropertyUI>();
		Transform scroll = GameObject.Find("Scroll View").transform;
		for (int r = 0; r < scroll.childCount; r++)
		{
			for (int c = 1; c <= 4; c++)
			{
				Transform cell = scroll.GetChild(r).Find("Col" + c + "/Cell");
				if (cell != null && cell.childCount > 0)
					cards.Add(cell.GetChild(0).GetComponent<PropertyUI>());
			}
		}
		return cards;
	}

	static string Names()
	{
		// Gives a comma-separated order such as "Harbourview,Parkside,Hillcrest,Lakehouse" for
		// comparing sort results.
		return string.Join(",", Cards().ConvertAll(delegate(PropertyUI ui) { return ui.associatedProperty.propertyInfo.Find("name"); }));
	}

	static string Text(string path)
	{
		return PlayerHarness.Get<UILabel>(path).text;
	}

	[Fact]
	public void SplashPlaysItsSoundAfterTwoSecondsAndLoadsTheNextScreenAfterThree()
	{
		// Each Run restarts from a reset engine, so three runs of 1.8, 2.5 and 3.3 seconds sample
		// the splash before and after the 2-second sound and the 3-second scene change.
		Run("outliner", "wait 1.8");
		Assert.Equal(0, PlayerHarness.Get<AudioSource>("SplashManager").playOneShotCount);
		Run("outliner", "wait 2.5");
		AudioSource sound = PlayerHarness.Get<AudioSource>("SplashManager");
		Assert.Equal(1, sound.playOneShotCount);
		Assert.Same(sound.clip, sound.lastOneShotClip);
		Assert.Equal(0, Application.loadedLevel);
		Run("outliner", "wait 3.3");
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(GameObject.Find("SplashManager") == null);
		Assert.True(GameObject.Find("DataManager") != null);
	}

	[Fact]
	public void CatalogueComesFromStreamingAssetsThenFromPlayerPrefsWithCachedBundlesLoaded()
	{
		// The first start has no prefs, so the catalogue is read from StreamingAssets.
		// DOWNLOADCURRENT then fetches the default selection, HV01.
		string first = Run("outliner", Loaded + "click DOWNLOADCURRENT\nwait 0.5");
		Assert.Contains("Online sync successful!", first);
		Dictionary<string, ImportedProperty> db = Data().propertyDatabase;
		// The keys are upper case here, but the stored XML keeps the lower-case id, as the check
		// of "pk02" below shows.
		Assert.Equal(new[] { "HV01", "PK02", "HC03", "LK04" }, new List<string>(db.Keys).ToArray());
		Assert.Equal("Properties/Harbourview/Standalone_harbourview.unity3d", db["HV01"].propertyInfo.Find("bundleURL"));
		Assert.Equal("Harbourview_thumb", db["HV01"].propertyInfo.initialImage.name);
		Assert.Equal(256, db["LK04"].propertyInfo.initialImage.width);
		Assert.Contains("<property id=\"pk02\"", PlayerPrefs.GetString("propertyXML"));

		// The same folder again: the catalogue comes from prefs with no new sync. Only HV01's
		// bundle was cached, so it alone is READYTOVIEW with its 3 photos.
		string second = Run("outliner", Loaded);
		Assert.Contains("Loading from player prefs!", second);
		Assert.DoesNotContain("Online sync successful!", second);
		db = Data().propertyDatabase;
		Assert.Equal(4, db.Count);
		Assert.Equal(PropertyImportState.READYTOVIEW, db["HV01"].importState);
		Assert.Equal(3, db["HV01"].photoTextures.Count);
		Assert.Equal(PropertyImportState.AVAILABLE, db["PK02"].importState);

		// Every property cached: three loaders each at start.
		Run("outliner", Loaded + "click MediumRow(Clone)#1/Col2/Cell/Card(Clone)\nclick DOWNLOADCURRENT\nclick MediumRow(Clone)#1/Col3/Cell/Card(Clone)\nclick DOWNLOADCURRENT\n"
			+ "click MediumRow(Clone)#2/Col1/Cell/Card(Clone)\nclick DOWNLOADCURRENT\nwait 0.5");
		// By now all four bundles are cached, so this start loads every one at once and must
		// finish with no exception in its output.
		string third = Run("outliner", Loaded);
		Assert.DoesNotContain("Exception", third);
		foreach (ImportedProperty property in Data().propertyDatabase.Values)
			Assert.Equal(PropertyImportState.READYTOVIEW, property.importState);
	}

	[Fact]
	public void CatalogueComesFromTheHostOrLogsTheErrorWhenItCannotBeRead()
	{
		// Url ends in "/", so appending "data" makes the host the server's /data/ path, which maps
		// to the shipped Bundles folder.
		using (LoopbackServer server = new LoopbackServer(PlayerHarness.Bundles))
		{
			Run("outliner --host " + server.Url + "data", Loaded);
			Assert.Equal(4, Data().propertyDatabase.Count);
			Assert.Equal("Hillcrest_thumb", Data().propertyDatabase["HC03"].propertyInfo.initialImage.name);
			// The server counts every request it receives, including any answered with 404.
			Assert.Equal(5, server.Requests);

			// The folder is emptied so that this start has no prefs catalogue to fall back on.
			// Every path under /missing/ answers 404, and the failed read leaves no propertyXML
			// behind.
			Directory.Delete(data, true);
			Directory.CreateDirectory(data);
			string output = Run("outliner --host " + server.Url + "missing", Loaded);
			Assert.Contains("404", output);
			Assert.Empty(Data().propertyDatabase);
			Assert.Empty(Cards());
			Assert.False(PlayerPrefs.HasKey("propertyXML"));
		}
	}

	[Fact]
	public void OutlinerShowsACardPerPropertyWithBannersAndSelectsTheClickedOne()
	{
		// Each show line prints an object's fields to the output, which is where the address and
		// texture-name checks below look.
		string output = Run("outliner", Loaded + "show PropertyBar/Address\nshow MediumRow(Clone)#1/Col1/Cell/Card(Clone)/Thumbnail\nclick MediumRow(Clone)#1/Col2/Cell/Card(Clone)");
		Assert.Contains("text=\"12 Harbour Street\"", output);
		List<PropertyUI> cards = Cards();
		Assert.Equal("Harbourview,Parkside,Hillcrest,Lakehouse", Names());
		Assert.Equal("$850000", cards[0].price.text);
		Assert.Equal("12 Harbour Street", cards[0].address.text);
		Assert.Equal("Balmain", cards[0].suburb.text);
		Assert.Equal("Water views on two levels", cards[0].title.text);
		Assert.StartsWith("A two-storey terrace", cards[0].description.text);
		Assert.Contains("mainTexture=\"Harbourview_thumb\"", output);
		string[] banners = { "Sold", "Featured", "New" };
		Color[] colours = { Color.red, Color.yellow, Color.blue };
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(banners[i], cards[i].bannerText.text);
			Assert.Equal(colours[i], cards[i].bannerColour.color);
		}
		// Only the first three properties have a banner, so the fourth card has no Banner child at
		// all.
		Assert.Null(cards[3].transform.Find("Banner"));

		Assert.Equal("Parkside", Data().selectedProperty.propertyInfo.Find("name"));
		// Clicking the second card highlights it: its thumbnail alpha is 1 while the others stay
		// at 0.5.
		Assert.Equal(new[] { 0.5f, 1f, 0.5f, 0.5f }, cards.ConvertAll(delegate(PropertyUI ui) { return ui.thumbnailUI.color.a; }).ToArray());
		Assert.Equal("4 Park Lane", Text("PropertyBar/Address"));
		Assert.Equal("$620000", Text("PropertyBar/Price"));
	}

	[Fact]
	public void SortCyclesTypeAzPriceAndReverseFlipsTheOrder()
	{
		// The clicks are counted from a fresh start in each run: one click gives A-Z, two give
		// Price, and three wrap back to Type.
		Run("outliner", Loaded);
		Assert.Equal("Sort by: Type", Text("SORT/Label"));
		Run("outliner", Loaded + "click SORT");
		Assert.Equal("Sort by: A-Z", Text("SORT/Label"));
		Assert.Equal("Lakehouse,Harbourview,Hillcrest,Parkside", Names());
		Run("outliner", Loaded + "click SORT\nclick SORT");
		Assert.Equal("Sort by: Price", Text("SORT/Label"));
		Assert.Equal("Lakehouse,Parkside,Harbourview,Hillcrest", Names());
		Run("outliner", Loaded + "click SORT\nclick SORT\nclick SORT");
		Assert.Equal("Sort by: Type", Text("SORT/Label"));
		// The Type sort differs from the order first shown (Harbourview first), so the label at
		// start does not describe the order the cards are in.
		Assert.Equal("Lakehouse,Parkside,Hillcrest,Harbourview", Names());
		Run("outliner", Loaded + "click SORT\nclick SORT\nclick SORT\nclick REVERSESORT");
		// REVERSESORT after the Type sort turns that order end for end.
		Assert.Equal("Harbourview,Hillcrest,Parkside,Lakehouse", Names());

		// Two listings at one price keep their order.
		List<PropertyUI> pair = Cards().GetRange(0, 2);
		PropertyUI first = pair[0];
		// The second card's price string is overwritten with the first's, so both compare equal.
		// SortProperties sorts the list it is given in place.
		pair[1].associatedProperty.propertyInfo.information["price"] = first.associatedProperty.propertyInfo.Find("price");
		new PropertySorter().SortProperties(pair, PropertySorter.SortType.PRICE, PropertySorter.SortDirection.FORWARD);
		Assert.Same(first, pair[0]);
	}

	[Fact]
	public void LayoutsRebuildTheCardsKeepingTheHighlight()
	{
		// In the medium layout, rows hold three cards, so the fourth card (Lakehouse) is MediumRow
		// #2 Col1. The small layout puts all four in a single row, keeping that card highlighted.
		Run("outliner", Loaded + "click MediumRow(Clone)#2/Col1/Cell/Card(Clone)\nclick ACTIVATESMALL");
		Transform scroll = GameObject.Find("Scroll View").transform;
		Assert.Equal(1, scroll.childCount);
		Assert.Equal("SmallRow(Clone)", scroll.GetChild(0).name);
		Assert.Equal(4, Cards().Count);
		Assert.Equal("SmallCard(Clone)", Cards()[3].name);
		Assert.Equal(new[] { 0.5f, 0.5f, 0.5f, 1f }, Cards().ConvertAll(delegate(PropertyUI ui) { return ui.thumbnailUI.color.a; }).ToArray());

		// Going back to medium rebuilds two rows (3 + 1) in catalogue order, with the highlight
		// still on the fourth card.
		Run("outliner", Loaded + "click MediumRow(Clone)#2/Col1/Cell/Card(Clone)\nclick ACTIVATESMALL\nclick ACTIVATEMEDIUM");
		scroll = GameObject.Find("Scroll View").transform;
		Assert.Equal(2, scroll.childCount);
		Assert.Equal("Harbourview,Parkside,Hillcrest,Lakehouse", Names());
		Assert.Equal(1f, Cards()[3].thumbnailUI.color.a);
		Assert.Equal(0.5f, Cards()[0].thumbnailUI.color.a);
	}

	[Fact]
	public void DownloadFetchesTheSelectedBundleAndPhotosAndShowsTheExperienceBar()
	{
		// The third card is Hillcrest (HC03), so only its card switches to the experience bar.
		// Harbourview's card still offers the start-load bar.
		Run("outliner", Loaded + "click MediumRow(Clone)#1/Col3/Cell/Card(Clone)\nclick DOWNLOADCURRENT\nwait 0.5");
		ImportedProperty hc = Data().propertyDatabase["HC03"];
		Assert.Equal(PropertyImportState.READYTOVIEW, hc.importState);
		Assert.Equal("Hillcrest_prefab", hc.propertyMesh.name);
		Assert.Equal(new[] { "Hillcrest_Kitchen", "Hillcrest_Lounge", "Hillcrest_Garden" }, hc.photoTextures.ConvertAll(delegate(Texture2D t) { return t.name; }).ToArray());
		PropertyUI card = Cards()[2];
		Assert.True(card.experienceBar.activeSelf);
		Assert.False(card.loadingBar.activeSelf);
		Assert.False(card.startLoadBar.activeSelf);
		Assert.True(Cards()[0].startLoadBar.activeSelf);
		// The cache entry is keyed by finalDataPath plus the catalogue's bundleURL, at version 1.
		Assert.True(Caching.IsVersionCached(ApplicationSettings.finalDataPath + hc.propertyInfo.Find("bundleURL"), 1));

		// A bundle that is not one: the property is unavailable and its card shows no bar.
		string folder = PlayerHarness.NewDataFolder();
		// The real catalogue is served, but the Harbourview bundle is replaced by text. This run
		// uses a new data folder, so nothing cached can mask the bad file.
		File.Copy(Path.Combine(PlayerHarness.Bundles, "propertydata.xml"), Path.Combine(folder, "propertydata.xml"));
		Directory.CreateDirectory(Path.Combine(folder, "Properties", "Harbourview"));
		File.WriteAllText(Path.Combine(folder, "Properties", "Harbourview", "Standalone_harbourview.unity3d"), "not a bundle");
		using (LoopbackServer server = new LoopbackServer(folder))
		{
			PlayerHarness.Run("outliner --host " + server.Url + "data", Loaded + "click DOWNLOADCURRENT\nwait 0.5");
		}
		Directory.Delete(folder, true);
		Assert.Equal(PropertyImportState.UNAVAILABLE, Data().propertyDatabase["HV01"].importState);
		Assert.False(Cards()[0].loadingBar.activeSelf);
	}

	[Fact]
	public void ViewOpensTheViewerWithTheDownloadedPropertyAndRefusesOneNotDownloaded()
	{
		// VIEWCURRENT on an undownloaded property stays on level 1 behind the overlay.
		// Instantiating its empty mesh throws, and the exception text reaches the output.
		string output = Run("outliner", Loaded + "click VIEWCURRENT\nwait 0.5");
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(GameObject.Find("LoadingOverlay") != null);
		Assert.True(GameObject.Find("LoadedProperty") == null);
		Assert.Contains("ArgumentException: The Object you want to instantiate is null.", output);

		Run("outliner", Loaded + "click DOWNLOADCURRENT\nclick VIEWCURRENT\nwait 0.5");
		Assert.Equal(2, Application.loadedLevel);
		Property property = PlayerHarness.Get<Property>("LoadedProperty");
		Assert.Equal("Harbourview", property.data.propertyInfo.Find("name"));
		// The viewer shows the catalogue's own selected object, not a copy of it.
		Assert.Same(Data().selectedProperty, property.data);
	}

	[Fact]
	public void SynchroniseAndClearCacheEmptyThePrefsAndReadTheCatalogueAgain()
	{
		// Synchronise goes back to level 0, which reads the catalogue again: one run logs two
		// syncs. The bundle already cached keeps HV01 READYTOVIEW.
		string output = Run("outliner", Loaded + "click DOWNLOADCURRENT\nclick SYNCHRONISE\nwait 0.3");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(2, Count(output, "Online sync successful!"));
		Assert.Equal(PropertyImportState.READYTOVIEW, Data().propertyDatabase["HV01"].importState);

		// This start loads the prefs from the earlier run. CLEARCACHE drops them and the bundle
		// cache, so the catalogue is synced once and HV01 is AVAILABLE again.
		output = Run("outliner", Loaded + "click CLEARCACHE\n" + Loaded);
		Assert.Contains("Loading from player prefs!", output);
		Assert.Equal(1, Count(output, "Online sync successful!"));
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(PropertyImportState.AVAILABLE, Data().propertyDatabase["HV01"].importState);
		Assert.Equal(4, Cards().Count);

		// From the viewer's SceneButtons: the viewed property goes too, so viewing again sets up one.
		const string view = "click DOWNLOADCURRENT\nclick VIEWCURRENT\nwait 0.5\n";
		Run("outliner", Loaded + view + "click ClearCache\nwait 0.3");
		Assert.True(GameObject.Find("LoadedProperty") == null);
		Run("outliner", Loaded + view + "click Synchronise\n" + Loaded + view);
		Assert.Equal(2, PlayerHarness.Get<Property>("LoadedProperty").floorCount);
	}

	[Fact]
	public void IdScreenDownloadsTheTypedPropertyAndOpensTheViewer()
	{
		// The typed id is in mixed case. Percent is read from the show output 1.2 seconds after
		// Submit and must lie between 35 and 60 while the download runs.
		string output = Run("id", Loaded + "type Input Hc03\nclick Submit\nwait 1.2\nshow Percent\nwait 2.5");
		int percent = int.Parse(Regex.Match(output, "text=\"(\\d+)%\"").Groups[1].Value);
		Assert.InRange(percent, 35, 60);
		Assert.Equal("100%", Text("Percent"));
		Assert.Equal(1f, PlayerHarness.Get<UISlider>("Slider").value);
		Assert.True(PlayerHarness.Get<TweenAlpha>("Slider").enabled || PlayerHarness.Get<TweenAlpha>("Slider").tweenFactor > 0f);
		Assert.True(GameObject.Find("Door") != null);
		Assert.True(PlayerHarness.Get<Animator>("Main Camera").enabled);
		Assert.True(GameObject.Find("Title") == null);
		// During the door animation, the property is already set up at x = 100 on level 1.
		Assert.Equal(new Vector3(100f, 0f, 0f), GameObject.Find("LoadedProperty").transform.position);
		Assert.Equal(1, Application.loadedLevel);

		Run("id", Loaded + "type Input hc03\nclick Submit\nwait 7");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal("Hillcrest", PlayerHarness.Get<Property>("LoadedProperty").data.propertyInfo.Find("name"));

		// An unknown id and an empty input each throw KeyNotFoundException, giving two in the
		// output, and the id screen stays with its Title.
		output = Run("id", Loaded + "type Input zz99\nclick Submit\ntype Input\nclick Submit\nwait 1");
		Assert.Equal(2, Count(output, "KeyNotFoundException"));
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(GameObject.Find("Title") != null);
	}

	[Fact]
	public void StandaloneDownloadsTheNamedPropertyAndOpensTheViewer()
	{
		// The name given after "standalone" selects the property, which is downloaded and opened
		// in the viewer (level 2) without any catalogue screen.
		Run("standalone Harbourview", "wait 3.5");
		Assert.Equal(2, Application.loadedLevel);
		Property property = PlayerHarness.Get<Property>("LoadedProperty");
		Assert.Equal("Harbourview_prefab", property.data.propertyMesh.name);
		Assert.Equal(2, property.data.propertyMesh.transform.childCount);
	}

	[Fact]
	public void ReturnToSelectRebuildsTheCatalogueFromPrefsAndExitQuits()
	{
		const string view = "click MediumRow(Clone)#1/Col2/Cell/Card(Clone)\nclick DOWNLOADCURRENT\nclick VIEWCURRENT\nwait 0.5\n";
		// With only 0.5 seconds after Return, the scene change has not happened yet and the viewer
		// is still shown.
		Run("outliner", Loaded + view + "click Return\nwait 0.5");
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(GameObject.Find("LoadedProperty") != null);

		// Return is followed by a second view, then Exit. One scene change takes place, after
		// which the catalogue is rebuilt from prefs, and PK02 is READYTOVIEW from its cached
		// bundle.
		string output = Run("outliner", Loaded + view + "click Return\nwait 1\n" + view + "click Exit\nshow");
		Assert.Equal(1, Count(output, "changing scene now!"));
		Assert.Contains("Loading from player prefs!", output.Substring(output.IndexOf("changing scene now!")));
		Assert.Equal(4, Data().propertyDatabase.Count);
		Assert.Equal(PropertyImportState.READYTOVIEW, Data().propertyDatabase["PK02"].importState);
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(EngineHost.quitRequested);
		// The deprecated unloading line is stripped out, so the output must end with the plain
		// "Unloading Bundles." log.
		Assert.EndsWith("Unloading Bundles.", output.Replace("S3DLOG: |Deprecated| Unloading Property Bundles.", "").TrimEnd());
		// No "> show" appears in the output, so the line after Exit was never read.
		Assert.DoesNotContain("> show", output);
	}
}
