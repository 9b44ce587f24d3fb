using System;
using System.Globalization;

namespace GeneralClass
{
    /// <summary>
    /// Converts the values that rows, settings and procedures hand back (often object, DBNull or
    /// text) into the callers' types without throwing: null, DBNull, empty or unreadable values
    /// give 0, false, '\0', "" or DateTime.MinValue, which is what the callers compare with.
    /// </summary>
    public static class BrironexConvert
    {
        // The text form written by ToDateTimeString, read back first by ToDateTime.
        private const string DateFormat = "dd/MM/yyyy";

        // Numbers keep their value, switches count as 1/0, text is read in the machine's culture.
        private static bool TryDecimal(object Value, out decimal Result)
        {
            Result = 0;
            if (Value == null || Value is DBNull)
                return false;
            if (Value is decimal d)
            {
                Result = d;
                return true;
            }
            if (Value is bool b)
            {
                Result = b ? 1 : 0;
                return true;
            }
            if (Value is string || Value is char)
                return decimal.TryParse(Value.ToString().Trim(), NumberStyles.Any, CultureInfo.CurrentCulture, out Result);
            try
            {
                Result = Convert.ToDecimal(Value, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception)
            {
                return decimal.TryParse(Value.ToString().Trim(), NumberStyles.Any, CultureInfo.CurrentCulture, out Result);
            }
        }

        public static decimal ToDecimal(object Value)
        {
            TryDecimal(Value, out decimal Result);
            return Result;
        }

        public static double ToDouble(object Value)
        {
            if (Value is double d)
                return d;
            if (Value is float f)
                return f;
            if (Value is string s && double.TryParse(s.Trim(), NumberStyles.Any, CultureInfo.CurrentCulture, out d))
                return d;
            return (double)ToDecimal(Value);
        }

        // The whole-number conversions drop the fraction (0.40 gives 0, 5.2 gives 5); a value out
        // of the type's range gives 0.
        public static long ToInt64(object Value)
        {
            decimal d = ToDecimal(Value);
            return d >= long.MinValue && d <= long.MaxValue ? (long)d : 0;
        }

        public static long ToLong(object Value) => ToInt64(Value);

        public static int ToInt32(object Value)
        {
            decimal d = ToDecimal(Value);
            return d >= int.MinValue && d <= int.MaxValue ? (int)d : 0;
        }

        public static short ToInt16(object Value)
        {
            decimal d = ToDecimal(Value);
            return d >= short.MinValue && d <= short.MaxValue ? (short)d : (short)0;
        }

        /// <summary>True for true, "True", or a number other than 0.</summary>
        public static bool ToBoolean(object Value)
        {
            if (Value is bool b)
                return b;
            if (Value is string s && bool.TryParse(s.Trim(), out b))
                return b;
            return ToDecimal(Value) != 0;
        }

        /// <summary>
        /// A char as it is; text gives its first character; a number gives the character of that
        /// code, so ToChar('A' + 1) is 'B'.
        /// </summary>
        public static char ToChar(object Value)
        {
            if (Value == null || Value is DBNull)
                return '\0';
            if (Value is char c)
                return c;
            if (Value is string s)
                return s.Length > 0 ? s[0] : '\0';
            if (Value is int || Value is long || Value is short || Value is byte || Value is ushort || Value is uint)
                return Convert.ToChar(Value);
            string Text = ToString(Value);
            return Text.Length > 0 ? Text[0] : '\0';
        }

        public static string ToString(object Value)
        {
            if (Value == null || Value is DBNull)
                return "";
            return Convert.ToString(Value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A date as it is; text in the form ToDateTimeString writes (dd/MM/yyyy), or any form the
        /// machine's culture reads, such as yyyy/MM/dd; anything else gives DateTime.MinValue.
        /// </summary>
        public static DateTime ToDateTime(object Value)
        {
            if (Value == null || Value is DBNull)
                return DateTime.MinValue;
            if (Value is DateTime dt)
                return dt;
            string Text = ToString(Value).Trim();
            if (DateTime.TryParseExact(Text, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)
                || DateTime.TryParse(Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt))
                return dt;
            return DateTime.MinValue;
        }

        /// <summary>The date as dd/MM/yyyy text, or "" when there is none (DateTime.MinValue).</summary>
        public static string ToDateTimeString(object Value)
        {
            DateTime dt = ToDateTime(Value);
            return dt == DateTime.MinValue ? "" : dt.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rounds an amount to Digits places (objSystemDef.AmountRoundOfFactor), with the default
        /// midpoint rule of Math.Round (to even), unlike the away-from-zero rounding some callers
        /// do themselves.
        /// </summary>
        public static decimal Round(object Value, int Digits)
        {
            return Math.Round(ToDecimal(Value), Digits);
        }

        /// <summary>
        /// A quantity as text in the quantity number format (objSystemDef.NumberFormat, a .NET
        /// numeric format such as "0.###"), so 10.000 reads "10" and a scheme "10+1".
        /// </summary>
        public static string RoundQty(object Value, string NumberFormat = "0.###")
        {
            return ToDecimal(Value).ToString(string.IsNullOrEmpty(NumberFormat) ? "0.###" : NumberFormat, CultureInfo.CurrentCulture);
        }
    }
}
