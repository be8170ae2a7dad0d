/*
 * Holds a single XML node and reads its attributes.
 */
using System.Xml;

public class XMLElementWrapper
{
	XmlNode element;

	public XMLElementWrapper(XmlNode element)
	{
		this.element = element;
	}

	public XmlNode Get ()
	{
		return element;
	}
	public void Set(XmlNode el)
	{
		element = el;
	}

	public string GetAttribute (string attributeName)
	{
		// A missing attribute yields an empty string, so callers can't tell it apart from an
		// attribute that is present but empty.
		if (element.Attributes [attributeName] != null)
		{
			return element.Attributes [attributeName].Value;
		}
		return string.Empty;
	}
}
