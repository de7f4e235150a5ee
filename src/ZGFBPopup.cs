/*
 * Runs the Facebook panel: friend ranking and quest tabs, invites, sharing, the page like, and
 * sending coins to friends. Awake stores the instance in a static field for the static effect
 * helpers and requests the quest list; when it arrives, the panel queries the user's likes through
 * the Graph API. OnEnable selects the first menu entry, opens the friend tab and hides
 * _closeObjects until Clk_Close shows them again. Invite and share results count toward quests and
 * analytics only on a response that has no error, is not cancelled and is not empty. Sending coins
 * first fetches the server time, then stamps and clears every flagged friend and posts their login
 * IDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Facebook.Unity;
using UnityEngine;

public class ZGFBPopup : MonoBehaviour
{
	private enum FBApplicationPauseType
	{
		NONE = 0,
		LIKE = 1,
		FRIEND_ADD = 2,
		SHARE = 3
	}

	public enum FBPopupOpenWindow
	{
		FRIEND = 0,
		QUEST_DAY = 1,
		QUEST_ALL = 2
	}

	public ZGFBPopupFriend _friendPopup;

	public ZGFBPopupQuest _questPopup;

	public ZGFBPopupMenu[] _rightMenu;

	public GameObject[] _closeObjects;

	public GameObject _allPopup;

	public Transform _questActionCoinTRS;

	public ZGTakeCharacterUI _characterObject;

	public GameObject _likeButton;

	/// <summary>
	/// Set when an invite or share dialog leaves the app; on the next resume it is reset to NONE if
	/// the SDK is initialized.
	/// </summary>
	private FBApplicationPauseType _pauseType;

	/// <summary>
	/// Records which tab is visible; invite and share results refresh the daily quest list only
	/// when it is QUEST_DAY.
	/// </summary>
	public FBPopupOpenWindow _popupOpenWindow;

	private StringBuilder sb = new StringBuilder();

	private string _contentUrl = string.Empty;

	private Uri imageUri = new Uri("http://images.example/images/AppImages/FBSharepictures.png");

	/// <summary>
	/// Holds the pending callback for GetServerTime. It is static, so a second call before the
	/// response arrives replaces the first callback.
	/// </summary>
	private static Action<long> _action;

	/// <summary>
	/// Points to the last instance whose Awake ran; the static ActionTakeEffect overloads and
	/// CompleteMailAll depend on it.
	/// </summary>
	private static ZGFBPopup _instance = null;

	private void Awake()
	{
		_instance = this;
		_contentUrl = ZGDBInfoDataClass.GetData("fb_app_link");
		// The receive handler is assigned before Connect so that the response reaches
		// ReciveQuestData.
		ZGWWW._getFBQuestListData._serverReceive = ReciveQuestData;
		ZGWWW.Connect(ZGWWW._getFBQuestListData);
	}

	private void ReciveQuestData(Boomlagoon.JSON.JSONObject obj)
	{
		// Ignores the quest payload; its arrival only starts the likes query that LikeResult
		// handles.
		FB.API("me?fields=likes", HttpMethod.GET, LikeResult);
	}

	private void OnEnable()
	{
		if (FuncManager.googleAnalytics != null)
		{
			FuncManager.googleAnalytics.LogScreen("Facebook");
		}
		for (int i = 0; i < _rightMenu.Length; i++)
		{
			_rightMenu[i].Init();
			// Init must run before Open or Close, because both use the sprite it caches; only the
			// first entry starts selected.
			if (i == 0)
			{
				_rightMenu[i].Open();
			}
			else
			{
				_rightMenu[i].Close();
			}
		}
		OnOpenFriendList();
		ZGUIManager.SetEscapeObject(Clk_Close);
		CloseObjects(false);
		_popupOpenWindow = FBPopupOpenWindow.FRIEND;
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// Acts only on resume: if the SDK is not initialized, it initializes it and activates the
		// app; otherwise it clears the pending dialog type.
		if (pauseStatus)
		{
			return;
		}
		if (FB.IsInitialized)
		{
			switch (_pauseType)
			{
			case FBApplicationPauseType.SHARE:
				break;
			case FBApplicationPauseType.LIKE:
				break;
			case FBApplicationPauseType.FRIEND_ADD:
				break;
			}
			_pauseType = FBApplicationPauseType.NONE;
		}
		else
		{
			FB.Init(delegate
			{
				FB.ActivateApp();
			});
		}
	}

	private void CloseObjects(bool isFlag)
	{
		for (int i = 0; i < _closeObjects.Length; i++)
		{
			_closeObjects[i].SetActive(isFlag);
		}
	}

	public void Clk_MenuChange(Transform target)
	{
		for (int i = 0; i < _rightMenu.Length; i++)
		{
			if (_rightMenu[i]._target == target)
			{
				_rightMenu[i].Open();
			}
			else
			{
				_rightMenu[i].Close();
			}
		}
	}

	public void OnOpenFriendList()
	{
		_friendPopup.Open(this);
		_questPopup.Close();
	}

	public void OnOpenQuest()
	{
		_friendPopup.Close();
		_questPopup.Open(this);
	}

	public void OnOpenAddFriend()
	{
		List<object> list = new List<object>();
		list.Add("app_non_users");
		// Sends the request only to friends who are not app users.
		FB.AppRequest("左左右右－愛跳羅密歐", null, list, null, 0, string.Empty, string.Empty, InviteResult);
		_pauseType = FBApplicationPauseType.FRIEND_ADD;
	}

	protected void InviteResult(IResult result)
	{
		if (!string.IsNullOrEmpty(result.Error))
		{
			return;
		}
		// An error returns silently; only a response that is not cancelled and not empty counts as
		// a completed invite.
		if (!result.Cancelled)
		{
			if (!string.IsNullOrEmpty(result.RawResult))
			{
				ZGPacket_GetFBQuestListData.FBQuestPlay("Add", true);
				if (_popupOpenWindow == FBPopupOpenWindow.QUEST_DAY)
				{
					_questPopup.RefreshQuestList(ZGFBPopupQuest.QUEST_TYPE.DAY);
				}
				AnalysticInfo.category = AnalysticInfo.Category.Facebook;
				AnalysticInfo.action = AnalysticInfo.Action.Invite;
				AnalysticInfo.label = AnalysticInfo.Label.None;
				AnalysticInfo.value = 1f;
				FuncManager.Analystic();
			}
			else
			{
				Debug.Log("Empty Response\n");
			}
		}
	}

	public void OnOpenShare()
	{
		// The Uri constructor throws if the configured app link is null, empty or malformed.
		Uri contentURL = new Uri(_contentUrl);
		FB.FeedShare(string.Empty, contentURL, "左左右右－愛跳羅密歐", ZGLocalize.Text("FB_SHARE_CAPT"), ZGLocalize.Text("FB_SHARE_DESC"), imageUri, string.Empty, ShareResult);
		_pauseType = FBApplicationPauseType.SHARE;
	}

	protected void ShareResult(IResult result)
	{
		if (!string.IsNullOrEmpty(result.Error))
		{
			return;
		}
		if (!result.Cancelled)
		{
			if (!string.IsNullOrEmpty(result.RawResult))
			{
				ZGPacket_GetFBQuestListData.FBQuestPlay("Share", true);
				if (_popupOpenWindow == FBPopupOpenWindow.QUEST_DAY)
				{
					_questPopup.RefreshQuestList(ZGFBPopupQuest.QUEST_TYPE.DAY);
				}
				AnalysticInfo.category = AnalysticInfo.Category.Facebook;
				AnalysticInfo.action = AnalysticInfo.Action.Share;
				AnalysticInfo.label = AnalysticInfo.Label.None;
				AnalysticInfo.value = 1f;
				FuncManager.Analystic();
			}
			else
			{
				Debug.Log("Empty Response\n");
			}
		}
	}

	public void Clk_Like()
	{
		Application.OpenURL("https://www.facebook.com/ExampleGamePage/?fref=ts");
		// Marks the like quest as played and hides the button as soon as the page opens, without
		// checking that the like happened.
		ZGPacket_GetFBQuestListData.FBQuestPlay("Like", false);
		_likeButton.SetActive(false);
	}

	public void LikeResult(IGraphResult result)
	{
		Debug.Log(result);
		// Shows the button again on every response, including errors; it is hidden again only when
		// the likes data contains the matching page id.
		_likeButton.SetActive(true);
		if (!string.IsNullOrEmpty(result.Error))
		{
			return;
		}
		if (!result.Cancelled)
		{
			if (!string.IsNullOrEmpty(result.RawResult))
			{
				// Expects likes.data to be a list of page objects with an id. The direct casts on
				// data and on its items throw InvalidCastException on any other shape, unlike the
				// as casts above.
				Dictionary<string, object> response = MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
				Debug.Log(response);
				if (response != null)
				{
					if (response.ContainsKey("likes"))
					{
						Dictionary<string, object> likes = response["likes"] as Dictionary<string, object>;
						if (likes != null)
						{
							if (likes.ContainsKey("data"))
							{
								List<object> list = (List<object>)likes["data"];
								for (int i = 0; i < list.Count; i++)
								{
									Dictionary<string, object> page = (Dictionary<string, object>)list[i];
									if (page != null)
									{
										if (page.ContainsKey("id") && page["id"].ToString().Equals("YOUR_FB_PAGE_ID"))
										{
											ZGPacket_GetFBQuestListData.FBQuestPlay("Like", false);
											_likeButton.SetActive(false);
											AnalysticInfo.category = AnalysticInfo.Category.Facebook;
											AnalysticInfo.action = AnalysticInfo.Action.Like;
											AnalysticInfo.label = AnalysticInfo.Label.None;
											AnalysticInfo.value = 1f;
											FuncManager.Analystic();
										}
									}
									else
									{
										Debug.Log("data.ContainsKey not \"data\"");
									}
								}
							}
							else
							{
								Debug.Log("list Dict is null");
							}
						}
					}
					else
					{
						Debug.Log("dic.ContainsKey not \"likes\"");
					}
				}
			}
			else
			{
				Debug.Log("Empty Response\n");
			}
		}
	}

	public void Clk_Close()
	{
		ZGUIManager.PopEscapeObject(Clk_Close);
		base.gameObject.SetActive(false);
		// Shows the objects that OnEnable hid.
		CloseObjects(true);
	}

	public void Clk_SendCoin_All()
	{
		GetServerTime(this, ServerUpload);
	}

	private void ServerUpload(long ServerSec)
	{
		StartCoroutine(ServerUploadCoroutine(ServerSec));
	}

	public void Clk_GetCoin()
	{
		ZGUIManager._instance.Clk_mailBox_FB();
	}

	public void Clk_Quest_Day(UISprite sprite)
	{
		_questPopup.SelectedMenu_Day(sprite);
	}

	public void Clk_Quest_Week(UISprite sprite)
	{
		_questPopup.SelectedMenu_Week(sprite);
	}

	public static void GetServerTime(MonoBehaviour mono, Action<long> action)
	{
		_action = action;
		mono.StartCoroutine(GetServerTimeCoroutine());
	}

	private static IEnumerator GetServerTimeCoroutine()
	{
		// Reads the server time as plain text; on an error or an empty body the callback is not
		// called and stays pending.
		WWW w = new WWW(ZGWWW.Get1758URL(URL_to_quadarex.URLTYPE.SERVERTIME_TICK));
		yield return w;
		if (string.IsNullOrEmpty(w.error) && !string.IsNullOrEmpty(w.text))
		{
			if (_action != null)
			{
				// long.Parse throws FormatException if the body is not an integer.
				_action(long.Parse(w.text));
			}
			_action = null;
		}
	}

	public IEnumerator ServerUploadCoroutine(long serverSEC)
	{
		// Counts the flagged friends before the second pass clears them, so the analytics value is
		// the number of friends sent to.
		int friendCount = 0;
		sb.Length = 0;
		for (int z = 0; z < ZGLogin._fBData.Count; z++)
		{
			if (ZGLogin._fBData[z].IsCOIN)
			{
				friendCount++;
			}
		}
		for (int z = 0; z < ZGLogin._fBData.Count; z++)
		{
			if (ZGLogin._fBData[z].IsCOIN)
			{
				ZGLogin._fBData[z].SAVE_SEC = serverSEC;
				ZGLogin._fBData[z].IsCOIN = false;
				// Joins the login IDs with '#', so three flagged friends give "a#b#c" in the SID
				// field.
				if (sb.Length > 0)
				{
					sb.Append("#");
				}
				sb.Append(ZGLogin._fBData[z].LOGIN_ID);
			}
		}
		// Clears the coin flags in the displayed slot data and refreshes each slot, so the friend
		// rows match the cleared login data.
		for (int z = 0; z < _friendPopup._slotDataList.Count; z++)
		{
			_friendPopup._slotDataList[z].IsCOIN = false;
		}
		for (int z = 0; z < _friendPopup._slotList.Count; z++)
		{
			_friendPopup._slotList[z].Refresh();
		}
		WWWForm wf = new WWWForm();
		wf.AddField("login_id", EncryptedPlayerPrefs.GetString("LOGIN_ID"));
		wf.AddField("name", EncryptedPlayerPrefs.GetString("NAME", "Guest"));
		wf.AddField("ID", ZGPacket_GetFBFriendListData.MakeID());
		wf.AddField("TM", ZGPacket_GetFBFriendListData.MakeTM());
		wf.AddField("SID", sb.ToString());
		wf.AddField("AC", 1);
		string URL = ZGWWW.Get1758URL(URL_to_quadarex.URLTYPE.FRIEND_SEND_COIN);
		WWW w = new WWW(URL, wf);
		yield return w;
		// Flags are cleared before the post. On an error the coroutine stops after this call,
		// skipping quest progress and analytics, and the flags stay cleared.
		ZGUIManager.Loading(false, false);
		if (!string.IsNullOrEmpty(w.error))
		{
			yield break;
		}
		CompleteMailAll();
		ZGPacket_GetFBQuestListData.FBQuestPlay("Coin", true);
		AnalysticInfo.category = AnalysticInfo.Category.Facebook;
		AnalysticInfo.action = AnalysticInfo.Action.Send_Coin;
		AnalysticInfo.label = AnalysticInfo.Label.None;
		AnalysticInfo.value = friendCount;
		FuncManager.Analystic();
	}

	public static void ActionTakeEffect(Transform traget, int cnt)
	{
		// Clones the template coin, places it under the template's parent at the target's world
		// position, and labels it with "+cnt".
		Transform coinTRS = UnityEngine.Object.Instantiate(_instance._questActionCoinTRS);
		if (coinTRS != null)
		{
			coinTRS.parent = _instance._questActionCoinTRS.parent;
			coinTRS.localScale = Vector3.one;
			coinTRS.position = traget.position;
			coinTRS.gameObject.SetActive(true);
			UILabel label = coinTRS.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = string.Format("+{0}", cnt.ToString());
			}
		}
	}

	public static void ActionTakeEffect(string code)
	{
		_instance._characterObject.Open(code);
		ZGSoundMgr.PlaySound("box_open2");
	}

	public static void CompleteMailAll()
	{
		_instance._allPopup.SetActive(true);
	}

	public void Clk_PopupOK(GameObject target)
	{
		target.SetActive(false);
	}
}
