/*
 * Fills one app-list row from an OtherAppItem: starts the icon download, shows the name, and keeps
 * the market link for clicks.
 */
using UnityEngine;

public class jOtherAppItem : MonoBehaviour {

	public DownloadTexture download_Image;
	public UILabel label_Name;
	public UIButton button_Open;

	//==================================================================
	public string marketUrl = string.Empty;
	public void setTexture(OtherAppItem data_)
	{
		download_Image.url = data_.imageUrl;
		download_Image.enabled = true;

		label_Name.text	= data_.appName;

		marketUrl = data_.marketUrl;
	}
}
