using UnityEngine;
using System.Collections;

/// <summary>
/// The enchant result over the weapon: the success or the fail object shows for _showTime seconds.
/// Unscaled time is used because the shop freezes time.
/// </summary>
public class ZGWeaponUpgradeEffect : MonoBehaviour
{
    public GameObject _successObject;
    public GameObject _failObject;
    public float _showTime = 1f;

    public void OnPlayAnimation(bool success)
    {
        ZGSoundMgr.PlaySound(success ? "levelup" : "powerdown");
        _successObject.SetActive(success);
        _failObject.SetActive(!success);
        StopAllCoroutines();
        StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        float time = 0f;
        while (time < _showTime)
        {
            time += Time.unscaledDeltaTime;
            yield return null;
        }
        _successObject.SetActive(false);
        _failObject.SetActive(false);
    }
}
