// Replacement for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredString, a string kept XOR-masked in memory.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        readonly char key;
        readonly char[] masked;

        ObscuredString(string value)
        {
            key = (char)Random.Shared.Next(1, char.MaxValue);
            masked = Mask(value.ToCharArray(), key);
        }

        static char[] Mask(char[] chars, char key)
        {
            for (int i = 0; i < chars.Length; i++) chars[i] ^= key;
            return chars;
        }

        string Value { get { return new string(Mask((char[])masked.Clone(), key)); } }

        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
        public static implicit operator string(ObscuredString o) { return ReferenceEquals(o, null) ? null : o.Value; }

        public static bool operator ==(ObscuredString a, ObscuredString b) { return (string)a == (string)b; }
        public static bool operator !=(ObscuredString a, ObscuredString b) { return (string)a != (string)b; }

        public bool Equals(ObscuredString other) { return this == other; }
        public override bool Equals(object obj) { return obj is ObscuredString o && Equals(o); }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value; }
    }
}
