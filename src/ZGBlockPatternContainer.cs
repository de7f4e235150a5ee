/*
 * Serializable holder for block patterns and their drop wait speed, which defaults to 2.
 */
using System;

[Serializable]
public class ZGBlockPatternContainer
{
    public ZGBlockPattern[] _blockPattern;
    public float _dropWaitTimeSpd = 2f;
}
