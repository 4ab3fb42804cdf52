// Stand-in for System.Numerics.BigInteger as Unity's scripting runtime offered it, with the
// string constructor the scripts call; every operation is handed on to the framework's type.
extern alias framework;

using Big = framework::System.Numerics.BigInteger;

namespace System.Numerics
{
    public struct BigInteger : IEquatable<BigInteger>
    {
        readonly Big value;

        BigInteger(Big value)
        {
            this.value = value;
        }

        public BigInteger(string text)
        {
            value = Big.Parse(text);
        }

        public static implicit operator BigInteger(int v) { return new BigInteger(new Big(v)); }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.value * b.value); }
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }
        public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.value); }

        public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a.value <= b.value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a.value >= b.value; }

        public bool Equals(BigInteger other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is BigInteger b && Equals(b); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
    }
}
