/*
 * TransformExtensions turns a 2D transform so that a chosen local axis points at a target, and
 * ZGPlayerMissile picks its target on Awake. It starts at ZGBlockManager._currentBlock and follows
 * linked blocks, the left link first. It takes the monster transform of the first block typed
 * MONSTER or BOSS and checks no more than five blocks. With no target found the missile destroys
 * itself. Subclasses use the _thisTRS and _target set here.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void LookAt2D(this Transform self, Transform target, Vector2 forward)
    {
        self.LookAt2D(target.position, forward);
    }

    public static void LookAt2D(this Transform self, Vector3 target, Vector2 forward)
    {
        // https://en.wikipedia.org/wiki/Atan2
        float diffPoint = GetForwardDiffPoint(forward);
        Vector3 direction = target - self.position;
        // Atan2 gives the direction's world angle, with 0 along +x; for an up-facing sprite 90 is
        // subtracted, so a target straight above gives 90 - 90 = 0 degrees.
        float degree = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        self.rotation = Quaternion.AngleAxis(degree - diffPoint, Vector3.forward);
    }

    private static float GetForwardDiffPoint(Vector2 forward)
    {
        // This is an exact comparison of the boxed vectors; any forward other than up is treated
        // like right.
        if (Equals(forward, Vector2.up))
        {
            return 90f;
        }
        if (Equals(forward, Vector2.right))
        {
            return 0f;
        }
        return 0f;
    }
}

public class ZGPlayerMissile : MonoBehaviour {

    protected Transform _thisTRS;
    protected Transform _target;

	public SpriteRenderer _spriteRenderer;

    void Awake()
    {
        _thisTRS = transform;

        if (ZGBlockManager._currentBlock != null)
        {
            // Reset before the search because the count is what limits the walk.
            _blockFindCount = 0;

            ZGBlock monsterBlock = FindMonsterBlock(ZGBlockManager._currentBlock);

            if (monsterBlock != null)
            {
                _target = monsterBlock._monsterTRS;
            }
        }


        if (_target == null)
        {
            Destroy(gameObject);
            return;
        }
    }

    private int _blockFindCount = 0;

    ZGBlock FindMonsterBlock(ZGBlock block)
    {
        ZGBlock result = null;

        if (block != null)
        {
            _blockFindCount++;
            // The sixth call returns null, so no more than five blocks are checked.
            if (_blockFindCount > 5)
            {
                return null;
            }

            if (block._monsterTRS != null)
            {
                // 검은색 or 보스 블럭 순서대로 공격
                if (block._blockObjectType == BLOCK_OBJECT.MONSTER || block._blockObjectType == BLOCK_OBJECT.BOSS)
                {
                    return block;
                }
            }

            // The right link is followed only when the left one is missing.
            result = FindMonsterBlock((block._leftScript != null) ? block._leftScript : block._rightScript);
        }

        return result;
    }


}
