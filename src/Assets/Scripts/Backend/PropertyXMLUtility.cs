/*
 * Stores property metadata as XML: a "root" element holding "property" elements, each with one
 * child element per PropertyInfo key. InsertXMLEntry writes entries, FindPropertyNode matches them
 * by the text of their "name" child, and LoadEntry copies matching children back into a
 * PropertyInfo. Documents persist as a single string in PlayerPrefs or as a file. An insert first
 * removes an existing entry with the same name, so repeated inserts keep one entry per name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

public static class PropertyXMLUtility
{
	/////////////////////////////////////////////////////////////////////////////////////////
	public static void InsertXMLEntry(PropertyInfo propertyInfo, XmlNode location)
	{
		// Only the first matching entry is removed, since FindPropertyNode stops at its first
		// match.
		XmlNode doesEntryExist = FindPropertyNode (propertyInfo, location.OwnerDocument);

		if (doesEntryExist != null)
		{
			// Removing before appending replaces the entry and places it last under location.
			doesEntryExist.ParentNode.RemoveChild(doesEntryExist);
			Debug.Log ("Removing XML entry!");
		}
		
		XmlDocument doc = location.OwnerDocument;

		// For {name: "A", price: "5"} this produces a property element with children name holding
		// "A" and price holding "5".
		XmlElement root = (XmlElement)location.AppendChild(doc.CreateElement ("property"));

		foreach (KeyValuePair<string, string> data in propertyInfo.information)
		{
			root.AppendChild(doc.CreateElement (data.Key)).InnerText = data.Value;
		}
	}
	/////////////////////////////////////////////////////////////////////////////////////////
	public static void SaveToPlayerPrefs(XmlDocument document, string location)
	{
		// The whole document is stored as one string under the key given by location.
		PlayerPrefs.SetString (location, document.OuterXml);
	}
	/////////////////////////////////////////////////////////////////////////////////////////
	public static XmlDocument LoadFromPlayerPrefs(string location)
	{
		// For a missing key PlayerPrefs returns an empty string, and LoadXml throws an
		// XmlException on it.
		return GenerateDocument (PlayerPrefs.GetString(location));
	}
	/////////////////////////////////////////////////////////////////////////////////////////
	public static XmlDocument CreateDefaultDocument()
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.AppendChild(xmlDoc.CreateElement("root"));

		return xmlDoc;
	}
	/////////////////////////////////////////////////////////////////////////////////////////
	public static XmlNode FindPropertyNode(PropertyInfo propertyInfo, XmlDocument document)
	{
		// Requires a top-level element named "root", as CreateDefaultDocument creates.
		XmlNode root = document.SelectSingleNode("root");
		XmlNodeList nodes = root.SelectNodes("property");

		for (int i = 0; i < nodes.Count; i++)
		{
			XmlNode nameNode = nodes[i].SelectSingleNode("name");
			
			// Property elements without a name child are skipped instead of failing.
			if (nameNode == null)
			{
				continue;
			}
			
			string name = nameNode.InnerText;
			
			// Exact, case-sensitive comparison; the first match wins.
			if (name == propertyInfo.Find("name"))
			{
				return nodes[i];
			}
		}
		return null;
	}
	///////////////////////////////////////////////////////////////////////
	public static bool IsPropertyInXML(PropertyInfo propertyInfo, XmlDocument document)
	{
		if (FindPropertyNode(propertyInfo, document) != null)
		{
			return true;
		}
		return false;
	}
	/////////////////////////////////////////////////////////////////////////////////////////
	///Loads the entry matching the property from the document that is passed in
	public static void LoadEntryFromDocument(PropertyInfo propertyInfo, XmlDocument document, bool replaceAll = false)
	{
		XmlNode properties = FindPropertyNode(propertyInfo, document);
		
		// The property must already be in the document, which IsPropertyInXML can check, because
		// LoadEntry dereferences the node.
		LoadEntry(propertyInfo, properties, replaceAll);
	}
	/////////////////////////////////////////////////////////////////////////////////////////
	public static XMLElementWrapper[] GetPropertyElements(XmlDocument document)
	{
		// The document's first child is taken as the container, which is the root element in
		// documents built by CreateDefaultDocument.
		XmlNodeList properties = document.FirstChild.SelectNodes("property");
		
		XMLElementWrapper[] propertyWrappers = new XMLElementWrapper[properties.Count];

		for (int i = 0; i < properties.Count; i++)
		{
			propertyWrappers[i] = new XMLElementWrapper(properties[i]);
		}
		return propertyWrappers;
	}
	/////////////////////////////////////////////////////////////////////////////////////////
	///Loads in all the values of the document
	public static void LoadEntry(PropertyInfo propertyInfo, XmlNode propertyNode, bool replaceAll = false)
	{
		// Only keys already in the PropertyInfo are read; extra XML children are ignored, and
		// absent ones keep their current value, such as "Unknown".
		for (int i = 0; i < propertyInfo.information.Count; i++)
		{
			KeyValuePair<string, string> kvp = propertyInfo.information.ElementAt(i);
			XmlNode node = propertyNode.SelectSingleNode(kvp.Key);

			if (replaceAll)
			{
				if (node != null)
				{
					propertyInfo.information[kvp.Key] = node.InnerText;
				}
			}
			else
			{
				if (node != null)
				{
					propertyInfo.information[kvp.Key] = node.InnerText;
				}
			}
		}
	}
	/////////////////////////////////////////////////////////////////////////////////////////	
	public static void ReplaceEntry(PropertyInfo propertyInfo, XmlDocument document)
	{
		XmlNode root = document.SelectSingleNode("root");
		XmlNodeList nodes = root.SelectNodes("property");

		for (int i = 0; i < nodes.Count; i++)
		{
			// Unlike FindPropertyNode, this expects every property element to have a name child
			// and the matching element to have a child for every key.
			string name = nodes[i].SelectSingleNode("name").InnerText;

			if (name == propertyInfo.Find("name"))
			{
				for (int y = 0; y < propertyInfo.information.Count; y++)
				{
					KeyValuePair<string, string> kvp = propertyInfo.information.ElementAt(y);
					propertyInfo.information[kvp.Key] = nodes[i].SelectSingleNode(kvp.Key).InnerText;
				}
			}
		}
	} 
	/////////////////////////////////////////////////////////////////////////////////////////
	public static XmlDocument GenerateDocument(string xmlText)
	{
		XmlDocument newDocument = new XmlDocument();
		// With no resolver, DTDs and external entities referenced by the text are not fetched
		// while parsing.
		newDocument.XmlResolver = null;
		newDocument.LoadXml(xmlText);
		
		return newDocument;
	}
	/////////////////////////////////////////////////////////////////////////////////////////
	public static bool SaveDocument(XmlDocument xmlDoc, string path)
	{
		// Save throws on I/O failure, so this only ever returns true.
		xmlDoc.Save(path);
		return true;
	}
	/////////////////////////////////////////////////////////////////////////////////////////
	public static XmlDocument MergeXMLDocuments(XmlDocument localXMLDocument, XmlDocument onlineXMLDocument)
	{
		XmlDocument mergedXMLDocument = PropertyXMLUtility.CreateDefaultDocument ();
		XmlNode root = mergedXMLDocument.SelectSingleNode ("root");

		Debug.LogWarning ("Document merge not yet implemented!");


		return onlineXMLDocument;
	}
}
