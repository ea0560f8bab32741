// Replacement for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredFloat, a float whose bits are kept XOR-masked in memory.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Only the float's bits are XOR-masked; unlike the Anti-Cheat Toolkit type, there is no decoy
    /// copy, and reads never report to the obscured cheating detector.
    /// </summary>
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>
    {
        readonly int key, masked;

        ObscuredFloat(float value)
        {
            key = Random.Shared.Next();
            masked = BitConverter.SingleToInt32Bits(value) ^ key;
        }

        float Value { get { return BitConverter.Int32BitsToSingle(masked ^ key); } }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat o) { return o.Value; }

        public static ObscuredFloat operator ++(ObscuredFloat o) { return o.Value + 1f; }
        public static ObscuredFloat operator --(ObscuredFloat o) { return o.Value - 1f; }
        public static ObscuredFloat operator +(ObscuredFloat a, ObscuredFloat b) { return a.Value + b.Value; }
        public static ObscuredFloat operator -(ObscuredFloat a, ObscuredFloat b) { return a.Value - b.Value; }
        public static ObscuredFloat operator *(ObscuredFloat a, ObscuredFloat b) { return a.Value * b.Value; }
        public static ObscuredFloat operator /(ObscuredFloat a, ObscuredFloat b) { return a.Value / b.Value; }
        public static bool operator ==(ObscuredFloat a, ObscuredFloat b) { return a.Value == b.Value; }
        public static bool operator !=(ObscuredFloat a, ObscuredFloat b) { return a.Value != b.Value; }
        public static bool operator <(ObscuredFloat a, ObscuredFloat b) { return a.Value < b.Value; }
        public static bool operator >(ObscuredFloat a, ObscuredFloat b) { return a.Value > b.Value; }
        public static bool operator <=(ObscuredFloat a, ObscuredFloat b) { return a.Value <= b.Value; }
        public static bool operator >=(ObscuredFloat a, ObscuredFloat b) { return a.Value >= b.Value; }

        public bool Equals(ObscuredFloat other) { return Value.Equals(other.Value); }
        public int CompareTo(ObscuredFloat other) { return Value.CompareTo(other.Value); }
        public override bool Equals(object obj) { return obj is ObscuredFloat o && Equals(o); }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value.ToString(); }
        public string ToString(string format) { return Value.ToString(format); }
    }
}
