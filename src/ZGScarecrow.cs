/*
 * Scarecrow target monster. While hit mode is playing, its first hit kills it and builds a
 * hit-mode pattern on its block; otherwise a hit only plays the damage animation. On start it
 * claims a scarecrow name label, faces its block's open side and registers with ZGScarecrowTalkUI.
 * Each LateUpdate shows the label only while its block is next to the current one.
 */
using UnityEngine;
using System.Collections;

public class ZGScarecrow : ZGMonster
{
    [HideInInspector]
    public ZGLinkNpcNameData _npcNameUI = null;

    private bool _isDIe = false;

    private void Awake()
    {
        _thisTRS = transform;

        ZGMonsterHPManager.GetGauge(this);
    }

    private IEnumerator Start()
    {
        _npcNameUI = ZGUIManager._instance._npcNameMgr.GetUI_Scarecrow();
        _npcNameUI.TRAGET_NPC = _thisTRS;

        // yield null resumes on the next frame, so the parent-block lookup, facing and idle
        // animation happen one frame after Start begins.
        yield return null;

        ZGBlock block = _thisTRS.parent.GetComponent<ZGBlock>();
        if(block != null)
        {
            // Faces right when the block has a left neighbour, otherwise left.
            _spriteRender.transform.localRotation = (block._left != null) ? ZGCharacter.RIght : ZGCharacter.Left;
        }

        ZGScarecrowTalkUI.SetScarecrow(this);

        _animator.SetInteger("Change", (int)ANIMATION_TYPE.IDLE);
    }

    /// <summary>
    /// Empty sound overrides keep the scarecrow silent on damage and death.
    /// </summary>
    public override void PlaySound_DAMAGE()
    {
    }

    public override void PlaySound_DIE()
    {
    }

    public override void Hit(int damage)
    {
        if (ZGPacket_GetHitModeData.IsPlay)
        {
            // _isDIe makes the hit-mode death run only once; later hits during hit mode do
            // nothing.
            if (_isDIe == false)
            {
                _animator.SetInteger("Change", (int)ANIMATION_TYPE.DAMAGE);

                Die();
            }
        }
        else
        {
            _animator.SetInteger("Change", (int)ANIMATION_TYPE.DAMAGE);
        }
    }

    protected override void Die()
    {
        _isDIe = true;

        _animator.SetInteger("Change", (int)ANIMATION_TYPE.DIE);

        ZGBlockManager.MakeHitModePattern(_thisTRS.parent.GetComponent<ZGBlock>(), 81);

        ZGScarecrowTalkUI.OnClose();
    }

    public override void ChangeAnimation(int dieType)
    {
        // dieType 3 removes both the label and the scarecrow; any other value returns it to idle.
        if (dieType == 3)
        {
            _npcNameUI.HIde();
            Destroy(gameObject);
        }
        else
        {
            _animator.SetInteger("Change", (int)ANIMATION_TYPE.IDLE);
        }
    }

    private void LateUpdate()
    {
        if(_npcNameUI != null && ZGBlockManager._currentBlock != null)
        {
            if(ZGBlockManager._currentBlock._left == _thisTRS.parent || ZGBlockManager._currentBlock._right == _thisTRS.parent)
                _npcNameUI.Show(Camera.main, ZGUIManager._instance._uiCamera);
            else
                _npcNameUI.HIde();
        }
    }
}
