/*
 * Fire trap that loops forever once it gets its data: it is active with its particle shown for
 * ETIME seconds, then inactive and hidden for STIME seconds. The base class kills the player only
 * while _isAttack is set.
 */
using UnityEngine;
using System.Collections;

public class ZGTrap_Fire : ZGTrap {

    public ParticleSystem _particle;

    #region Public Methods

    public override void SetZGStatus(ZGExcelData_Trap trap)
    {
        base.SetZGStatus(trap);

        // The cycle starts only when data arrives, so ETIME and STIME are already copied when the
        // first wait is read.
        StartCoroutine(TrapPrickleUpdate());
    }

    #endregion

    IEnumerator TrapPrickleUpdate()
    {
        while (true)
        {
            _isAttack = true;
            _particle.gameObject.SetActive(true);
            _particle.Play();
            yield return new WaitForSeconds(_trapData.ETIME);

            _particle.gameObject.SetActive(false);
            _isAttack = false;
            yield return new WaitForSeconds(_trapData.STIME);
        }
    }
}
