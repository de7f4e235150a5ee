/*
 * An NPC that opens the buff shop when hit instead of taking damage, and plays no damage or death
 * sound. Start binds a name label to it, waits one frame, then faces the sprite left if its parent
 * block has a left neighbour. LateUpdate shows the label only while that block is beside the
 * current block.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZGBuffShopNPC : ZGMonster
{
    [HideInInspector]
    public ZGLinkNpcNameData _npcNameUI;

	IEnumerator Start()
	{
		_npcNameUI	= ZGUIManager._instance._npcNameMgr.GetUI_BuffShopNPC();
		_npcNameUI.TRAGET_NPC = _thisTRS;
		yield return null;

		ZGBlock	block	= _thisTRS.parent.GetComponent<ZGBlock>();
		if(block != null)
		{
			_spriteRender.transform.localRotation = (block._left != null) ? ZGCharacter.Left : ZGCharacter.RIght;
		}
	}

	public override void PlaySound_DAMAGE()
	{
		// Nothing
	}

	public override void PlaySound_DIE()
	{
		// Nothing
	}

	public override void Hit(int damage)
	{
		ZGUIManager.OnOpenBuffShopNPC();
	}

    void	LateUpdate()
    {
        if(_npcNameUI != null && ZGBlockManager._currentBlock != null)
        {
            if(ZGBlockManager._currentBlock._left == _thisTRS.parent || ZGBlockManager._currentBlock._right == _thisTRS.parent)
            {
                _npcNameUI.Show(Camera.main, ZGUIManager._instance._uiCamera);
            }
            else
            {
                _npcNameUI.HIde();
            }
        }
    }
}
