/*
 * Reads a named column from a DataRow and passes its raw value to the matching BFConvert method,
 * one method per target type. A name that is not a column of the row makes the DataRow indexer
 * throw ArgumentException before any conversion runs. Null or DBNull values are handled by the
 * BFConvert method, not here.
 */
using System;
using System.Data;

namespace ElvoRio
{
    public static class ExtensionDataRow
    {
        public static bool ValueBool(this DataRow row, string name)
        {
            return BFConvert.ToBool(row[name]);
        }

        public static int ValueInt(this DataRow row, string name)
        {
            return BFConvert.ToInt(row[name]);
        }

        public static uint ValueUInt(this DataRow row, string name)
        {
            return BFConvert.ToUInt(row[name]);
        }

        public static long ValueLong(this DataRow row, string name)
        {
            return BFConvert.ToLong(row[name]);
        }

        public static ulong ValueULong(this DataRow row, string name)
        {
            return BFConvert.ToULong(row[name]);
        }

        public static decimal ValueDecimal(this DataRow row, string name)
        {
            return BFConvert.ToDecimal(row[name]);
        }

        public static Guid ValueGuid(this DataRow row, string name)
        {
            return BFConvert.ToGuid(row[name]);
        }

        public static string ValueString(this DataRow row, string name)
        {
            return BFConvert.ToStringTrim(row[name]);
        }

        public static string ValueStringRemoveHTML(this DataRow row, string name)
        {
            // Passes the raw cell value and fixed flag values to the conversion.
            return BFConvert.ToStringRemoveHTML(row[name], true, false);
        }

        public static BFPublicEnums.BFProductID ValueProductID(this DataRow row, string name)
        {
            return BFConvert.ToProductIDByValue(row[name]);
        }

        public static DateTime ValueDateTime(this DataRow row, string name)
        {
            return BFConvert.ToDateTime(row[name]);
        }
    }
}
