/*
 * Serializable data for combos: each Attack holds its timing, damage and a perfect-hit percentage,
 * and a Combo groups an Attack array with bonus damage and clip and sprite names.
 */
using System;

using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[Serializable]
public class Attack
{
    public float DelayTime;
    public float AttackTime;
    public int Damage;
    public bool IsInitiated = false;
    /// <summary>
    /// Defaults to 0.1 unless serialized data sets another value.
    /// </summary>
    public float PerfectPercentage = 0.1f;
}

[Serializable]
public class Combo
{
    public Attack[] Attack;
    public string ComboName;

    public float BonusDamage;
    public string AttackClip;
    public string MissClip;
    public string SpecialClip;
    public string BlockedClip;
    public string[] SpecialSpriteName;

    public Sprite[] SpecialSprites;
}
