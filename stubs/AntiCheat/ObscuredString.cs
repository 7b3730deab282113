// Stand-in for Anti-Cheat Toolkit's ObscuredString (CodeStage.AntiCheat.ObscuredTypes): a plain
// string kept as it is; a null string converts to a null ObscuredString and back.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public sealed class ObscuredString
    {
        /// <summary>
        /// Unlike the toolkit's type, the text has no key or decoy copy, so it can be read from
        /// memory and an edit to it goes unnoticed.
        /// </summary>
        private readonly string m_Value;

        private ObscuredString(string value)
        {
            m_Value = value;
        }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            return ReferenceEquals(value, null) ? null : value.m_Value;
        }

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            return (string)a == (string)b;
        }

        public static bool operator !=(ObscuredString a, ObscuredString b)
        {
            return (string)a != (string)b;
        }

        public static bool operator ==(ObscuredString a, string b)
        {
            return (string)a == b;
        }

        public static bool operator !=(ObscuredString a, string b)
        {
            return (string)a != b;
        }

        public static bool operator ==(string a, ObscuredString b)
        {
            return a == (string)b;
        }

        public static bool operator !=(string a, ObscuredString b)
        {
            return a != (string)b;
        }

        public override bool Equals(object obj)
        {
            ObscuredString other = obj as ObscuredString;
            if (!ReferenceEquals(other, null))
            {
                return other.m_Value == m_Value;
            }
            return obj is string && (string)obj == m_Value;
        }

        public override int GetHashCode()
        {
            return m_Value.GetHashCode();
        }

        public override string ToString()
        {
            return m_Value;
        }
    }
}
