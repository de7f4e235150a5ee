/*
 * Instead of cycling colours, successive missiles alternate between two colours through a static
 * flag, and each turns to face its target.
 */
using UnityEngine;

public class ZGMissile_Godofchess : ZGMissile_GreenRanger {

    private static bool _isColorBlack = false;

    protected override void Init()
    {
        _spriteRenderer.color = _isColorBlack ? _color[0] : _color[1];
        _isColorBlack = !_isColorBlack;

        _thisTRS.LookAt2D(_target, Vector2.up);
    }
}
