/*
 * Keeps the base rise-and-fade behaviour unchanged.
 */
using System.Collections;
using UnityEngine;

public class ZGBuffFontEffect_PowerUp : ZGBuffFontEffect
{
    protected override IEnumerator Coroutine()
    {
        return base.Coroutine();
    }
}
