/*
 * Shows a pop-out with the next friend in ZGLogin._fBData whose score the player is about to beat.
 * On the first qualifying OnOpen it picks that friend and plays the open tween. After that,
 * whenever the score passes the shown friend's score, it picks the next friend and plays the close
 * tween. Init re-arms the first-time path.
 */
using UnityEngine;

public class ZGFBSwingSlot : MonoBehaviour
{
	public UITexture _freindTexture;
	public UILabel _scoreLabel;
	public GameObject _container;
	
	private TweenPosition _tweenOpen;
	private TweenPosition _tweenClose;
	
	void Awake()
	{
		// The tween whose target x is -100 becomes the open tween and any other becomes the close
		// tween; if there are several others, the last one wins.
		TweenPosition[] components = _container.GetComponents<TweenPosition>();
		for(int i=0; i<components.Length; i++)
		{
			int toX = (int)components[i].to.x;
			if(toX == -100)
				_tweenOpen = components[i];
			else
				_tweenClose = components[i];
		}
	}
	
    private ZGFBFriendData _fbData;
    private bool _isFirst = true;
    
	public void OnOpen(int score)
	{
        if (ZGLogin._fBData.Count > 0 && score > 30)
        {
            if (_isFirst)
            {
                _isFirst = false;
                SetNextFriend(score);
                
                if(_fbData != null)
                    OpenTween();
            }
            else if(_fbData != null)
            {
                if(score > _fbData.SCORE)
                {                    
                    SetNextFriend(score);
                    CloseTween();
                }
            }
        }
    }
    
    private void SetNextFriend(int score)
    {
        _fbData = null;

        // Scans from the last entry toward the first and keeps the first friend whose score is
        // above both score and 30. With scores 500, 200, 80 and a score of 100 it picks 200. If
        // none is found, _fbData stays null.
        for (int i = ZGLogin._fBData.Count - 1; i >= 0; i--)
        {
            if (score < ZGLogin._fBData[i].SCORE && ZGLogin._fBData[i].SCORE > 30)
            {
                _fbData = ZGLogin._fBData[i];
                
                break;
            }
        }
    }
	
	public void OpenTween()
    {
        if (_fbData != null)
        {
            _scoreLabel.text = _fbData.SCORE.ToString();
            _freindTexture.mainTexture = ZGDataContainer.GetFriendTexture(_fbData.URL);

            _tweenOpen.enabled = true;
            _tweenOpen.ResetToBeginning();
            _tweenOpen.PlayForward();
        }
	}
	
	public void CloseTween()
	{
        _tweenClose.enabled = true;
        _tweenClose.ResetToBeginning();
		_tweenClose.PlayForward();
	}
    
    public void Init()
    {
        _isFirst = true;
		_tweenClose.cachedTransform.localPosition = _tweenClose.to;
    }
}
