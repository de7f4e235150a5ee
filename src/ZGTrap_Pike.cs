/*
 * Spike trap that switches between a harmful phase of ETIME seconds and a safe phase of STIME
 * seconds and swaps sprites by name to match. The base class uses _isAttack to decide hits.
 */
using UnityEngine;
using System.Collections;

public class ZGTrap_Pike : ZGTrap
{

    public SpriteRenderer _spriteRenderer;

    #region Public Methods

    public override void SetZGStatus(ZGExcelData_Trap trap)
    {
        base.SetZGStatus(trap);

        StartCoroutine(TrapPrickleUpdate());
    }

    #endregion

    IEnumerator TrapPrickleUpdate()
    {
        // A random start delay of up to two seconds means pikes set up at the same time do not all
        // rise together.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 2f));

        while (true)
        {
            _isAttack = true;
            // The sprite is looked up by name on each phase change, not cached.
            _spriteRenderer.sprite = ZGDataContainer.GetSprite("c1-1");
            yield return new WaitForSeconds(_trapData.ETIME);
            _isAttack = false;
            _spriteRenderer.sprite = ZGDataContainer.GetSprite("c1-3");
            yield return new WaitForSeconds(_trapData.STIME);
        }
    }
}
