/*
 * Serializable achievement data: an id, per-level required quantities, and prize items.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[Serializable]
public class Achievement {
	public ObscuredInt Id;
	public ObscuredInt[] ReqQty;
	public LoginItem[] Prize;
}
