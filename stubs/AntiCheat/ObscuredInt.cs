// Stand-in for Anti-Cheat Toolkit's ObscuredInt (outside library): an int kept in memory XOR-ed
// with a per-value key, used as a plain int through implicit conversions.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		static readonly Random keys = new Random();

		int cryptoKey;
		int hiddenValue;

		ObscuredInt(int value)
		{
			lock (keys)
			{
				cryptoKey = keys.Next();
			}
			hiddenValue = value ^ cryptoKey;
		}

		int Value
		{
			get { return hiddenValue ^ cryptoKey; }
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.Value;
		}

		public static ObscuredInt operator ++(ObscuredInt value)
		{
			return new ObscuredInt(value.Value + 1);
		}

		public static ObscuredInt operator --(ObscuredInt value)
		{
			return new ObscuredInt(value.Value - 1);
		}

		public bool Equals(ObscuredInt other)
		{
			return Value == other.Value;
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredInt && Equals((ObscuredInt)obj);
		}

		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}

		public override string ToString()
		{
			return Value.ToString();
		}
	}
}
