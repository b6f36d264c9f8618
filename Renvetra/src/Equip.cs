/*
 * Serializable equipment record whose fields use the anti-cheat library's obscured types, keeping
 * values masked in memory; BuyPrice, DefIncrement and AtkIncrement hold several values each.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Stores;

[Serializable]
public class Equip
{
    public ObscuredInt Id;
    public ObscuredString Name;
    public ObscuredString Description;
    public ObscuredInt DamagePoint;
    public ObscuredFloat Defense;
    public ObscuredInt Type;

    public ObscuredInt[] BuyPrice;
    public ObscuredInt UnlockLevel;
    public ObscuredInt AdditionalMeat;
    public ObscuredInt BaseChestChance;
    public ObscuredFloat[] DefIncrement;
    public ObscuredInt[] AtkIncrement;

    public ObscuredInt HP;
}
