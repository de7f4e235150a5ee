/*
 * Serializable pairing of a block type with a percent, defaulting to 100.
 */
using UnityEngine;
using System;

[Serializable]
public class ZGBlockTypeData
{
	public BLOCK_OBJECT _blockType;
	public int _percent = 100;
}
