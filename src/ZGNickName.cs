/*
 * Placeholder component: Start and Update are empty and do nothing.
 */
using UnityEngine;

public class ZGNickName : MonoBehaviour 
{
	void Start () 
	{
		
	}
	
	void Update () 
	{
	
	}
}
