using UnityEngine;

#if UNITY_IPHONE
using JsonFx.Json;
#endif


public class StoreKitEventListener : MonoBehaviour {
}
