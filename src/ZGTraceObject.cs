/*
 * Each frame, after all Update calls, moves this object to the target's position.
 */
using UnityEngine;

public class ZGTraceObject : MonoBehaviour {
	public Transform _target;
	private Transform _thisTRS;

	void Start() 
	{
		_thisTRS = transform;
	}

	void LateUpdate() 
	{
		_thisTRS.position = _target.position;
	}
}
