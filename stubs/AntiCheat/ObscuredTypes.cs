// Stand-in for Anti-Cheat Toolkit's obscured types (the plug-in is not on this machine): ObscuredInt, ObscuredLong,
// ObscuredFloat and ObscuredBool hold the plain value and convert to and from it both ways (so arithmetic, ++, +=
// and comparisons work on the plain value); equality is the default field-by-field one.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        int v;
        public static implicit operator ObscuredInt(int value) => new ObscuredInt { v = value };
        public static implicit operator int(ObscuredInt o) => o.v;
        public override string ToString() => v.ToString();
    }

    [Serializable]
    public struct ObscuredLong
    {
        long v;
        public static implicit operator ObscuredLong(long value) => new ObscuredLong { v = value };
        public static implicit operator long(ObscuredLong o) => o.v;
        public override string ToString() => v.ToString();
    }

    [Serializable]
    public struct ObscuredFloat
    {
        float v;
        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat { v = value };
        public static implicit operator float(ObscuredFloat o) => o.v;
        public override string ToString() => v.ToString();
    }

    [Serializable]
    public struct ObscuredBool
    {
        bool v;
        public static implicit operator ObscuredBool(bool value) => new ObscuredBool { v = value };
        public static implicit operator bool(ObscuredBool o) => o.v;
        public override string ToString() => v.ToString();
    }
}
