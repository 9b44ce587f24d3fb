using System;
using System.Data;

namespace BrironexDataControls
{
    /// <summary>Base of the typed rows: a missing or DBNull value reads as the type's empty value; an object-typed column reads as stored.</summary>
    public class BrironexDataRow : DataRow
    {
        public BrironexDataRow(DataRowBuilder builder) : base(builder) { }

        protected T Get<T>(string column)
        {
            object value = this[column];
            if (typeof(T) == typeof(object))
                return (T)value;
            if (value == null || value == DBNull.Value)
                return typeof(T) == typeof(string) ? (T)(object)string.Empty : default(T);
            if (value is T typed)
                return typed;
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, target);
        }

        protected void Set(string column, object value)
        {
            this[column] = value ?? DBNull.Value;
        }
    }
}
