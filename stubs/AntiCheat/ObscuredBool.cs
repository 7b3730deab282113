// Stand-in for Anti-Cheat Toolkit's ObscuredBool (CodeStage.AntiCheat.ObscuredTypes): a plain bool
// kept as it is, with the conversions and operators the scripts use.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredBool
    {
        /// <summary>
        /// Unlike the toolkit's type, no key or decoy copy is kept, so a changed value in memory is
        /// never detected.
        /// </summary>
        private readonly bool m_Value;

        private ObscuredBool(bool value)
        {
            m_Value = value;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value.m_Value;
        }

        public static bool operator ==(ObscuredBool a, ObscuredBool b)
        {
            return a.m_Value == b.m_Value;
        }

        public static bool operator !=(ObscuredBool a, ObscuredBool b)
        {
            return a.m_Value != b.m_Value;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredBool && ((ObscuredBool)obj).m_Value == m_Value;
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
