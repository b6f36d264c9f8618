/*
 * One login day's reward: its bonus type, the ingredient id (only used for ingredients, default
 * -1) and the quantity.
 */
using LansaRen.Onyx.Central.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

[Serializable]
public class LoginItem
{
    #region Data Member

    public LoginRepo.LoginBonusType Type;
    public ObscuredInt IngredientId = -1;
    public ObscuredInt Quantity;

    #endregion
}
