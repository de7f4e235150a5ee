using UnityEngine;

/// <summary>
/// The base trap burns the knight (FIRE_DIE) while _isAttack is true and the player shares the trap's z.
/// </summary>
public class ZGTrap : MonoBehaviour {

    protected Transform _thisTRS;
    
    protected bool _isAttack = false;
    
    protected ZGExcelData_Trap _trapData = new ZGExcelData_Trap();

    void Start()
    {
        _thisTRS = transform;
    }

    #region Public Methods

    public virtual void SetZGStatus(ZGExcelData_Trap trap){
        // The argument's Copy method is handed this trap's own _trapData, so the data direction
        // depends on Copy.
        trap.Copy(_trapData);
    }

    #endregion

    void LateUpdate()
    {
        // An exact float equality on z acts as the check for the same row.
        if (_isAttack && _thisTRS.position.z == ZGPlayer.player.cachedTransform.position.z)
        {
            if (!ZGPlayer.player._isJump &&
                ZGPlayer.player._charaterType == CHARACTER_STATE_TYPE.LIFE &&
                ZGBlockManager._currentBlock._thisTRS == _thisTRS.parent.parent &&
                !ZGPlayer.player.TEST_MODE &&
                ZGPlayer.player._buffData[0].BUFF != PLAYER_BUFF.SHIELD &&
                ZGPlayer.player._playerData.SKILL != KNIGHT_SKILL.IMMUNITY_TRAP &&
				!ZGPlayer.player._isAuto)
            {
                ZGPlayer.player.SetState((int)CHARACTER_STATE_TYPE.FIRE_DIE);

                // Each trap death counts toward every achievement whose target is "Trap".
                foreach (ZGExcelData_Achivement achivement in ZGDataContainer.GetAchivementsList())
                {
                    if (achivement.TARGET_ID.Equals("Trap"))
                    {
                        ZGPlayerData.AddQuestCnt(achivement);
                    }
                }
            }
        }
    }

}
