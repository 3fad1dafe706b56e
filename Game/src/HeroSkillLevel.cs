/*
 * Serializable pair of a hero skill and its obscured level.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

[Serializable]
public class HeroSkillLevel
{
    public HeroSkill heroSkillType;
    public ObscuredInt skillLevel;
}
