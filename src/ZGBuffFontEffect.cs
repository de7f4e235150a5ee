/*
 * Shows a text sprite above the player that rises and fades in. Play restarts the coroutine with
 * the current player data, and the sprite climbs from the level-up offset to 0.23 above it, waits
 * one second and hides. Subclasses override the coroutine to change the motion.
 */
using System.Collections;
using UnityEngine;

public class ZGBuffFontEffect : MonoBehaviour
{
    public ZGExcelData_Knight _playerData;
    public SpriteRenderer _fontpSprite;
    protected Transform _fontpSpriteTRS;

    private void Awake()
    {
        _fontpSpriteTRS = _fontpSprite.transform;
    }

    public void Play()
    {
        // Stopping by the same string name first makes a repeated Play restart the effect rather
        // than run it twice.
        StopCoroutine("Coroutine");
        _playerData = ZGPlayer.player._playerData;
        StartCoroutine("Coroutine");
    }

    protected virtual IEnumerator Coroutine()
    {
        float moveSpd = 0.8f;
        float height = _playerData.LEVELUP_Y_OFFSET + 0.23f;

        _fontpSpriteTRS.localPosition = new Vector3(0f, _playerData.LEVELUP_Y_OFFSET);
        _fontpSprite.color = new Color(_fontpSprite.color.r, _fontpSprite.color.g, _fontpSprite.color.b, 0f);

        _fontpSprite.gameObject.SetActive(true);

        yield return null;
        float val = 0f;
        // val is current height over target height, so alpha grows as the sprite rises. With
        // offset 0.5 the target is 0.73, and the loop ends once y reaches 0.73.
        while (val < 1)
        {
            _fontpSpriteTRS.Translate(Vector3.up * Time.deltaTime * moveSpd);
            _fontpSprite.color = new Color(_fontpSprite.color.r, _fontpSprite.color.g, _fontpSprite.color.b, val);
            val = _fontpSpriteTRS.localPosition.y / height;

            yield return new WaitForSeconds(Time.deltaTime);
        }

        yield return new WaitForSeconds(1f);

        _fontpSprite.gameObject.SetActive(false);
    }
}
