/*
 * Loads a localized string table from an XML file in streaming assets into a map from language id
 * to string id to text. Lookups use the language chosen with setId, which is "en" until set.
 * initialize starts the load coroutine once, and later calls return null. isLoaded turns true only
 * after parsing, and the lookups need the load to have started, since the table is created at its
 * start.
 */
using System.Xml;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomsStrings : ICustomsStrings
{
	private const string LOG_TAG = "CustomStrings";

	private const string XML_NAME = "tosecustomstrings";
	private const string XML_EXT = ".dat";

    private bool m_isInitialized = false;
	private bool m_isLoaded = false;
	private int m_stringsCount = 0;

	private Dictionary<string, Dictionary<string, string>> m_strings;
	private string m_xmlId = "en";

	public CustomsStrings()
	{
		// base class no ctor implementation
	}

	public Coroutine initialize (MonoBehaviour p_mono, bool p_debugMode)
	{
        if (m_isInitialized == true)
        {
            return null;
        }

        m_isInitialized = true;
		return p_mono.StartCoroutine(loadXml());
	}

	public void setId(string p_id)
	{
		if (p_id == null)
			return;

		m_xmlId = p_id;
	}

	public void setDebugMode(bool p_debugMode)
	{
		// use for individual mono debug mode
	}

	public string getString(string p_stringId)
	{
		string value = string.Empty;

		// A missing language, a missing id or an empty value all fall back to the id itself; e.g.
		// an unknown "title" returns "title".
		if(m_strings.ContainsKey(m_xmlId) && m_strings[m_xmlId].ContainsKey(p_stringId))
			value = m_strings [m_xmlId] [p_stringId];

		if(string.IsNullOrEmpty(value))
			value = p_stringId;

		return value;
	}

	public bool isInitialized()
	{
		return m_isInitialized;
	}

	public bool isLoaded()
	{
		return m_isLoaded;
	}

	public bool xmlIdExist(string p_stringId)
	{
		// Checks only whether the current language id has an entry.
		return m_strings.ContainsKey(m_xmlId);
	}
	public bool xmlStringExist(string p_stringId)
	{
		return m_strings.ContainsKey(m_xmlId) && m_strings[m_xmlId].ContainsKey(p_stringId);
	}
	public bool xmlValueExist(string p_stringId)
	{
		return m_strings.ContainsKey(m_xmlId) && m_strings[m_xmlId].ContainsKey(p_stringId);
	}
	
	public string[] getXmlIds()
	{
		return m_strings.Keys.ToArray();
	}
	public string[] getXmlStrings()
	{
		if(m_strings.ContainsKey(m_xmlId) == false)
			return null;

		return m_strings[m_xmlId].Keys.ToArray();
	}
	public string[] getXmlValues()
	{
		if(m_strings.ContainsKey(m_xmlId) == false)
			return null;

		return m_strings[m_xmlId].Values.ToArray();
	}


	private IEnumerator loadXml()
	{
		m_strings = new Dictionary<string, Dictionary<string, string>> ();				

		// setup the XML name and path          
		string xmlName = XML_NAME + XML_EXT;
		string xmlPath = Application.streamingAssetsPath + "/" + xmlName;

		// load it as an XML document        
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc.XmlResolver = null;

		// On these platforms streaming assets are not plain files, so the file is read through
		// WWW, while other platforms read it from disk.
		if ((Application.platform == RuntimePlatform.Android) || 
		    (Application.platform == RuntimePlatform.IPhonePlayer)) 
		{
			WWW www = new WWW (xmlPath);
			yield return www;

			// A request error ends the coroutine with the table empty and isLoaded still false.
			if(string.IsNullOrEmpty(www.error) == false)
				yield break;

			try
			{
				xmlDoc.LoadXml (www.text);
			}
			catch
			{
			}
		} 
		else 
		{
			try
			{
				xmlDoc.Load (xmlPath);
			}
			catch(XmlException xmlEx)
			{
				xmlEx.ToString();
			}
		}

		yield return new WaitForEndOfFrame ();

		parseXmlData(xmlDoc);

		m_isLoaded = true;
	}

	private void parseXmlData(XmlDocument p_xmlDoc)
	{
		// The root is taken as the second top-level node, skipping the first one.
		XmlNode getasset = p_xmlDoc.FirstChild.NextSibling;

		for (int i = 0; i < getasset.ChildNodes.Count; i++) 
		{
			XmlNode country = getasset.ChildNodes [i];
			// Each child of the root is one language, and its first attribute gives the language
			// key.
			XmlAttribute countryVal = country.Attributes [0];

			if(country == null || countryVal == null)
				continue;

			string key = countryVal.InnerText;

			Dictionary<string, string> stringsDict = new Dictionary<string, string> (); 

			for (int j = 0; j < country.ChildNodes.Count; j++)
			{
				XmlNode locString = country.ChildNodes [j];
				// Each grandchild is one string: its first attribute is the id and its inner text
				// is the value.
				XmlAttribute locStringVal = locString.Attributes [0];

				if(locString == null || locStringVal == null)
					continue;
				
				string id = locStringVal.InnerText;
				string stringValue = locString.InnerText;

				// For duplicate ids within a language the first one is kept, and duplicate
				// language keys likewise keep their first occurrence.
				if(stringsDict.ContainsKey(id) == true)
					continue;

				stringsDict.Add (id, stringValue);
				m_stringsCount ++;
			}

			if(m_strings.ContainsKey(key) == false)
				m_strings.Add (key, stringsDict);
		}
	}
}
