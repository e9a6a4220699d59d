// Stand-in for the TNK offerwall plug-in. There is no offerwall service here: it keeps the
// player's point balance, which only the start or a test credits (an offer completed outside the
// game), prints its popups until the player closes them, and answers the way TNK does, to the
// TnkAd.EventHandler on the GameObject that the caller names.
using System;
using UnityEngine;

namespace TnkAd
{
	public abstract class EventHandler : MonoBehaviour
	{
		public virtual void onReturnQueryPoint(int point) { }
		public virtual void onReturnPurchaseItem(long curPoint, long seqId) { }
		public virtual void onReturnQueryPublishState(int state) { }
		public virtual void onClose(int type) { }
		public virtual void onFailure(int errCode) { }
		public virtual void onLoad() { }
		public virtual void onShow() { }
	}

	public class Plugin
	{
		public static Plugin Instance { get; } = new Plugin();

		int point;
		long seqId;
		string interstitialHandler, popupHandler, exitButton;
		string[] popupButtons;

		/// <summary>What the open popup shows, or null when none is open.</summary>
		public string popup { get; private set; }

		public void applicationStarted() => Debug.Log("TNK started");
		public void setUserName(string userName) => Debug.Log("TNK user " + userName);

		public void prepareInterstitialAd(string logicName, string handlerName)
		{
			interstitialHandler = handlerName;
			Debug.Log("TNK interstitial loads " + logicName);
			answer(handlerName, h => h.onLoad());
		}

		public void showInterstitialAd(string logicName)
		{
			Debug.Log("TNK interstitial shows " + logicName);
			answer(interstitialHandler, h => h.onShow());
		}

		public void popupAdList(string title, string handlerName) => open(title, null, handlerName, "닫기");

		public void popupMoreAppsWithButtons(string title, string closeButton, string exitButton, string handlerName) =>
			open(title, exitButton, handlerName, closeButton, exitButton);

		public void queryPoint(string handlerName) => answer(handlerName, h => h.onReturnQueryPoint(point));

		public void purchaseItem(int cost, string itemName, string handlerName)
		{
			point -= cost;
			seqId++;
			answer(handlerName, h => h.onReturnPurchaseItem(point, seqId));
		}

		/// <summary>An offer completed outside the game credits the balance.</summary>
		public void earnPoint(int amount)
		{
			point += amount;
			Debug.Log("TNK points " + point);
		}

		/// <summary>The player closes the open popup with one of its buttons: 2 for exit, else 0.</summary>
		public void closePopup(string button)
		{
			if (popup == null || Array.IndexOf(popupButtons, button) < 0)
			{
				Debug.Log("TNK popup has no button " + button);
				return;
			}
			popup = null;
			answer(popupHandler, h => h.onClose(button == exitButton ? 2 : 0));
		}

		void open(string title, string exit, string handlerName, params string[] buttons)
		{
			popup = title + " [" + string.Join("] [", buttons) + "]";
			exitButton = exit;
			popupHandler = handlerName;
			popupButtons = buttons;
			Debug.Log("TNK popup " + popup);
		}

		static void answer(string handlerName, Action<EventHandler> call)
		{
			GameObject target = GameObject.Find(handlerName);
			if (target != null)
				call(target.GetComponent<EventHandler>());
		}
	}
}
