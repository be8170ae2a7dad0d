/*
 * Holds an XmlDocument and hands out element wrappers for nodes selected by XPath.
 */
using System.Xml;

public class XMLDocumentWrapper
{
	XmlDocument document;
	
	public XMLDocumentWrapper(XmlDocument document)
	{
		this.document = document;
	}
	
	public XmlDocument Get ()
	{
		return document;
	}
	public void Set(XmlDocument doc)
	{
		document = doc;
	}
	
	public XMLElementWrapper GetElement (string name)
	{
		// SelectSingleNode returns null when nothing matches, and the wrapper then holds null.
		return new XMLElementWrapper (document.SelectSingleNode (name));
	}
}
