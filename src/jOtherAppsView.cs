/*
 * Downloads an XML app list picked by otherAppType and builds up to OtherAppCount rows under a
 * grid. It skips the entry whose packageName equals PackageName, and each row's button opens that
 * row's marketUrl.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class OtherAppItem
{
	public int index;
	public string appName = string.Empty;
	public string packageName = string.Empty;
	public string imageUrl = string.Empty;
	public string marketUrl = string.Empty;
}

public class jOtherAppsView : MonoBehaviour {
	public OtherAppType					otherAppType;

	public GameObject					OtherAppItem;
	public UIGrid						grid_OtherApps;

	/// <summary>
	/// Indexed by the integer value of otherAppType, so entries must stay in the enum's order.
	/// </summary>
	string[] otherAppLink = new string[] {
		"NoAd",
		"AppList.xml",
		"AppList2.xml",
		"[Iphone]AppList.xml",
		string.Empty,
		string.Empty
	};

	public string PackageName = "com.gostop3point.appname";
	public int OtherAppCount = 10;

	// Use this for initialization
	void Start () 
	{
		string link = string.Format("http://applist.example/{0}", otherAppLink[(int)otherAppType]);
		StartCoroutine(XmlParser.ReadFromUrl<OtherAppItem>(link, otherAppDataDownloadComplete, false, false));
	}
	
	void otherAppDataDownloadComplete(List<OtherAppItem> myObjects)
	{
		int maxLength = myObjects.Count;
		// i walks the list and j counts built rows; a skipped entry moves only i. With 12 entries
		// and this app at index 2, rows come from i = 0 to 10, named 01 to 10.
		for(int i=0, j=0; j<OtherAppCount; ++i)
		{
			if(i>=maxLength)
			{
				break;
			}

			if(myObjects[i].packageName.Equals(PackageName))
			{
				continue;
			}

			Debug.Log(myObjects[i].packageName);

			GameObject obj	= Instantiate(OtherAppItem);
			obj.transform.parent = grid_OtherApps.transform;
			obj.transform.localScale = Vector3.one;

			obj.name		= "OtherAppItem_" + (j+1).ToString("00");

			obj.GetComponent<jOtherAppItem>().setTexture(myObjects[i]);

			// Bound by method name, so renaming clickedButton_MarketLink breaks the click; the
			// row's own component fills the single parameter slot.
			EventDelegate onClick = new EventDelegate(this, "clickedButton_MarketLink");
			EventDelegate.Parameter parameter = new EventDelegate.Parameter();
			parameter.obj = obj.GetComponent<jOtherAppItem>();
			parameter.expectedType = typeof(jOtherAppItem);
			onClick.parameters[0] = parameter;
			EventDelegate.Add(obj.GetComponent<jOtherAppItem>().button_Open.onClick, onClick);
			j++;
		}

		// Asks the grid to lay out the new children again.
		grid_OtherApps.repositionNow = true;
	}

	public void clickedButton_MarketLink(jOtherAppItem item)
	{
		Application.OpenURL(item.marketUrl);
	}
}
