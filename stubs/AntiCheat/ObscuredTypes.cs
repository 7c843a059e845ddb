// Stand-in for Anti-Cheat Toolkit's obscured types (the plug-in is not on this machine): ObscuredInt, ObscuredLong,
// ObscuredFloat and ObscuredBool hold the plain value and convert to and from it both ways.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        int v;
        ObscuredInt(int value) { v = value; }
        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt o) => o.v;
        public bool Equals(ObscuredInt o) => v.Equals(o.v);
        public override bool Equals(object o) => o is ObscuredInt x && Equals(x);
        public override int GetHashCode() => v.GetHashCode();
        public override string ToString() => v.ToString();
    }

    [Serializable]
    public struct ObscuredLong : IEquatable<ObscuredLong>
    {
        long v;
        ObscuredLong(long value) { v = value; }
        public static implicit operator ObscuredLong(long value) => new ObscuredLong(value);
        public static implicit operator long(ObscuredLong o) => o.v;
        public bool Equals(ObscuredLong o) => v.Equals(o.v);
        public override bool Equals(object o) => o is ObscuredLong x && Equals(x);
        public override int GetHashCode() => v.GetHashCode();
        public override string ToString() => v.ToString();
    }

    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        float v;
        ObscuredFloat(float value) { v = value; }
        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat(value);
        public static implicit operator float(ObscuredFloat o) => o.v;
        public bool Equals(ObscuredFloat o) => v.Equals(o.v);
        public override bool Equals(object o) => o is ObscuredFloat x && Equals(x);
        public override int GetHashCode() => v.GetHashCode();
        public override string ToString() => v.ToString();
    }

    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        bool v;
        ObscuredBool(bool value) { v = value; }
        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
        public static implicit operator bool(ObscuredBool o) => o.v;
        public bool Equals(ObscuredBool o) => v.Equals(o.v);
        public override bool Equals(object o) => o is ObscuredBool x && Equals(x);
        public override int GetHashCode() => v.GetHashCode();
        public override string ToString() => v.ToString();
    }
}
