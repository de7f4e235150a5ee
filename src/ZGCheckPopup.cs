using UnityEngine;

/// <summary>
/// Start and Update are empty, so this component has no runtime behaviour of its own.
/// </summary>
public class ZGCheckPopup : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
