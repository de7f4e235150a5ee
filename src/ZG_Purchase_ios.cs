/*
 * Holds a ZG1758IAB reference and a static instance field; defines no methods.
 */
using UnityEngine;


public class ZG_Purchase_ios : MonoBehaviour
{
	public	ZG1758IAB	_1758IAB;

	public static ZG_Purchase_ios instance = null;
}
