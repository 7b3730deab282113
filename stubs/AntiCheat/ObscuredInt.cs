// Stand-in for Anti-Cheat Toolkit's ObscuredInt (CodeStage.AntiCheat.ObscuredTypes): a plain int
// kept as it is, with the conversions and operators the scripts use.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        /// <summary>
        /// Unlike the toolkit's type, the int has no key or decoy copy, so an edit to it in memory
        /// is never detected.
        /// </summary>
        private readonly int m_Value;

        private ObscuredInt(int value)
        {
            m_Value = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.m_Value;
        }

        public static ObscuredInt operator ++(ObscuredInt value)
        {
            return new ObscuredInt(value.m_Value + 1);
        }

        public static ObscuredInt operator --(ObscuredInt value)
        {
            return new ObscuredInt(value.m_Value - 1);
        }

        public static ObscuredInt operator +(ObscuredInt a, ObscuredInt b)
        {
            return new ObscuredInt(a.m_Value + b.m_Value);
        }

        public static ObscuredInt operator -(ObscuredInt a, ObscuredInt b)
        {
            return new ObscuredInt(a.m_Value - b.m_Value);
        }

        public static bool operator ==(ObscuredInt a, ObscuredInt b)
        {
            return a.m_Value == b.m_Value;
        }

        public static bool operator !=(ObscuredInt a, ObscuredInt b)
        {
            return a.m_Value != b.m_Value;
        }

        public static bool operator <(ObscuredInt a, ObscuredInt b)
        {
            return a.m_Value < b.m_Value;
        }

        public static bool operator >(ObscuredInt a, ObscuredInt b)
        {
            return a.m_Value > b.m_Value;
        }

        public static bool operator <=(ObscuredInt a, ObscuredInt b)
        {
            return a.m_Value <= b.m_Value;
        }

        public static bool operator >=(ObscuredInt a, ObscuredInt b)
        {
            return a.m_Value >= b.m_Value;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt && ((ObscuredInt)obj).m_Value == m_Value;
        }

        public override int GetHashCode()
        {
            return m_Value.GetHashCode();
        }

        public override string ToString()
        {
            return m_Value.ToString();
        }
    }
}
