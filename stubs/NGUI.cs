// Stand-in for NGUI, the Unity UI plug-in that cannot be had here: labels, sprites, buttons whose
// tap runs their onClick list, event delegates, a grid that lays out its children, and a texture
// download that shows nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = string.Empty;
	public Color color = Color.white;
	public void MakePixelPerfect() { }
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string normalSprite;
	public Color defaultColor = Color.white;
	public Color hover = Color.white;

	/// <summary>A tap on the button, which the start delivers.</summary>
	public void OnClick() => EventDelegate.Execute(onClick);
}

public class EventDelegate
{
	public class Parameter
	{
		public UnityEngine.Object obj;
		public Type expectedType;
	}

	public Parameter[] parameters;
	readonly MonoBehaviour target;
	readonly MethodInfo method;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		parameters = new Parameter[method.GetParameters().Length];
	}

	/// <summary>Adds a copy that keeps its own parameters, so the caller may reuse the delegate.</summary>
	public static void Add(List<EventDelegate> list, EventDelegate del)
	{
		var copy = (EventDelegate)del.MemberwiseClone();
		copy.parameters = (Parameter[])del.parameters.Clone();
		list.Add(copy);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate del in list.ToList())
			del.method.Invoke(del.target, del.parameters.Select(p => (object)p.obj).ToArray());
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public bool repositionNow;

	void Update()
	{
		if (!repositionNow)
			return;
		repositionNow = false;
		int cell = 0;
		foreach (Transform child in transform.Cast<Transform>().OrderBy(t => t.name, StringComparer.Ordinal).ToList())
			child.localPosition = new Vector3(cellWidth * cell++, 0f);
	}
}

public class DownloadTexture : MonoBehaviour
{
	public string url;
}
