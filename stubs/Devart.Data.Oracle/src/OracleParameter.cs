// Stand-in for Devart dotConnect for Oracle (Devart.Data.Oracle): OracleParameter, OracleDbType and
// OracleParameterCollection; parameters are bound to Npgsql at execution with PostgreSQL types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Npgsql;
using NpgsqlTypes;

namespace Devart.Data.Oracle
{
    /// <summary>
    /// Only a subset of dotConnect's OracleDbType members exists here.
    /// </summary>
    public enum OracleDbType
    {
        Number, Integer, Int64, Double, Float, Boolean, Char, NChar, VarChar, NVarChar, Clob, NClob,
        Date, TimeStamp, TimeStampTZ, Raw, Blob, Xml
    }

    public class OracleParameter : DbParameter
    {
        private static readonly (OracleDbType Oracle, DbType Db)[] TypePairs =
        {
            (OracleDbType.Number, DbType.Decimal), (OracleDbType.Integer, DbType.Int32), (OracleDbType.Int64, DbType.Int64),
            (OracleDbType.Double, DbType.Double), (OracleDbType.Float, DbType.Double), (OracleDbType.Boolean, DbType.Boolean),
            (OracleDbType.VarChar, DbType.String), (OracleDbType.NVarChar, DbType.String), (OracleDbType.Char, DbType.StringFixedLength),
            (OracleDbType.NChar, DbType.StringFixedLength), (OracleDbType.Clob, DbType.String), (OracleDbType.NClob, DbType.String),
            (OracleDbType.Date, DbType.DateTime), (OracleDbType.TimeStamp, DbType.DateTime), (OracleDbType.TimeStampTZ, DbType.DateTimeOffset),
            (OracleDbType.Raw, DbType.Binary), (OracleDbType.Blob, DbType.Binary), (OracleDbType.Xml, DbType.Xml),
        };

        private static readonly Dictionary<DbType, (NpgsqlDbType Pg, Type Clr)> PgTypes = new Dictionary<DbType, (NpgsqlDbType, Type)>
        {
            [DbType.AnsiString] = (NpgsqlDbType.Text, typeof(string)), [DbType.String] = (NpgsqlDbType.Text, typeof(string)),
            [DbType.AnsiStringFixedLength] = (NpgsqlDbType.Text, typeof(string)), [DbType.StringFixedLength] = (NpgsqlDbType.Text, typeof(string)),
            [DbType.Xml] = (NpgsqlDbType.Text, typeof(string)), [DbType.Boolean] = (NpgsqlDbType.Boolean, typeof(bool)),
            [DbType.Byte] = (NpgsqlDbType.Smallint, typeof(short)), [DbType.SByte] = (NpgsqlDbType.Smallint, typeof(short)),
            [DbType.Int16] = (NpgsqlDbType.Smallint, typeof(short)), [DbType.UInt16] = (NpgsqlDbType.Integer, typeof(int)),
            [DbType.Int32] = (NpgsqlDbType.Integer, typeof(int)), [DbType.UInt32] = (NpgsqlDbType.Bigint, typeof(long)),
            [DbType.Int64] = (NpgsqlDbType.Bigint, typeof(long)), [DbType.UInt64] = (NpgsqlDbType.Numeric, typeof(decimal)),
            [DbType.Decimal] = (NpgsqlDbType.Numeric, typeof(decimal)), [DbType.VarNumeric] = (NpgsqlDbType.Numeric, typeof(decimal)),
            [DbType.Currency] = (NpgsqlDbType.Numeric, typeof(decimal)), [DbType.Single] = (NpgsqlDbType.Real, typeof(float)),
            [DbType.Double] = (NpgsqlDbType.Double, typeof(double)), [DbType.Date] = (NpgsqlDbType.Date, typeof(DateTime)),
            [DbType.DateTime] = (NpgsqlDbType.Timestamp, typeof(DateTime)), [DbType.DateTime2] = (NpgsqlDbType.Timestamp, typeof(DateTime)),
            [DbType.DateTimeOffset] = (NpgsqlDbType.TimestampTz, typeof(DateTimeOffset)), [DbType.Time] = (NpgsqlDbType.Time, typeof(TimeSpan)),
            [DbType.Binary] = (NpgsqlDbType.Bytea, typeof(byte[])), [DbType.Guid] = (NpgsqlDbType.Uuid, typeof(Guid)),
        };

        private DbType dbType = DbType.String;
        private OracleDbType? oracleDbType;

        /// <summary>
        /// Only a parameterless constructor exists, while dotConnect also offers constructors that
        /// take a name with a type or a value.
        /// </summary>
        public OracleParameter() { }

        public override DbType DbType
        {
            get { return dbType; }
            set { dbType = value; oracleDbType = null; }
        }

        public OracleDbType OracleDbType
        {
            get { return oracleDbType ?? TypePairs.Where(p => p.Db == dbType).Select(p => p.Oracle).DefaultIfEmpty(OracleDbType.Number).First(); }
            set { dbType = TypePairs.First(p => p.Oracle == value).Db; oracleDbType = value; }
        }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; } = "";
        public override int Size { get; set; }
        public override string SourceColumn { get; set; } = "";
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }

        public override void ResetDbType() => DbType = DbType.String;

        internal static string TrimName(string name) => (name ?? "").TrimStart(':', '@', '?');

        /// <summary>The Npgsql parameter for this one: the PostgreSQL type of the DbType, the value converted to it
        /// (unsigned ids, enums, ... that PostgreSQL has no type for); a Guid always goes as uuid
        /// (Midetia.Server.Database.Oracle binds it as Raw).</summary>
        internal NpgsqlParameter ToNpgsql()
        {
            var value = Value as string == "" ? DBNull.Value : Value ?? DBNull.Value; // Oracle stores '' as NULL
            var target = value is Guid ? (NpgsqlDbType.Uuid, typeof(Guid)) : PgTypes.TryGetValue(dbType, out var t) ? t : ((NpgsqlDbType, Type)?)null;
            // Size, IsNullable and the source-column settings are never copied to the Npgsql
            // parameter, so Size does not limit string or output lengths as it can in dotConnect.
            var parameter = new NpgsqlParameter { ParameterName = TrimName(ParameterName), Direction = Direction };
            if (target != null)
            {
                parameter.NpgsqlDbType = target.Value.Item1;
                if (target.Value.Item2 == typeof(Guid) && value is string s) value = Guid.Parse(s);
                else if (value is IConvertible && value != DBNull.Value && value.GetType() != target.Value.Item2 && typeof(IConvertible).IsAssignableFrom(target.Value.Item2))
                    value = Convert.ChangeType(value, target.Value.Item2, CultureInfo.InvariantCulture);
            }
            parameter.Value = value;
            return parameter;
        }
    }

    public class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<OracleParameter> items = new List<OracleParameter>();

        public new OracleParameter this[int index] { get => items[index]; set => items[index] = value; }
        public new OracleParameter this[string name] { get => items[IndexOf(name)]; set => items[IndexOf(name)] = value; }

        public override int Count => items.Count;
        public override object SyncRoot => items;
        /// <summary>
        /// Add takes only an object here; dotConnect's collection also has overloads such as one
        /// taking a name and an OracleDbType.
        /// </summary>
        public override int Add(object value) { items.Add((OracleParameter)value); return items.Count - 1; }
        public override void AddRange(Array values) { foreach (var v in values) Add(v); }
        public override void Clear() => items.Clear();
        public override bool Contains(object value) => items.Contains(value as OracleParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
        public override IEnumerator GetEnumerator() => items.GetEnumerator();
        public override int IndexOf(object value) => items.IndexOf(value as OracleParameter);
        public override int IndexOf(string parameterName) =>
            items.FindIndex(p => string.Equals(OracleParameter.TrimName(p.ParameterName), OracleParameter.TrimName(parameterName), StringComparison.OrdinalIgnoreCase));
        public override void Insert(int index, object value) => items.Insert(index, (OracleParameter)value);
        public override void Remove(object value) => items.Remove(value as OracleParameter);
        public override void RemoveAt(int index) => items.RemoveAt(index);
        public override void RemoveAt(string parameterName) => items.RemoveAt(IndexOf(parameterName));
        protected override DbParameter GetParameter(int index) => items[index];
        protected override DbParameter GetParameter(string parameterName) => this[parameterName];
        protected override void SetParameter(int index, DbParameter value) => items[index] = (OracleParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => this[parameterName] = (OracleParameter)value;
    }
}
