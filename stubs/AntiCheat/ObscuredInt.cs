// Replacement for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredInt, an int kept XOR-masked in memory.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Only the value is XOR-masked with a random key; unlike the Anti-Cheat Toolkit type, there is
    /// no decoy copy for the cheating detector to watch.
    /// </summary>
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
    {
        readonly int key, masked;

        ObscuredInt(int value)
        {
            key = Random.Shared.Next();
            masked = value ^ key;
        }

        int Value { get { return masked ^ key; } }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt o) { return o.Value; }

        public static ObscuredInt operator ++(ObscuredInt o) { return o.Value + 1; }
        public static ObscuredInt operator --(ObscuredInt o) { return o.Value - 1; }
        public static ObscuredInt operator +(ObscuredInt a, ObscuredInt b) { return a.Value + b.Value; }
        public static ObscuredInt operator -(ObscuredInt a, ObscuredInt b) { return a.Value - b.Value; }
        public static ObscuredInt operator *(ObscuredInt a, ObscuredInt b) { return a.Value * b.Value; }
        public static ObscuredInt operator /(ObscuredInt a, ObscuredInt b) { return a.Value / b.Value; }
        public static ObscuredInt operator %(ObscuredInt a, ObscuredInt b) { return a.Value % b.Value; }
        public static bool operator ==(ObscuredInt a, ObscuredInt b) { return a.Value == b.Value; }
        public static bool operator !=(ObscuredInt a, ObscuredInt b) { return a.Value != b.Value; }
        public static bool operator <(ObscuredInt a, ObscuredInt b) { return a.Value < b.Value; }
        public static bool operator >(ObscuredInt a, ObscuredInt b) { return a.Value > b.Value; }
        public static bool operator <=(ObscuredInt a, ObscuredInt b) { return a.Value <= b.Value; }
        public static bool operator >=(ObscuredInt a, ObscuredInt b) { return a.Value >= b.Value; }

        public bool Equals(ObscuredInt other) { return Value == other.Value; }
        public int CompareTo(ObscuredInt other) { return Value.CompareTo(other.Value); }
        public override bool Equals(object obj) { return obj is ObscuredInt o && Equals(o); }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value.ToString(); }
        public string ToString(string format) { return Value.ToString(format); }
    }
}
