/*
 * Shows a panel with the given ID and password and a localized message, then takes a screenshot.
 * When the capture reports back, the panel is hidden three seconds later and the caller's callback
 * runs once.
 */
using UnityEngine;
using System.Collections;
using System;


public class RegisterUserOkPopup_quadarex : MonoBehaviour {

	public GameObject _pathDrawUI;
	
	public UILabel _pathLabel;

    private CaptureScreenShot_To_quadarex _screenShotClass = new CaptureScreenShot_To_quadarex();
	
    private Action _complete;
	
	public void ScrrenShot(string ID,string PW,Action complete)
    {
        _complete = complete;
		if(_pathLabel != null)
		{
			string msg = string.Format("ID : {0}\nPW : {1}\n",ID,PW);
			msg = string.Format("{0}{1}",msg,ZGLocalize.Text("SCREEN_SHOT_OK"));
			_pathLabel.text = msg;
		}
		
		// The panel is activated before the capture coroutine starts, so it is drawn in the frame
		// that gets captured.
		_pathDrawUI.SetActive(true);
		
		StartCoroutine (_screenShotClass.screenCapture (Complete));

	}

    public void Complete()
    {
        // Runs as the capture's callback, so the three-second timer starts only after the
        // screenshot step.
        StartCoroutine(AutoDisable());
    }

    IEnumerator AutoDisable()
    {
        yield return new WaitForSeconds(3);
        _pathDrawUI.SetActive(false);

        if (_complete != null)
        {
            _complete();
        }
        // Cleared so a later timer cannot run this callback a second time.
        _complete = null;
    }

}
