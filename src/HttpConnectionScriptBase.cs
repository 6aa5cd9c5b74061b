using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Holds the URL, form and headers for one request. Subclasses fill them in initSendData and parse
/// the reply in reciveResultData.
/// </summary>
public class HttpConnectionScriptBase
{
	private string				_url;
	private Hashtable			_sendForm;
	private Hashtable			_header;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		_url = null;
		_sendForm  = null;
	}

	/// <summary>
	/// Gets the form data.
	/// </summary>
	/// <returns>The form data.</returns>
	public Hashtable getFormData()
	{
		return _sendForm;
	}

	/// <summary>
	/// Gets the form data to string.
	/// </summary>
	/// <returns>The form data to string.</returns>
	public string getFormDataToString()
	{
		// A null or empty form yields "", so no query string is built.
		if(null == _sendForm)
			return string.Empty;

		if(_sendForm.Count <= 0)
			return string.Empty;

		string evForm = string.Empty;
		bool currentKeyIsFirst = true;
		
		// Hashtable order is unspecified, so parameter order can vary. Keys and values are joined
		// without URL escaping, for example "race_id=3&horse_id=7".
		foreach(DictionaryEntry pair in _sendForm)
		{
			// 先頭の場合
			if(currentKeyIsFirst )
			{
				evForm += pair.Key.ToString() + "=" + pair.Value.ToString();
				currentKeyIsFirst = false;
				continue;
			}
			//二個目以降
			evForm += '&';
			evForm += pair.Key.ToString() + "=" + pair.Value.ToString();
		} 
		return evForm;
	}

	protected void setFormData(Hashtable sendForm)
	{
		_sendForm = sendForm;
	}

	public Hashtable getHeaderData()
	{
		return _header;
	}
	
	protected void setHeaderData(Hashtable sendHeader)
	{
		_header = sendHeader;
	}

	public string getUrl()
	{
		return _url;
	}

	public void setUrl(string url)
	{
		_url = url;
	}

	/// <summary>
	/// The base accepts any reply. Returning false from an override means a required field was
	/// missing.
	/// </summary>
	public virtual bool reciveResultData(Hashtable reciveData)
	{
		return true;
	}
}
