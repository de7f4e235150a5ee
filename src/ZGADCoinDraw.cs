/*
 * Holds a label and lets outside calls destroy its own game object.
 */
using UnityEngine;

public class ZGADCoinDraw : MonoBehaviour {

	public UILabel		_label;

	//-------------------------------------------------------------------------------------
	public void DestoryObject() {
		Destroy( this.gameObject );
	}
}
