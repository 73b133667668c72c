// Stand-in for Devart dotConnect for Oracle (Devart.Data.Oracle): OracleDataReader over NpgsqlDataReader.
// Oracle returns every NUMBER as decimal, so integer and numeric columns are handed out as decimal; the typed
// getters convert from that value.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Npgsql;

namespace Devart.Data.Oracle
{
    public class OracleDataReader : DbDataReader
    {
        private readonly NpgsqlDataReader inner;

        internal OracleDataReader(NpgsqlDataReader inner) { this.inner = inner; }

        internal static bool IsNumber(Type type) =>
            type == typeof(short) || type == typeof(int) || type == typeof(long) || type == typeof(decimal) || type == typeof(byte) || type == typeof(uint);

        internal static object AsOracleValue(object value) => value != null && IsNumber(value.GetType()) ? Convert.ToDecimal(value) : value;

        private T Get<T>(int ordinal)
        {
            var value = GetValue(ordinal);
            if (value is T typed) return typed;
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public override object GetValue(int ordinal) => AsOracleValue(inner.GetValue(ordinal));
        public override Type GetFieldType(int ordinal) => IsNumber(inner.GetFieldType(ordinal)) ? typeof(decimal) : inner.GetFieldType(ordinal);
        /// <summary>
        /// Gives PostgreSQL type names such as integer or text, not the Oracle names such as NUMBER
        /// or VARCHAR2 that dotConnect gives.
        /// </summary>
        public override string GetDataTypeName(int ordinal) => inner.GetDataTypeName(ordinal);
        public override bool GetBoolean(int ordinal) => Get<bool>(ordinal);
        public override byte GetByte(int ordinal) => Get<byte>(ordinal);
        public override char GetChar(int ordinal) => Get<char>(ordinal);
        public override DateTime GetDateTime(int ordinal) => Get<DateTime>(ordinal);
        public override decimal GetDecimal(int ordinal) => Get<decimal>(ordinal);
        public override double GetDouble(int ordinal) => Get<double>(ordinal);
        public override float GetFloat(int ordinal) => Get<float>(ordinal);
        public override short GetInt16(int ordinal) => Get<short>(ordinal);
        public override int GetInt32(int ordinal) => Get<int>(ordinal);
        public override long GetInt64(int ordinal) => Get<long>(ordinal);
        public override string GetString(int ordinal) => Get<string>(ordinal);

        public override Guid GetGuid(int ordinal)
        {
            var value = inner.GetValue(ordinal);
            return value is Guid g ? g : value is byte[] b ? new Guid(b) : Guid.Parse(Convert.ToString(value));
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) =>
            inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) =>
            inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);

        public override int GetValues(object[] values)
        {
            var count = Math.Min(values.Length, FieldCount);
            for (var i = 0; i < count; i++) values[i] = GetValue(i);
            return count;
        }

        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));
        public override string GetName(int ordinal) => inner.GetName(ordinal);
        public override int GetOrdinal(string name) => inner.GetOrdinal(name);
        public override bool IsDBNull(int ordinal) => inner.IsDBNull(ordinal);
        public override int FieldCount => inner.FieldCount;
        public override bool HasRows => inner.HasRows;
        public override bool IsClosed => inner.IsClosed;
        public override int RecordsAffected => inner.RecordsAffected;
        public override int Depth => inner.Depth;
        public override bool Read() => OracleException.Wrap(() => inner.Read(), false);
        public override bool NextResult() => OracleException.Wrap(() => inner.NextResult(), false);
        /// <summary>
        /// The schema table is Npgsql's, so its types and provider-specific columns are
        /// PostgreSQL's rather than dotConnect's.
        /// </summary>
        public override DataTable GetSchemaTable() => inner.GetSchemaTable();
        public override IEnumerator GetEnumerator() => new DbEnumerator(this, true);
        public override void Close() => inner.Close();

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
