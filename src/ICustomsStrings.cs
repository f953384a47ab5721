using UnityEngine;

/// <summary>
/// Source of the custom strings that CustomStringsManager serves.
/// </summary>
public interface ICustomsStrings
{
	Coroutine initialize(MonoBehaviour p_mono, bool p_debugMode);
	void setId(string p_id);
	void setDebugMode(bool p_debugMode);
	string getString(string p_stringId);
	bool isInitialized();
	bool isLoaded();
	bool xmlIdExist(string p_stringId);
	bool xmlStringExist(string p_stringId);
	bool xmlValueExist(string p_stringVal);
	string[] getXmlIds();
	string[] getXmlStrings();
	string[] getXmlValues();
}
