/*
 * Runs a paid purchase through a game server and the Google store. Purchase turns on the loading
 * view, reads the stored login UID and asks ZGGoogleIAB to check inventory; ZGGoogleIAB then calls
 * PurchaseGoogle_QueryNext. That posts user, product and server id to an initialize URL; a code of
 * 1 with a tradeid stores the trade id and opens the store purchase. ZGGoogleIAB later passes the
 * store's receipt to ConfirmAPItoGoogle, which confirms it with the server, fires the complete or
 * error callback and consumes the product. The iOS coroutines follow the same order with other
 * field names and the device IP.
 */
using UnityEngine;
using System;
using System.Collections;
using MiniJSON;
using Boomlagoon.JSON;


public class ZG1758IAB : MonoBehaviour
{
	/// <summary>
	/// Store-side component that checks inventory, opens the store purchase and consumes products
	/// for this flow.
	/// </summary>
	public ZGGoogleIAB _googleIAB;


	/// <summary>
	/// Set in Awake; the static Purchase goes past the loading view only once an instance has
	/// woken.
	/// </summary>
	private static ZG1758IAB _instance = null;

	/// <summary>
	/// Each path is passed with the php_path setting to ZGWWW.GAME_SERVER to build a request URL.
	/// </summary>
	public string _initialize1758_URL = string.Empty;
	public string _confirm1758_URL = string.Empty;
	public string _initialize1758_iOS_URL = string.Empty;
	public string _confirm1758_iOS_URL = string.Empty;

	/// <summary>
	/// Set by the initialize response and read when a confirm starts, so a new purchase begun
	/// before the confirm replaces it.
	/// </summary>
	string _tradeID = string.Empty;

	/// <summary>
	/// Static so the confirm step can consume the same product that Purchase was given.
	/// </summary>
	private static string _purchaseID = string.Empty;

	/// <summary>
	/// Single-slot callbacks for the purchase in progress; the paths in this class null each one
	/// after calling it, so it fires at most once.
	/// </summary>
	public System.Action _completeFunc = null;
	public System.Action _errorFunc = null;

	/// <summary>
	/// Read once in Awake and sent only by the iOS requests.
	/// </summary>
	private string ip = string.Empty;

	void Awake()
	{
		_instance = this;
		ip = Network.player.ipAddress;
	}
	
	/// <summary>
	/// The loading view turned on here is turned off by ZGGoogleIAB's purchase-succeeded and
	/// purchase-failed handlers. An empty LOGIN_UID ends in the error callback.
	/// </summary>
	public static void Purchase(string purchaseID, System.Action completeFunc = null, System.Action errorFunc = null)
	{
		ZGUIManager.Loading(true, true);
		_purchaseID = purchaseID;
		string m_LoginUID = PlayerPrefs.GetString( "LOGIN_UID",string.Empty);
		if (_instance != null)
			_instance.PurchaseGoogle(purchaseID, m_LoginUID, completeFunc, errorFunc);
	}

	private void PurchaseGoogle(string purchaseID, string uID, System.Action completeFunc = null, System.Action errorFunc = null)
	{
		_completeFunc = completeFunc;
		_errorFunc = errorFunc;

		// With no user id the error callback fires at once and the store is never contacted; the
		// completion callback stays assigned.
		if (string.IsNullOrEmpty(uID))
		{
			if (_errorFunc != null)
				_errorFunc();
			_errorFunc = null;
			return;
		}

		// The inventory check consumes an owned copy of this product first; the continuation runs
		// after that consume succeeds or at once if none is owned.
		_googleIAB.QueryInventory(PurchaseGoogle_QueryNext, purchaseID, uID);
	}
	
	void PurchaseGoogle_QueryNext(string purchaseID, string uID)
	{
		StartCoroutine(PurchaseInitialize1758(purchaseID, uID));
	}
	
	IEnumerator PurchaseInitialize1758(string purchaseID, string uID)
	{
		WWWForm form = new WWWForm();
		form.AddField("userID", uID);
		form.AddField("purchaseID", purchaseID);
		
		string serverId = string.Empty;
		
		// Maps the server_id setting: "Official" gives 1, "Review" gives 2, and any other value
		// gives 3.
		if(ZGDBInfoDataClass.GetData("server_id") == "Official"){
			serverId = "1";
		}else if(ZGDBInfoDataClass.GetData("server_id") == "Review"){
			serverId = "2";
		}else {
			serverId = "3";
		}
		form.AddField("server_id", serverId);
		
		string url = ZGWWW.GAME_SERVER(ZGDBInfoDataClass.GetData("php_path"), _initialize1758_URL);
		WWW www = new WWW(url, form);
		
		yield return www;
		
		// A transport error ends the flow with the error callback before any trade id or store
		// purchase exists.
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(www.error);
			if (_errorFunc != null)
				_errorFunc();
			_errorFunc = null;
			yield break;
		}

		JSONObject jsonObj = JSONObject.Parse(www.text);

		if(jsonObj != null && jsonObj.ContainsKey("code"))
		{
			int code = (int)jsonObj.GetNumber("code");

			// Only code 1 together with a tradeid opens the store purchase; any other code, or a
			// missing tradeid, fires the error callback.
			if (code == 1)
			{
				if (jsonObj.ContainsKey("tradeid"))
				{
					_tradeID = jsonObj.GetString("tradeid");

					if (_googleIAB != null)
						_googleIAB.Purchase(purchaseID);
				}
				else
				{
					if (_errorFunc != null)
						_errorFunc();
					_errorFunc = null;
				}
			}
			else
			{
				if (_errorFunc != null)
					_errorFunc();
				_errorFunc = null;
			}
		}
	}

	/// <summary>
	/// Reached from ZGGoogleIAB when the store reports a purchase awaiting verification; pairs the
	/// receipt with the trade id stored by the initialize step.
	/// </summary>
	public void ConfirmAPItoGoogle(string orderID, string purchaseData, string signature)
	{

		StartCoroutine(Confirm1758_URL(_tradeID, orderID, purchaseData, signature));
	}
	
	IEnumerator Confirm1758_URL(string tradeID, string orderID, string purchaseData, string signature)
	{
		yield return null;

		WWWForm form = new WWWForm();
		// The order id goes in "receipt", the raw purchase JSON in "order" and the store signature
		// in "ordersign".
		form.AddField("tradeid", tradeID);
		form.AddField("receipt", orderID);
		form.AddField("order", purchaseData);
		form.AddField("ordersign", signature);
		
		string url = ZGWWW.GAME_SERVER(ZGDBInfoDataClass.GetData("php_path"), _confirm1758_URL);
		WWW www = new WWW(url, form);
		
		yield return www;
		
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(www.error);
			// On a transport error the product is still consumed, but neither callback is called.
			_googleIAB.Consume(_purchaseID);
			yield break;
		}

		// The confirm response body is treated as a URL, and the JSON result comes from a second
		// request to it.
		WWW www2 = new WWW(www.text);
		yield return www2;
		
		JSONObject jsonObj = JSONObject.Parse(www2.text);
		
		// A parsed reply with code 1 fires completion and any other code fires the error callback;
		// an unparsed reply also fires the error callback.
		if(jsonObj != null)
		{
			if(jsonObj.ContainsKey("code"))
			{
				int code = (int)jsonObj.GetNumber("code");
				
				Debug.Log("code = " + code);
				if (code == 1)
				{
					if (_completeFunc != null)
						_completeFunc();
					_completeFunc = null;
				}
				else
				{
					if (_errorFunc != null)
						_errorFunc();
					_errorFunc = null;
				}

			}
		}
		else
		{
			Debug.Log ("jsonObj is null");
			if (_errorFunc != null)
				_errorFunc();
			_errorFunc = null;
		}

		// Consuming here makes the product buyable again, whatever the confirm result was.
		_googleIAB.Consume(_purchaseID);
	}


	/// <summary>
	/// Unlike PurchaseGoogle, the callbacks are stored only after the uID check, so an empty uID
	/// fires whichever error callback an earlier purchase left.
	/// </summary>
	private void Purchase_iOS(string purchaseID, string uID, string ip, System.Action completeFunc = null, System.Action errorFunc = null)
	{
		
		if (string.IsNullOrEmpty(uID))
		{
			if (_errorFunc != null)
				_errorFunc();
			_errorFunc = null;
			return;
		}

		_completeFunc = completeFunc;
		_errorFunc = errorFunc;
		
		StartCoroutine(PurchaseInitialize1758_iOS(uID, purchaseID, ip));
	}

	IEnumerator PurchaseInitialize1758_iOS(string uID, string purchaseID, string ip)
	{
		WWWForm form = new WWWForm();
		form.AddField("userID", uID);
		form.AddField("purchaseID", purchaseID);
		
		string serverId = string.Empty;
		
		if(ZGDBInfoDataClass.GetData("server_id") == "Official"){
			serverId = "1";
		}else if(ZGDBInfoDataClass.GetData("server_id") == "Review"){
			serverId = "2";
		}else {
			serverId = "3";
		}
		form.AddField("server_id", serverId);
		// The iOS initialize request adds the device IP captured in Awake.
		form.AddField("ip", ip);
		
		string url = ZGWWW.GAME_SERVER(ZGDBInfoDataClass.GetData("php_path"), _initialize1758_iOS_URL);
		WWW www = new WWW(url, form);
		
		yield return www;
		
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(www.error);
			if (_errorFunc != null)
				_errorFunc();
			_errorFunc = null;
			yield break;
		}
		
		Debug.Log("init1758_URL : " + www.text);

		// As with the Google confirm, the first body is a URL and the JSON comes from a second
		// request to it.
		WWW www2 = new WWW(www.text);
		yield return www2;
		
		Debug.Log("init1758_URL22222 : " + www2.text);
		
		JSONObject jsonObj = JSONObject.Parse(www2.text);

		// iOS replies use ReturnMsgNo and TradeSeq instead of code and tradeid; success only
		// stores the trade id and opens no purchase here.
		if(jsonObj != null && jsonObj.ContainsKey("ReturnMsgNo"))
		{
			int code = (int)jsonObj.GetNumber("ReturnMsgNo");
			
			if (code == 1)
			{
				if (jsonObj.ContainsKey("TradeSeq"))
				{
					_tradeID = jsonObj.GetString("TradeSeq");
				}
				else
				{
					if (_errorFunc != null)
						_errorFunc();
					_errorFunc = null;
				}
			}
			else
			{
				if (_errorFunc != null)
					_errorFunc();
				_errorFunc = null;
			}
		}
	}


	public void ConfirmAPItoiOS(string iTunesReceipt, string iTunesTransationId)
	{
		// Sends the stored trade id and the device IP along with the receipt and transaction id.
		StartCoroutine(Confirm1758_URL_iOS(_tradeID, iTunesReceipt, iTunesTransationId, ip));
	}

	IEnumerator Confirm1758_URL_iOS(string tradeID, string iTunesReceipt, string iTunesTransationId, string ip)
	{
		yield return null;

		WWWForm form = new WWWForm();
		form.AddField("tradeid", tradeID);
		form.AddField("receipt", iTunesReceipt);
		form.AddField("transactionid", iTunesTransationId);
		form.AddField("ip", ip);
		
		string url = ZGWWW.GAME_SERVER(ZGDBInfoDataClass.GetData("php_path"), _confirm1758_iOS_URL);
		WWW www = new WWW(url, form);
		
		yield return www;
		
		// A transport error here is only logged; no callback fires.
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(www.error);
			yield break;
		}

		Debug.Log("Confirm1758_URL : " + www.text);
		
		// Unlike the Google confirm, this reply is parsed directly with no second request.
		JSONObject jsonObj = JSONObject.Parse(www.text);

		if(jsonObj != null)
		{
			if(jsonObj.ContainsKey("ReturnMsgNo"))
			{
				int code = (int)jsonObj.GetNumber("ReturnMsgNo");

				Debug.Log("code = " + code);

				if (code == 1)
				{
					if (_completeFunc != null)
						_completeFunc();
					_completeFunc = null;
				}
				else
				{
					if (_errorFunc != null)
						_errorFunc();
					_errorFunc = null;
				}
				
			}
		}
		else
		{
			Debug.Log ("jsonObj is null");
			if (_errorFunc != null)
				_errorFunc();
			_errorFunc = null;
		}
	}
}
