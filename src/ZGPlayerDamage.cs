/*
 * Spawns a damage display for a target through a single instance set in Awake; OnDamage does
 * nothing without that instance.
 */
using UnityEngine;

public class ZGPlayerDamage : MonoBehaviour 
{
	public Camera _uiCamera;
	
	static ZGPlayerDamage	_instance = null;
	void Awake()
	{
		_instance = this;
	}
	
	public static void OnDamage( Transform target, int damage, bool isCri)
	{
		if(_instance != null)
		{
			_instance.Damage(target, damage, isCri);
		}
	}
	
	public void Damage(Transform target, int damage, bool isCri)
	{
		Transform prefab = ZGDataContainer.GetPrefab("Damage");
		
		if(prefab != null)
		{
			Transform pattern = Instantiate(prefab);
			
			if(pattern != null)
			{
				pattern.parent = transform;
				pattern.localScale = Vector3.one;
				
				ZGDamageItem dmg = pattern.GetComponent<ZGDamageItem>();
				if(dmg != null)
				{
					// Each hit gets its own instance parented here. It is given the UI camera, the
					// target, the amount and the critical flag.
					dmg.Init(_uiCamera, target, damage, isCri);
				}
			}
		}
	}
}
