// Stand-in for CodeStage Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): each holds its
// value plainly (the real ones keep it encrypted in memory) and converts to and from the plain type both ways, so
// the plain type's operators apply. The value sits in a private serialized field, so JsonUtility saves and loads it.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt
	{
		[SerializeField] private int hiddenValue;

		public static implicit operator ObscuredInt(int value) { ObscuredInt o; o.hiddenValue = value; return o; }
		public static implicit operator int(ObscuredInt value) { return value.hiddenValue; }

		public override string ToString() { return hiddenValue.ToString(); }
	}

	[Serializable]
	public struct ObscuredLong
	{
		[SerializeField] private long hiddenValue;

		public static implicit operator ObscuredLong(long value) { ObscuredLong o; o.hiddenValue = value; return o; }
		public static implicit operator long(ObscuredLong value) { return value.hiddenValue; }

		public override string ToString() { return hiddenValue.ToString(); }
	}

	[Serializable]
	public struct ObscuredFloat
	{
		[SerializeField] private float hiddenValue;

		public static implicit operator ObscuredFloat(float value) { ObscuredFloat o; o.hiddenValue = value; return o; }
		public static implicit operator float(ObscuredFloat value) { return value.hiddenValue; }

		public override string ToString() { return hiddenValue.ToString(); }
	}

	[Serializable]
	public struct ObscuredBool
	{
		[SerializeField] private bool hiddenValue;

		public static implicit operator ObscuredBool(bool value) { ObscuredBool o; o.hiddenValue = value; return o; }
		public static implicit operator bool(ObscuredBool value) { return value.hiddenValue; }

		public override string ToString() { return hiddenValue.ToString(); }
	}

	/// <summary>
	/// A struct like the others: a field never assigned holds null, as a plain string field would.
	/// </summary>
	[Serializable]
	public struct ObscuredString
	{
		[SerializeField] private string hiddenValue;

		public static implicit operator ObscuredString(string value) { ObscuredString o; o.hiddenValue = value; return o; }
		public static implicit operator string(ObscuredString value) { return value.hiddenValue; }

		public override string ToString() { return hiddenValue; }
	}
}
