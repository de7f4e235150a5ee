/*
 * Base for loaders that fill their data in one Init call.
 */
using UnityEngine;

public abstract class ZGLoaderBase
{
    public abstract void Init();
}
