/*
 * Holds the scene's single instance, set in Awake. That instance parents monster HP gauges and
 * maps positions from the play camera to the UI camera.
 */
using UnityEngine;

public class ZGMonsterHPManager : MonoBehaviour 
{
	public Camera _playCamera;
	public Camera _uiCamera;
	
	private static ZGMonsterHPManager	_instance = null;
	void Awake()
	{
		_instance = this;
	}
	
	/// <summary>
	/// Needs the instance set by Awake. The new gauge and the monster are linked to each other in
	/// both directions.
	/// </summary>
	public static void GetGauge(ZGMonster mon)
	{
		Transform prefab = ZGDataContainer.GetPrefab("MonsterHPGauge");
		
		if(prefab != null)
		{
			Transform pattern = Instantiate( prefab );
			
			pattern.parent = _instance.transform;
			pattern.localScale = Vector3.one;
			pattern.localPosition = Vector3.zero;
			
			ZGMonsterHpGauge hp = pattern.GetComponent<ZGMonsterHpGauge>();
			
			hp._target = mon;
			
			mon._gauge = hp;
		}
	}
	
	public static Vector3	NewPosUIToPlay( Vector3 pos )
	{
		if(_instance != null)
		{
			// Takes the world point to a play-camera viewport point, then takes that viewport
			// point to a UI-camera world point. Returns zero when there is no instance.
			Vector3 viewport = _instance._playCamera.WorldToViewportPoint( pos );
			return _instance._uiCamera.ViewportToWorldPoint( viewport ); 
		}
		return Vector3.zero;
	}
	
	public static Camera GetUICamera()
	{ 
		if(_instance != null)
		{
			return _instance._uiCamera;
		}
		return null;
	}
}
