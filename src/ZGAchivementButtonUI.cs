/*
 * Slides an achievement button with one position tween (out when pressed, back when released) and
 * passes clicks on to the UI manager's achievement handler.
 */
using UnityEngine;

public class ZGAchivementButtonUI : MonoBehaviour {

	public ZGUIManager		_uimanager;
	public TweenPosition	_tweenPos;

	//---------------------------------------------------------------------------------
	public void Release()
	{
		_tweenPos.ResetToBeginning();
		_tweenPos.PlayForward();
	}
	//---------------------------------------------------------------------------------
	public void Click()
	{
		_uimanager.Clk_Achivement();
	}
	//---------------------------------------------------------------------------------
	public void Press()
	{
		// Press rewrites the tween to run from 49 units left to the origin and then plays it in
		// reverse. Release reuses these values playing forward, so the button returns to the
		// origin.
		_tweenPos.from = (Vector3.left * 49.0f);
		_tweenPos.to = Vector3.zero;
		_tweenPos.ResetToBeginning();
		_tweenPos.PlayReverse();
	}
	//---------------------------------------------------------------------------------
}
