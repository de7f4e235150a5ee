using UnityEngine;

public class ZGAnimationKeyBillBoard : MonoBehaviour
{
	private Transform	_thisTRS;

	// Use this for initialization
	void Awake ()
	{
		_thisTRS	= this.transform;
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// Resets the world rotation after animation each frame, so parent rotation never tilts
		// this object.
		_thisTRS.rotation	= Quaternion.Euler(0, 0, 0);
	}
}
