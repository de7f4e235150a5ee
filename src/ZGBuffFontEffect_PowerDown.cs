/*
 * Shows the sprite at the level-up offset and tweens it to the local origin over half a second,
 * hiding it when the tween calls END.
 */
using System.Collections;
using UnityEngine;

public class ZGBuffFontEffect_PowerDown : ZGBuffFontEffect
{
    protected override IEnumerator Coroutine()
    {
        _fontpSpriteTRS.localPosition = new Vector3(0f, _playerData.LEVELUP_Y_OFFSET);

        _fontpSprite.gameObject.SetActive(true);

        yield return null;

        TweenPosition tweenPos = TweenPosition.Begin(_fontpSprite.gameObject, 0.5f, Vector3.zero);
        tweenPos.eventReceiver = gameObject;
        tweenPos.callWhenFinished = "END";
    }

    /// <summary>
    /// The tween calls this by name through callWhenFinished.
    /// </summary>
    private void END()
    {
        _fontpSprite.gameObject.SetActive(false);
    }
}
