// Tests of the import utilities (JOBS.md 27): PropertyXMLUtility, the XML wrappers, PropertyCleanerUtility, ExportableProperty.
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for every test, so the constructor and Dispose bracket each test:
/// engine state is reset, and persistentDataPath points at a fresh temporary folder that is deleted
/// afterwards.
/// </summary>
public class ImportUtilityTests : IDisposable
{
	string temp;
	/// <summary>
	/// Field initialisers run before the constructor body, so this captures the path as it was
	/// before this test's Reset and reassignment; Dispose puts it back after its own Reset.
	/// </summary>
	string oldPersistentDataPath = EngineHost.persistentDataPath;

	public ImportUtilityTests()
	{
		EngineHost.Reset();
		// The "N" format gives 32 hex digits with no hyphens, so each test gets its own folder
		// name, and Directory.Delete in Dispose removes it recursively.
		temp = Path.Combine(Path.GetTempPath(), "importutility-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(temp);
		EngineHost.persistentDataPath = temp;
	}

	public void Dispose()
	{
		EngineHost.Reset();
		EngineHost.persistentDataPath = oldPersistentDataPath;
		Directory.Delete(temp, true);
	}

	/// <summary>
	/// Only name and price are set; every other key keeps what a new PropertyInfo holds, which
	/// later tests expect to be "Unknown".
	/// </summary>
	static PropertyInfo Info(string name, string price)
	{
		PropertyInfo info = new PropertyInfo();
		info.information["name"] = name;
		info.information["price"] = price;
		return info;
	}

	/// <summary>
	/// Entries are inserted one by one under the root in argument order, so a later info with an
	/// earlier info's name goes through the replace path.
	/// </summary>
	static XmlDocument Catalogue(params PropertyInfo[] infos)
	{
		XmlDocument doc = PropertyXMLUtility.CreateDefaultDocument();
		foreach (PropertyInfo info in infos)
		{
			PropertyXMLUtility.InsertXMLEntry(info, doc.SelectSingleNode("root"));
		}
		return doc;
	}

	static bool Near(Vector3 a, Vector3 b)
	{
		return Vector3.Distance(a, b) < 0.0001f;
	}

	// ---- PropertyXMLUtility ----

	[Fact]
	public void DefaultDocumentIsAnEmptyRoot()
	{
		Assert.Equal("<root />", PropertyXMLUtility.CreateDefaultDocument().OuterXml);
	}

	[Fact]
	public void InsertReplacesTheEntryOfTheSameName()
	{
		// With A, B, A the second A replaces the first, leaving two nodes: B first and the
		// replaced A second with price 3, so the replaced entry ends up after B.
		XmlDocument doc = Catalogue(Info("A", "1"), Info("B", "2"), Info("A", "3"));

		XmlNodeList nodes = doc.SelectNodes("root/property");
		Assert.Equal(2, nodes.Count);
		Assert.Equal("B", nodes[0].SelectSingleNode("name").InnerText);
		Assert.Equal("3", nodes[1].SelectSingleNode("price").InnerText);
		// The node carries one child element per key of a fresh PropertyInfo, not just the two
		// keys set by Info.
		Assert.Equal(new PropertyInfo().information.Count, nodes[1].ChildNodes.Count);
	}

	[Fact]
	public void FindAndIsInMatchByNameSkippingNamelessEntries()
	{
		XmlDocument doc = Catalogue(Info("A", "1"), Info("B", "2"));
		// A property element with no name is placed first, so the lookups below must pass over it
		// rather than fail or match it.
		doc.DocumentElement.PrependChild(doc.CreateElement("property"));

		Assert.Equal("2", PropertyXMLUtility.FindPropertyNode(Info("B", "?"), doc).SelectSingleNode("price").InnerText);
		Assert.True(PropertyXMLUtility.IsPropertyInXML(Info("A", "?"), doc));
		// Lowercase "a" finds nothing, so name matching is case-sensitive.
		Assert.Null(PropertyXMLUtility.FindPropertyNode(Info("a", "?"), doc));
		Assert.False(PropertyXMLUtility.IsPropertyInXML(Info("C", "?"), doc));
	}

	/// <summary>
	/// Both values of replaceAll must give the same result for this document.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void LoadEntryTakesTheElementsPresentAndKeepsTheRest(bool replaceAll)
	{
		XmlDocument doc = PropertyXMLUtility.GenerateDocument(
			"<root><property><name>B</name></property><property><name>A</name><price>5</price><extra>x</extra></property></root>");
		PropertyInfo info = Info("A", "1");
		info.information["suburb"] = "Kew";

		PropertyXMLUtility.LoadEntryFromDocument(info, doc, replaceAll);

		// Price comes from the matching A entry and not the B one. Suburb is absent from the
		// document and keeps its value. Status is in neither, so it stays "Unknown". The
		// document's extra element adds no key.
		Assert.Equal("5", info.Find("price"));
		Assert.Equal("Kew", info.Find("suburb"));
		Assert.Equal("Unknown", info.Find("status"));
		Assert.False(info.information.ContainsKey("extra"));
	}

	[Fact]
	public void ReplaceEntryCopiesTheMatchingEntryIntoTheInfo()
	{
		PropertyInfo stored = Info("A", "7");
		stored.information["status"] = "SOLD";
		XmlDocument doc = Catalogue(Info("B", "2"), stored);
		PropertyInfo info = Info("A", "1");

		// The stored A entry's price and status overwrite the info's own, and its name stays "A".
		PropertyXMLUtility.ReplaceEntry(info, doc);

		Assert.Equal("7", info.Find("price"));
		Assert.Equal("SOLD", info.Find("status"));
		Assert.Equal("A", info.Find("name"));
	}

	[Fact]
	public void GenerateSaveAndReadBackGiveTheSameProperties()
	{
		// The note element between the two properties must be skipped by GetPropertyElements.
		// These properties use attributes, not child elements.
		XmlDocument doc = PropertyXMLUtility.GenerateDocument(
			"<root><property id=\"h1\" name=\"Harbour\"/><note/><property id=\"h2\" name=\"Hill\"/></root>");
		string path = Path.Combine(temp, "saved.xml");

		Assert.True(PropertyXMLUtility.SaveDocument(doc, path));
		XMLElementWrapper[] elements = PropertyXMLUtility.GetPropertyElements(
			PropertyXMLUtility.GenerateDocument(File.ReadAllText(path)));

		Assert.Equal(2, elements.Length);
		Assert.Equal("Harbour", elements[0].GetAttribute("name"));
		Assert.Equal("h2", elements[1].GetAttribute("id"));
		// Unclosed markup makes GenerateDocument throw XmlException instead of returning a partial
		// document.
		Assert.Throws<XmlException>(() => PropertyXMLUtility.GenerateDocument("<root><property></root>"));
	}

	[Fact]
	public void PlayerPrefsRoundTripKeepsTheDocument()
	{
		XmlDocument doc = Catalogue(Info("A", "1"));

		PropertyXMLUtility.SaveToPlayerPrefs(doc, "catalogue");

		Assert.Equal(doc.OuterXml, PropertyXMLUtility.LoadFromPlayerPrefs("catalogue").OuterXml);
		// A key that was never saved throws XmlException rather than giving null or an empty
		// document.
		Assert.Throws<XmlException>(() => PropertyXMLUtility.LoadFromPlayerPrefs("nothing"));
	}

	// ---- Wrappers ----

	[Fact]
	public void WrappersGiveTheElementAndItsAttributes()
	{
		XMLDocumentWrapper doc = new XMLDocumentWrapper(PropertyXMLUtility.GenerateDocument("<root version=\"2\"/>"));

		XMLElementWrapper root = doc.GetElement("root");

		Assert.Same(doc.Get().DocumentElement, root.Get());
		Assert.Equal("2", root.GetAttribute("version"));
		// A missing attribute gives string.Empty, not null.
		Assert.Equal(string.Empty, root.GetAttribute("missing"));
	}

	// ---- PropertyCleanerUtility ----

	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		// The parent is set before localPosition because the parent setter keeps the world pose;
		// setting the local value afterwards places the child at exactly the given offset.
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	[Fact]
	public void FixHierarchySnapsLevel01ToTheFloor()
	{
		GameObject original = new GameObject("House");
		// House sits at (5, 2, 0), so Level_01 starts at world (5, 3, 0) and Level_02 at (5, 6,
		// 0), three metres higher.
		original.transform.position = new Vector3(5, 2, 0);
		Child(original, "Level_01", new Vector3(0, 1, 0));
		Child(original, "Level_02", new Vector3(0, 4, 0));

		GameObject fixedHouse = PropertyCleanerUtility.FixHierarchy(original);

		// The original is expected to be gone (equal to null once destroyed), with a new object of
		// the same name returned in its place.
		Assert.True(original == null);
		Assert.Equal("House", fixedHouse.name);
		Assert.Equal(2, fixedHouse.transform.childCount);
		Assert.True(Near(fixedHouse.transform.position, fixedHouse.transform.FindChild("Level_01").position));
		Assert.True(Near(new Vector3(0, 3, 0), fixedHouse.transform.FindChild("Level_02").position));
	}

	[Fact]
	public void FixHierarchyWithoutLevel01WrapsEverythingInOne()
	{
		GameObject original = new GameObject("House");
		original.transform.position = new Vector3(0, 2, 0);
		// With the root at (0, 2, 0), Walls is at world (1, 2, 0) and Roof at (0, 5, 0). The
		// asserts below expect these world positions unchanged after wrapping both under a new
		// Level_01.
		Child(original, "Walls", new Vector3(1, 0, 0));
		Child(original, "Roof", new Vector3(0, 3, 0));

		GameObject fixedHouse = PropertyCleanerUtility.FixHierarchy(original);

		Assert.Equal(1, fixedHouse.transform.childCount);
		Transform level1 = fixedHouse.transform.FindChild("Level_01");
		Assert.Equal(2, level1.childCount);
		Assert.True(Near(new Vector3(1, 2, 0), level1.FindChild("Walls").position));
		Assert.True(Near(new Vector3(0, 5, 0), level1.FindChild("Roof").position));
	}

	[Fact]
	public void RemoveAnimatorRemovesOnlyTheAnimator()
	{
		GameObject house = new GameObject("House");
		house.AddComponent<Animator>();
		GameObject plain = new GameObject("Plain");

		// The same object comes back whether or not it had an Animator. Only the component is
		// removed; the object itself survives.
		Assert.Same(house, PropertyCleanerUtility.RemoveAnimator(house));
		Assert.Same(plain, PropertyCleanerUtility.RemoveAnimator(plain));
		Assert.True(house.GetComponent<Animator>() == null);
		Assert.True(house != null);
	}

	[Fact]
	public void SpawnPointsAreAddedToEachLevelLackingOne()
	{
		GameObject house = new GameObject("House");
		GameObject level1 = Child(house, "Level_01", Vector3.zero);
		GameObject spawn = Child(level1, "Spawn", new Vector3(2, 0, 2));
		// Level_02 is skipped on purpose: Level_01 already has a Spawn and must get no second one,
		// Level_03 gets one at local zero, and no Level_02 is created.
		Child(house, "Level_03", new Vector3(0, 6, 0));

		PropertyCleanerUtility.AddSpawnPoints(house);

		Assert.Equal(1, level1.transform.childCount);
		Assert.Same(spawn.transform, level1.transform.FindChild("Spawn"));
		Transform added = house.transform.FindChild("Level_03/Spawn");
		Assert.True(added != null);
		Assert.True(Near(Vector3.zero, added.localPosition));
		Assert.True(house.transform.FindChild("Level_02") == null);
	}

	[Fact]
	public void MeshCollidersGoOnTheLevelsChildrenOnly()
	{
		GameObject house = new GameObject("House");
		GameObject level1 = Child(house, "Level_01", Vector3.zero);
		GameObject walls = Child(level1, "Walls", Vector3.zero);
		GameObject floor = Child(level1, "Floor", Vector3.zero);
		MeshCollider existing = floor.AddComponent<MeshCollider>();
		GameObject deep = Child(walls, "Door", Vector3.zero);
		// Three colliders are expected: the new one on Walls, the existing one on Floor reused
		// rather than duplicated, and one on Stairs. Neither the level itself nor the grandchild
		// Door gets one.
		Child(Child(house, "Level_02", Vector3.zero), "Stairs", Vector3.zero);

		PropertyCleanerUtility.AddMeshColliders(house);

		Assert.Equal(3, house.GetComponentsInChildren<MeshCollider>().Length);
		Assert.True(walls.GetComponent<MeshCollider>() != null);
		Assert.Same(existing, floor.GetComponent<MeshCollider>());
		Assert.True(level1.GetComponent<MeshCollider>() == null);
		Assert.True(deep.GetComponent<MeshCollider>() == null);
	}

	[Fact]
	public void ChangeMaterialShadersMakesEveryMaterialUnlit()
	{
		GameObject house = new GameObject("House");
		Renderer top = house.AddComponent<MeshRenderer>();
		Renderer inner = Child(Child(house, "Level_01", Vector3.zero), "Walls", Vector3.zero).AddComponent<MeshRenderer>();
		top.sharedMaterials = new Material[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")) };
		inner.sharedMaterials = new Material[] { new Material(Shader.Find("Diffuse")) };

		PropertyCleanerUtility.ChangeMaterialShaders(house);

		foreach (Renderer r in new Renderer[] { top, inner })
		{
			foreach (Material m in r.sharedMaterials)
			{
				// Every material on every renderer is checked, including the root's second
				// material and the nested renderer's.
				Assert.Equal("Unlit/Texture", m.shader.name);
			}
		}
	}

	// ---- ExportableProperty ----

	[Fact]
	public void ExportablePropertyStartsWithItsOwnUnknownInfo()
	{
		// Two instances must not share one information dictionary: naming a leaves b "Unknown",
		// the flags start false, and the two infos stay separate entries in the catalogue.
		ExportableProperty a = new ExportableProperty();
		ExportableProperty b = new ExportableProperty();
		a.propertyInfo.information["name"] = "A";

		Assert.Equal("Unknown", b.propertyInfo.Find("name"));
		Assert.False(a.verified || a.processed || a.shouldExport);
		XmlDocument doc = Catalogue(a.propertyInfo, b.propertyInfo);
		Assert.True(PropertyXMLUtility.IsPropertyInXML(a.propertyInfo, doc));
		Assert.Equal(2, PropertyXMLUtility.GetPropertyElements(doc).Length);
	}
}
