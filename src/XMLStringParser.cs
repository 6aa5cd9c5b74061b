/*
 * Parses an XML string into an XmlDocument with no resolver, so external references are not
 * fetched. The two-argument constructor also runs an XPath selection whose node list feeds the
 * index-based getters. Those getters and nodeFromPath cache their last result in fields that the
 * properties expose.
 */
using UnityEngine;
using System.Xml;

public class XMLStringParser
{
	private XmlDocument _xml;
	private XmlNodeList _xmlList;
	private XmlNode _xmlNode;
	
	private string _xmlNodeString;
	private string _xmlString;
	
	public XMLStringParser( string xmlInString )
	{
		_xmlString = xmlInString;
		_xml = new XmlDocument();
		_xml.XmlResolver = null;
		// LoadXml throws XmlException on malformed text.
		_xml.LoadXml( _xmlString );
	}
	
	public XMLStringParser( string xmlInString , string selection)
	{
		_xmlString = xmlInString;
		_xml = new XmlDocument();
		_xml.XmlResolver = null;
		_xml.LoadXml( _xmlString );
		// XmlList is set only by this constructor; getNode and getNodeString need it.
		_xmlList = _xml.SelectNodes( selection );
	}
	
	public XmlNode nodeFromPath ( string path ) 
	{
		_xmlNode = Xml.SelectSingleNode(path);
		return _xmlNode;
	}
	
	public XmlNode getNode ( int index ) 
	{
		_xmlNode = XmlList[index] as XmlNode;
		return _xmlNode;
	}
	
	public string getNodeString ( int index, string element  ) 
	{
		XmlNode node = XmlList[index] as XmlNode;
		// Takes the first child element with this name; a missing element gives null before
		// InnerText is read.
		_xmlNodeString = node[element].InnerText;
		return _xmlNodeString;
	}
	
	public XmlNodeList getNodeListByPath ( string nodePath )
	{
		// Returns a fresh selection without caching it.
		return Xml.SelectNodes( nodePath );		
	}

	public XmlDocument Xml
	{
		get
		{
			return _xml;
		}
		set
		{
			_xml = value;
		}
	}
	
	public XmlNodeList XmlList
	{
		get
		{
			return _xmlList;
		}
		set
		{
			_xmlList = value;
		}
	}	

	public XmlNode XmlNode
	{
		get
		{
			return _xmlNode;
		}
		set
		{
			_xmlNode = value;
		}
	}	
	
	
	public string XmlNodeString
	{
		get
		{
			return _xmlNodeString;
		}
		set
		{
			_xmlNodeString = value;
		}
	}	
	
	public string XmlString
	{
		get
		{
			return _xmlString;
		}
		set
		{
			_xmlString = value;
		}
	}
}
