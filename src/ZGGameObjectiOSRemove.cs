/*
 * Destroys its GameObject on every platform except Android, the editor included, as soon as it
 * wakes.
 */
using UnityEngine;

public class ZGGameObjectiOSRemove : MonoBehaviour
{
	void Awake()
	{
		if(Application.platform != RuntimePlatform.Android)
		{
			Destroy(gameObject);
		}
	}
}
