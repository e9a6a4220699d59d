/*
 * Debug screen for the ad calls: OnGUI draws a vertical column of buttons, each calling one
 * jNativeManager ad method on its singleton with a fixed key, and Update quits the app on a key
 * press.
 */
using UnityEngine;

public class jNativeSample : MonoBehaviour 
{
	/// <summary>
	/// One shared 140-high, 300-wide layout option for every button.
	/// </summary>
	GUILayoutOption[] option = new GUILayoutOption[2] {GUILayout.Height(140), GUILayout.Width(300)};

	void Start() 
	{

	}

	void Update() 
	{
		// On Android the back key arrives as KeyCode.Escape, so this quits on back too.
		if( Input.GetKeyDown(KeyCode.Escape)
		   || Input.GetKeyDown(KeyCode.Backspace) 
		   )
		{
			Application.Quit();
		}
	}

	void OnGUI()
	{
		GUILayout.BeginVertical();

		if(GUILayout.Button("initBannerAd_Adfit", option))
		{
			jNativeManager.instance.initBannerAd_Adfit("YOUR_ADFIT_AD_UNIT_ID");
		}

		if(GUILayout.Button("initBannerAd_Cauly", option))
		{
			jNativeManager.instance.initBannerAd_Cauly("YOUR_CAULY_APP_CODE");
		}

		if(GUILayout.Button("initBannerAd_Admob", option))
		{
			jNativeManager.instance.initBannerAd_Admob("YOUR_ADMOB_BANNER_AD_UNIT_ID");
		}

		if(GUILayout.Button("loadMiddleAd_Admob", option))
		{
			jNativeManager.instance.showMiddleAd_Admob("YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID");
		}

		if(GUILayout.Button("showTNKList", option))
		{
			jNativeManager.instance.showTNKList();
		}

		GUILayout.EndVertical();
	}
}
