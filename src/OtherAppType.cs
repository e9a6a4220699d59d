/// <summary>
/// Which other-apps list jOtherAppsView shows, one value for each entry of its otherAppLink.
/// </summary>
public enum OtherAppType
{
	NoAd,
	AppList,
	AppList2,
	AppList_Iphone,
	Empty1,
	Empty2
}
