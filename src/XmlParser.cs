using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Reads a list of items written as plain XML (the XmlSerializer form of List&lt;T&gt;), from a
/// text asset or from an address. Every caller passes false for both options, which have no
/// behaviour here.
/// </summary>
public class XmlParser
{
	//===================================================================================
	//리소스에서 읽기
	//===================================================================================
	public static List<T> Read<T>(string name, bool option1, bool option2)
	{
		TextAsset textAsset = Resources.Load(name) as TextAsset;
		return parse<T>(textAsset.text);
	}

	//===================================================================================
	//주소에서 받아 읽기
	//===================================================================================
	public static IEnumerator ReadFromUrl<T>(string url, Action<List<T>> callback, bool option1, bool option2)
	{
		WWW www = new WWW(url);
		yield return www;

		List<T> items = null;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(string.Format("{0}: {1}", url, www.error));
		}
		else
		{
			try
			{
				items = parse<T>(www.text);
			}
			catch (InvalidOperationException e)
			{
				Debug.LogError(string.Format("{0}: {1}", url, e.Message));
			}
		}

		if (items != null)
			callback(items);
	}

	private static List<T> parse<T>(string text)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(List<T>));
		return (List<T>)serializer.Deserialize(new StringReader(text));
	}
}
