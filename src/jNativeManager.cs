using UnityEngine;
using GoogleMobileAds.Api;
using System;

/// <summary>
/// Singleton that routes ad and native calls to AdMob, Unity Ads, TNK and the current Android
/// activity. All TNK calls name tnkHandler as the object that receives their results.
/// </summary>
public class jNativeManager : MonoSingleton<jNativeManager>
{
	#region Variable
	// for Android
	AndroidJavaObject					javaObject;
	AndroidJavaClass					javaClass;

	InterstitialAd						interstitial;
	BannerView							bannerView;
	public string						tnkHandler = "TNKHandler";

	public string						unityAdsId = "YOUR_UNITY_ADS_GAME_ID";

	#endregion

	#region Property
	#endregion

	#region Public Methods
	#endregion

	#region Private Methods

	void Start()
	{
		string appId = "YOUR_ADMOB_APP_ID";
		MobileAds.Initialize(appId);

		// 유니티 광고 초기화
		UnityEngine.Advertisements.Advertisement.Initialize(unityAdsId, false);
	}

	void RequestBanner(string adUnitId = "") 
	{
		// Destroys the previous banner before creating a new one, so repeated calls keep a single
		// banner at the bottom.
		if (bannerView != null)
			bannerView.Destroy();
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		// Called when an ad request has successfully loaded.
		bannerView.OnAdLoaded += HandleOnAdLoaded;
		// Called when an ad request failed to load.
		bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		// Called when an ad is clicked.
		bannerView.OnAdOpening += HandleOnAdOpening;
		// Called when the user returned from the app after an ad click.
		bannerView.OnAdClosed += HandleOnAdClosed;
		// Called when the ad click caused the user to leave the application.
		bannerView.OnAdLeavingApplication += HandleOnAdLeavingApplication;
		// Load the banner with the request.
		bannerView.LoadAd(request);
	}

	#region BannerCallback
	public void HandleOnAdLoaded(object sender, EventArgs args)
	{
		print("OnAdLoaded event received.");
	}
	/// <summary>
	/// Shared by banner and interstitial load failures.
	/// </summary>
	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("Interstitial Failed to load: " + args.Message);
	}
	public void HandleOnAdOpening(object sender, EventArgs args)
	{
		print("OnAdOpening event received.");
	}
	public void HandleOnAdClosed(object sender, EventArgs args)
	{
		print("OnAdClosed event received.");
	}
	public void HandleOnAdLeavingApplication(object sender, EventArgs args)
	{
		print("OnAdLeavingApplication event received.");
	}
	#endregion
	void RequestInterstitial(string adUnitId)
	{
		// Destroys the previous interstitial so repeated requests do not stack instances with live
		// handlers.
		if (interstitial != null)
			interstitial.Destroy();
		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd(adUnitId);
		
		// Called when an ad request has successfully loaded.
		interstitial.OnAdLoaded += HandleOnAdLoaded_Interstitial;
		// Called when an ad request failed to load.
		interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		// Called when an ad is shown.
		interstitial.OnAdOpening += HandleOnAdOpened;
		// Called when the ad is closed.
		interstitial.OnAdClosed += HandleOnAdClosed_Interstitial;
		// Called when the ad click caused the user to leave the application.
		interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}
	
	#region InterstitialCallback
	/// <summary>
	/// Shows the ad as soon as it finishes loading, so requesting an interstitial also displays it.
	/// </summary>
	public void HandleOnAdLoaded_Interstitial(object sender, EventArgs args)
	{
		print("HandleAdLoaded event received");
		if (interstitial.IsLoaded()) 
		{
			interstitial.Show();
		}
	}
	public void HandleOnAdOpened(object sender, EventArgs args)
	{
		print("HandleAdOpened event received");
	}
	public void HandleOnAdClosed_Interstitial(object sender, EventArgs args)
	{
		print("HandleAdClosed event received");
		// Released after closing. The next showMiddleAd_Admob creates a fresh instance.
		interstitial.Destroy();
	}
	public void HandleOnAdLeftApplication(object sender, EventArgs args)
	{
		print("HandleAdLeftApplication event received");
	}
	#endregion
	#endregion

	#region AdMob
	public void showMiddleAd_Admob(string adkey)
	{
		RequestInterstitial(adkey);
	}
	#endregion

	#region TNK
	/// <summary>
	/// Prepares and shows the same placement name back to back. Swapping the placement needs both
	/// strings changed.
	/// </summary>
	public void showMiddleAd_TNK1()
	{
		// 준비 단계
		TnkAd.Plugin.Instance.prepareInterstitialAd("notice_start", tnkHandler);
		// 보여줌
		TnkAd.Plugin.Instance.showInterstitialAd("notice_start");
	}

	public void showMiddleAd_TNK2()
	{
		// 준비 단계
		TnkAd.Plugin.Instance.prepareInterstitialAd("notice_mid", tnkHandler);
		// 보여줌
		TnkAd.Plugin.Instance.showInterstitialAd("notice_mid");
	}

	public void showMoreAppWithQuitButton()
	{
		TnkAd.Plugin.Instance.popupMoreAppsWithButtons("오늘의 추천 앱", "취소", "종료", tnkHandler);
	}

	public void showTNKList(string listTitle = "무료충전소")
	{
		TnkAd.Plugin.Instance.popupAdList(listTitle, tnkHandler);
	}

	public void queryTNKPoint()
	{
		TnkAd.Plugin.Instance.queryPoint(tnkHandler);
	}

	/// <summary>
	/// The result arrives in the handler's onReturnPurchaseItem.
	/// </summary>
	public void useTNKPoint(int point, string name = "item")
	{
		TnkAd.Plugin.Instance.purchaseItem(point, name, tnkHandler);
	}
	#endregion

	#region Private Methods
	public void openPrivacyPolicy()
	{
		Application.OpenURL("http://privacy-policy.example/policy");
	}

	#region Native Method
	void Awake()
	{
		// Gives the GameObject a fixed name at startup, whatever it is called in the scene.
		name = "NativeManager";

		javaClass		= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// Every CallJavaFunction and CallJavaStaticFunction call targets this activity. Awake runs
		// before Start, so it is set before any ad setup.
		javaObject		= javaClass.GetStatic<AndroidJavaObject>("currentActivity");

		TnkAd.Plugin.Instance.applicationStarted();
		// Uses the device identifier as the TNK user, so points follow the device.
		TnkAd.Plugin.Instance.setUserName(SystemInfo.deviceUniqueIdentifier);
	}
	#endregion
	#endregion

	#region Public Methods
	/// <summary>
	/// 안드로이드 자바 함수를 인터페이스화한 함수.
	/// </summary>
	public void CallJavaFunction(string strFuncName, string strTemp1 = "", string strTemp2 = "")
	{
		// If the activity was not obtained, the call does nothing and reports nothing.
		if(javaObject != null)
		{
			// The argument count comes from which strings are empty. An empty first string means a
			// no-argument call, even if the second is set. For example, showToast("") calls
			// showToast().
			if(strTemp1.Length == 0)
			{
				javaObject.Call(strFuncName);
			}
			else if(strTemp2.Length == 0)
			{
				javaObject.Call(strFuncName, strTemp1);
			}
			else
			{
				javaObject.Call(strFuncName, strTemp1, strTemp2);
			}
		}
	}

	public void CallJavaStaticFunction(string strFuncName, string strTemp = "")
	{
		if(javaObject != null)
		{
			if(strTemp.Length == 0)
			{
				javaObject.CallStatic(strFuncName);
			}
			else
			{
				javaObject.CallStatic(strFuncName, strTemp);
			}
		}
	}

	public void showToast(string message)
	{
		CallJavaFunction("showToast", message, string.Empty);
	}

	// AD
	public void initBannerAd_Admob(string adkey)
	{
		RequestBanner(adkey);
	}

	public void initBannerAd_Adfit(string adkey)
	{
		CallJavaFunction("initBannerAd_Adfit", adkey);
	}

	public void initBannerAd_Cauly(string adkey)
	{
		CallJavaFunction("initBannerAd_Cauly", adkey);
	}
	#endregion
}
