/*
 * Pairs one open step with the star chances available at that step.
 */
using System;

/// <summary>
/// 金箱子在某个开启阶段可出的枪械星级和几率
/// </summary>
[Serializable]
public class BoxGunInfo
{
    public int openStep;
    public BoxGunProperty[] curBoxGunProperty;
}
