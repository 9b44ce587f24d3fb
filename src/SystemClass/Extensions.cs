namespace SystemClass
{
    /// <summary>Conversions that the files call on a value itself, as BrironexConvert makes them.</summary>
    internal static class Extensions
    {
        public static decimal ToDecimal(this object value)
        {
            return GeneralClass.BrironexConvert.ToDecimal(value);
        }

        public static long ToInt64(this object value)
        {
            return GeneralClass.BrironexConvert.ToInt64(value);
        }
    }
}
