/*
 * Describes one pattern of blocks: its ordered block list, an attacker block, a new block and
 * groups of town objects by level. On Awake each group is shown only when ZGPlayerData._townLevel
 * has reached that group's level, with levels counted from 1. The other methods pass stage or
 * visibility changes to every block in the list, and FindNewBlock returns the first object of one
 * level group.
 */
using UnityEngine;

[System.Serializable]
public class tagTownLevel
{
    /// <summary>
    /// Objects that are shown together once the town reaches this group's level.
    /// </summary>
    public GameObject[] _object;
}

public class ZGBlockPattern : MonoBehaviour
{
    #region | PUBLIC MEMBERS |

    public ZGBlock[] _blockList;
    public ZGBlock _attackerBlock;
    public ZGBlock _newBlock;

    public tagTownLevel[] _levelInfo;

    #endregion

    #region | PRIVATE MEMBERS |

    private Transform _thisTRS;

    #endregion

    #region | METHODS |

    public ZGBlock _lastBlock	// Get 프로퍼티.
    {
    	get
    	{
    		if(this._blockList == null)	// NULL 체크
    			return null;
    		return _blockList[_blockList.Length - 1];
    	}
    }

    // Use this for initialization
    void Awake () {
        if (_thisTRS == null) {
            _thisTRS = transform;

        }

        if (_levelInfo != null) {

            for (int levelIndex = 0; levelIndex < _levelInfo.Length; levelIndex++) {

                if (_levelInfo[levelIndex] != null) {
                    for (int i = 0; i < _levelInfo[levelIndex]._object.Length; i++) {

                        // Group index 0 needs town level 1; with _townLevel 2, groups 0 and 1 are
                        // active and groups 2 and up are inactive.
                        _levelInfo[levelIndex]._object[i].SetActive(ZGPlayerData._townLevel >= levelIndex + 1);
                    }
                }
                
            }

           
        }

    }
	
    public GameObject FindNewBlock(int lv) {

        if (_levelInfo == null) {
            return null;
        }

        // Negative levels and levels past the end of the array give null.
        if (_levelInfo.Length <= lv || lv<0) {
            return null;
        }

        // Only the first object of the group is returned.
        if (_levelInfo[lv] != null && _levelInfo[lv]._object[0] != null) {
            return _levelInfo[lv]._object[0];
        }

        return null;
    }

    public int BlockCount{
        get {
            return _blockList.Length;
        }
    }

    public void SetBlockSprite(int stage)
    {
        for (int i = 0; i < _blockList.Length; i++)
        {
            _blockList[i].SetNextBlockSprite(stage);
            _blockList[i].SetBlockObjectType(stage);
        }

        // The attacker block gets the object type only, not the next sprite.
        if (_attackerBlock != null)
        {
            _attackerBlock.SetBlockObjectType(stage);
        }
    }

	public void HIdeBlock(bool isHideBlock)
	{
		for (int i = 0; i < _blockList.Length; i++)
		{
			if(isHideBlock)
				_blockList[i].HIde();
			else
				_blockList[i].Show();
		}
	}

    public void SetTownBlockObjectType()
    {
        for (int i = 0; i < _blockList.Length; i++)
        {
            _blockList[i].SetBlockObjectType(1);
        }
    }

    #endregion
}
