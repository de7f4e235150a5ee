/*
 * An inspector entry pairing an NPC type with the offset added to its label's UI position.
 */
using UnityEngine;

[System.Serializable]
public class ZGNpcNameUIItemData  
{
	public BLOCK_OBJECT		_npcType;
	public Vector3			_offest = Vector3.zero;
}
