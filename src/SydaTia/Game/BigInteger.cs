/*
 * Wraps System.Numerics.BigInteger in a game struct so money never overflows, forwarding every
 * arithmetic and comparison operator to the wrapped value. FormatBigMoney turns such a value into
 * short display text: it finds the largest power of 1000 not above the value, keeps two truncated
 * decimals, and appends a unit name taken from a fixed table or built as a two-letter code.
 */
using System;
using NumericsBigInteger = System.Numerics.BigInteger;

namespace SydaTia.Game
{
    /// <summary>
    /// The game's money number, of any size.
    /// </summary>
    public struct BigInteger : IComparable<BigInteger>
    {
        private NumericsBigInteger m_Value;

        public BigInteger(string value)
        {
            // Parse accepts only integer text, such as the saved coin string; anything else throws
            // FormatException.
            m_Value = NumericsBigInteger.Parse(value);
        }

        private BigInteger(NumericsBigInteger value)
        {
            m_Value = value;
        }

        /// <summary>
        /// This implicit int conversion is what lets code write speed = 0 or value &lt; 1000
        /// against this type.
        /// </summary>
        public static implicit operator BigInteger(int value)
        {
            return new BigInteger(new NumericsBigInteger(value));
        }

        public static explicit operator float(BigInteger value)
        {
            // Explicit because large values lose precision in a float; mission progress uses it
            // only for a ratio.
            return (float)value.m_Value;
        }

        public static BigInteger operator +(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value + b.m_Value);
        }

        public static BigInteger operator -(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value - b.m_Value);
        }

        public static BigInteger operator -(BigInteger a)
        {
            return new BigInteger(-a.m_Value);
        }

        public static BigInteger operator *(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value * b.m_Value);
        }

        public static BigInteger operator /(BigInteger a, BigInteger b)
        {
            // Integer division truncates toward zero, so 7 / 2 gives 3; a zero divisor throws
            // DivideByZeroException.
            return new BigInteger(a.m_Value / b.m_Value);
        }

        public static bool operator <(BigInteger a, BigInteger b)
        {
            return a.m_Value < b.m_Value;
        }

        public static bool operator >(BigInteger a, BigInteger b)
        {
            return a.m_Value > b.m_Value;
        }

        public static bool operator <=(BigInteger a, BigInteger b)
        {
            return a.m_Value <= b.m_Value;
        }

        public static bool operator >=(BigInteger a, BigInteger b)
        {
            return a.m_Value >= b.m_Value;
        }

        public static bool operator ==(BigInteger a, BigInteger b)
        {
            return a.m_Value == b.m_Value;
        }

        public static bool operator !=(BigInteger a, BigInteger b)
        {
            return a.m_Value != b.m_Value;
        }

        public int CompareTo(BigInteger other)
        {
            return m_Value.CompareTo(other.m_Value);
        }

        public override bool Equals(object obj)
        {
            // Equality goes through the == operator, so two structs holding the same number are
            // equal and share the hash code below.
            return obj is BigInteger other && this == other;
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

    public static class StringHelper
    {
        /// <summary>
        /// The index is the number of thousands steps: 0 has no suffix and 4 is T; indexes past the
        /// table get generated letter codes.
        /// </summary>
        private static readonly string[] s_Units = { "", "K", "M", "B", "T" };

        /// <summary>
        /// The plain number under 1000; above, two decimals (cut, not rounded) and the unit: K, M,
        /// B, T, then aa, ab ... az, ba and so on. E.g. 1234 gives 1.23K, 10^15 gives 1.00aa.
        /// </summary>
        public static string FormatBigMoney(this BigInteger value)
        {
            // Negative values also land here and print without a unit.
            if (value < 1000)
            {
                return value.ToString();
            }
            int unit = 0;
            BigInteger scale = 1;
            // Each pass raises scale by 1000 while the next step still fits, e.g. 2,500,000 stops
            // at scale 1,000,000 with unit 2.
            while (value >= scale * 1000)
            {
                scale = scale * 1000;
                unit++;
            }
            // Multiplying before dividing keeps two digits of fraction through integer division:
            // 2,500,000 gives 250, shown as 2.50M.
            BigInteger hundredths = value * 100 / scale;
            // The remainder of hundredths by 100, padded so that 1050 (hundredths 105) shows .05
            // rather than .5.
            string decimals = (hundredths - hundredths / 100 * 100).ToString().PadLeft(2, '0');
            return hundredths / 100 + "." + decimals + UnitName(unit);
        }

        private static string UnitName(int unit)
        {
            if (unit < s_Units.Length)
            {
                return s_Units[unit];
            }
            // Letter codes start after the table: unit 5 gives letters 0, "aa"; unit 6 gives "ab";
            // unit 31 gives letters 26, "ba".
            int letters = unit - s_Units.Length;
            return ((char)('a' + letters / 26)).ToString() + (char)('a' + letters % 26);
        }
    }
}
