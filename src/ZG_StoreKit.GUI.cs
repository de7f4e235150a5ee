using UnityEngine;
using Prime31;

#if UNITY_IPHONE
using JsonFx.Json;
#endif


public class StoreKitGUIManager : MonoBehaviourGUI
{
}
