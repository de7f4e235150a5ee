/*
 * Wraps the Prime31 Google billing plugin for ZG1758IAB. Awake subscribes a handler to each plugin
 * event and Start initializes billing with the app key. QueryInventory records a product, a user
 * id and a continuation, then queries the fixed product list; an owned copy of that product is
 * consumed first, and the continuation runs once, after that consume succeeds or at once if
 * nothing matched. A purchase awaiting verification is sent with its order id to ZG1758IAB to be
 * confirmed. Purchase success or failure turns off the loading view, and failure also calls
 * ZG1758IAB's error callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;
using MiniJSON;


public class ZGGoogleIAB : MonoBehaviourGUI
{
	// 구글 인앱을 위한 App Key
	public string android_appKey = String.Empty;

	/// <summary>
	/// Continuation from QueryInventory, run at most once and then cleared, so a later consume does
	/// not run it again.
	/// </summary>
	private Action<string, string> QueryInventoryNext;

	public const string purchaseID_30 = "com.ixdeza.rol.30";
	public const string purchaseID_150 = "com.ixdeza.rol.150";
	public const string purchaseID_300 = "com.ixdeza.rol.300";
	public const string purchaseID_450 = "com.ixdeza.rol.450";
	public const string purchaseID_890 = "com.ixdeza.rol.890";
	public const string purchaseID_1490 = "com.ixdeza.rol.1490";
	public const string purchaseID_2990 = "com.ixdeza.rol.2990";
	public const string purchaseID_90 = "com.ixdeza.rol.90";
	public const string purchaseID_120 = "com.ixdeza.rol.120";

	private string _uID = string.Empty;
	private string _purchaseID = string.Empty;
	
	public ZG1758IAB _1758IAB;
	
	void Awake()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	void Start()
	{
		GoogleIAB.init(android_appKey);
	}

	public void Purchase(string purchaseID)
	{
		GoogleIAB.purchaseProduct(purchaseID, purchaseID);
	}

	public void QueryInventory(System.Action<string, string> next, string purchaseID, string uID)
	{
		// All nine product ids are queried whichever one is being bought; the pending id then
		// filters the results.
		string[] array = new string[] { purchaseID_30,  purchaseID_150,  purchaseID_300,  purchaseID_450,  purchaseID_890,  purchaseID_1490,  purchaseID_2990,  purchaseID_90,  purchaseID_120 };

		_uID = uID;
		_purchaseID = purchaseID;
		QueryInventoryNext = next;
		GoogleIAB.queryInventory(array);
	}

	public void Consume(string purchaseID)
	{
		GoogleIAB.consumeProduct(purchaseID);
	}

	#region Event Listeners
	private void billingSupportedEvent()
	{
		Debug.Log("billingSupportedEvent");
	}

	private void billingNotSupportedEvent(string error)
	{
		Debug.Log("billingNotSupportedEvent: " + error);
	}

	private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		for(int i = 0; i < purchases.Count; i++)
		{
			// Only a purchased item matching the pending product is consumed, and the return
			// leaves the continuation for the consume-succeeded handler.
			if(purchases[i].purchaseState != GooglePurchase.GooglePurchaseState.Purchased)
				continue;
			if(!purchases[i].productId.Equals(_purchaseID))
				continue;

			Consume(purchases[i].productId);
			return;
		}
		
		// Nothing owned matched, so the purchase can continue right away; the pending ids are
		// cleared once the continuation has run.
		if(QueryInventoryNext != null)
		{
			QueryInventoryNext(_purchaseID, _uID);
			_uID = string.Empty;
			_purchaseID = string.Empty;
		}
		QueryInventoryNext = null;
	}

	/// <summary>
	/// A query failure only logs, so the pending continuation never runs.
	/// </summary>
	private void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);
	}

	private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
		Dictionary<string, object> dataDict = Json.Deserialize(purchaseData) as Dictionary<string, object>;

		string orderID = string.Empty;
		// Without an orderId key the order id sent for confirmation is empty.
		if(dataDict.ContainsKey("orderId"))
			orderID = dataDict["orderId"].ToString();

		if (_1758IAB != null)
			_1758IAB.ConfirmAPItoGoogle(orderID, purchaseData, signature);
	}

	private void purchaseSucceededEvent(GooglePurchase purchase)
	{
		ZGUIManager.Loading(false, false);
	}

	private void purchaseFailedEvent(string error, int response)
	{
		ZGUIManager.Loading(false, false);
		
		// Called without being nulled here, unlike the paths inside ZG1758IAB.
		if (_1758IAB._errorFunc != null)
			_1758IAB._errorFunc();
	}

	/// <summary>
	/// Also raised by the consume at the end of a confirm; by then the continuation has already run
	/// and been cleared, so nothing more happens.
	/// </summary>
	private void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		if(QueryInventoryNext != null)
		{
			QueryInventoryNext(_purchaseID, _uID);
			_uID = string.Empty;
			_purchaseID = string.Empty;
		}
		QueryInventoryNext = null;
	}

	private void consumePurchaseFailedEvent(string error)
	{
		// A failed consume only logs, so a purchase waiting on the inventory check does not
		// continue.
		Debug.Log("consumePurchaseFailedEvent: " + error);
	}
	#endregion
}
