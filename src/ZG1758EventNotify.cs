/*
 * Builds a horizontally paged carousel of web image slots from notice data and tracks which slot
 * is centred. Make clears the old slots and clones one image prefab per entry, spaced one view
 * width apart and named by its index. The centring callback reads that index back from the name to
 * set the arrows and the current image. The arrow buttons step to a neighbour through its
 * click-to-centre component. Disabling the panel triggers the login reward panel's automatic open.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZG1758EventNotifyData
{
	public string	AnnImg		= string.Empty;
	public string	AnnUrl		= string.Empty;
	public string   webSiteUrl  = string.Empty;
	public string	AnnSubject	= string.Empty;
}

public class ZG1758EventNotify : MonoBehaviour
{
	public GameObject	_leftArrow;
	public GameObject	_rightArrow;

	public UIScrollView		_scrollView;
	public UISprite			_backgroundSprite;
	public UICenterOnChild	_centerOnChild;

	private List<ZGWWWImage>	_slotList	= new List<ZGWWWImage>();
	private int					_maxItemCount;
	private ZGWWWImage			_currentImage;

	public GameObject _LoginEventObject;

	public void Make(ZG1758EventNotifyData[] Data)
	{
		// A null array leaves the panel as it is; an empty one still activates it, with no slots.
		if (Data == null)
		{
			return;
		}

		this.gameObject.SetActive(true);
		_slotList.Clear();

		_maxItemCount	= Data.Length;

		// Destroy takes effect at the end of the frame, so childCount stays the same while this
		// loop removes every old child.
		for (int i = 0; i < _scrollView.transform.childCount; i++)
		{
			Transform	delObj	= _scrollView.transform.GetChild(i);
			if (delObj != null)
			{
				Destroy(delObj.gameObject);
			}
		}

		float	width	= _scrollView.panel.GetViewSize().x;

		Transform	WWWImagePrefab	= ZGDataContainer.GetPrefab("WWWImage");
		_centerOnChild.onCenter	= CenterOnCallBack;
		for (int i = 0; i < Data.Length; i++)
		{
			Transform	newClone			= GameObject.Instantiate(WWWImagePrefab);
			newClone.parent					= _scrollView.transform;
			// Slot i sits at i times the view width, so a 640-wide view puts slot 2 at x = 1280
			// and each page fills the view.
			newClone.localPosition			= Vector3.right * i * width;
			newClone.localScale				= Vector3.one;
			newClone.name					= i.ToString();
			newClone.GetComponent<UIDragScrollView>().scrollView = _scrollView;

			ZGWWWImage	WWWImageScript	= newClone.GetComponent<ZGWWWImage>();
			if (WWWImageScript != null)
			{
				WWWImageScript.Set(this, (int)_backgroundSprite.localSize.x, (int)_backgroundSprite.localSize.y, Data[i]);
				_slotList.Add(WWWImageScript);
			}
		}
	}

	private void CenterOnCallBack(GameObject obj)
	{
		if (obj != null)
		{
			// Relies on Make naming each clone by its index. With 3 items, idx 2 hides the right
			// arrow and shows the left one.
			int	idx		= int.Parse(obj.name);

			_rightArrow.gameObject.SetActive(idx < (_maxItemCount - 1));
			_leftArrow.gameObject.SetActive(idx > 0);

			for (int i = 0; i < _slotList.Count; i++)
			{
				if (_slotList[i].gameObject.name.Equals(obj.name))
				{
					_currentImage	= _slotList[i];
				}
			}
		}
	}
	

	public void Clk_Close()
	{
		this.gameObject.SetActive(false);
	}

	void OnDisable()
	{
		ZGUIManager._instance._loginRewardUI.OnAutoOpen();
	}

	public void			Clk_Move()
	{
		if (_currentImage != null)
		{
			_currentImage.Clk_Body();
			this.gameObject.SetActive(false);
		}
	}

	public void			Clk_Left()
	{
		for (int i = 0; i < _slotList.Count; i++)
		{
			if (_currentImage == _slotList[i])
			{
				if (i > 0)
				{
					_slotList[i - 1].GetComponent<UICenterOnClick>().SendMessage("OnClick");
				}
				break;
			}
		}
	}

	public void			Clk_Right()
	{
		for (int i = 0; i < _slotList.Count; i++)
		{
			if (_currentImage == _slotList[i])
			{
				if (i < _slotList.Count - 1)
				{
					_slotList[i + 1].GetComponent<UICenterOnClick>().SendMessage("OnClick");
				}
				break;
			}
		}
	}
}
