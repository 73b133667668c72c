using System;
using System.Data;

namespace Midetia.Server.Database.GenericDatabase
{
    /// <summary>
    ///     This wrapper class enables convenient access to sequential read functionality (in IDataReader).
    /// </summary>
    /// <remarks>
    ///     <para>
    ///         It means that it will count current column automatically on each read, hence underlying
    ///         IDataReader's methods can be used without modification.
    ///     </para>
    ///     <para>
    ///         It tries it's best to implement sequential read but somethimes it's not possible for every type of
    ///         IDataReader (SqlCe implementation) so primary usage is for common types only.
    ///     </para>
    /// </remarks>
    public class SequentialReader : IDisposable
    {
        private readonly IDataReader reader;
        /// <summary>
        /// Index of the next column to read. Every getter advances it by one, so callers must read
        /// columns in select-list order and skip none.
        /// </summary>
        private int currentColumn;

        public SequentialReader(IDataReader reader)
        {
            this.reader = reader;
            currentColumn = 0;
        }

        public void Dispose()
        {
            // The wrapper owns the reader: disposing it disposes the wrapped IDataReader.
            reader.Dispose();
        }

        /// <summary>
        ///     Checks IDataReader::Read().
        /// </summary>
        /// <returns>
        ///     Returns true if there are more rows; otherwise, false.
        /// </returns>
        public bool Read()
        {
            // Reset on every row, whether or not one was read, so each row starts at column zero.
            var result = reader.Read();
            currentColumn = 0;
            return result;
        }

        /// <summary>
        ///     Core method to read primitive data and advance cursor.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="get"></param>
        /// <returns></returns>
        private T Get<T>(Func<int, T> get)
        {
            // The column advances only after get returns; if get throws, the counter stays on the
            // same column.
            var result = get(currentColumn);
            currentColumn++;
            return result;
        }

        /// <summary>
        ///     Reads a <c>Guid</c> stored as its string representation.
        /// </summary>
        /// <returns></returns>
        public Guid? GetGuid()
        {
            var result = GetString();
            // A database null yields null. A non-null value that is not a valid Guid makes
            // Guid.Parse throw after the column has already advanced.
            return result != null ? Guid.Parse(result) : (Guid?)null;
        }

        /// <summary>
        ///     Reading method (needs a bit different than primitives implementation).
        /// </summary>
        /// <returns></returns>
        public string GetString()
        {
            return GetNullableClass(reader.GetString);
        }

        /// <summary>
        ///     Primitive Reading method.
        /// </summary>
        /// <returns></returns>
        public bool GetBoolean()
        {
            // Non-nullable getters do no IsDBNull check; columns that may hold null need the
            // nullable variants.
            return Get(reader.GetBoolean);
        }

        /// <summary>
        ///     Reads nullable boolean
        /// </summary>
        /// <returns></returns>
        public bool? GetNullableBoolean()
        {
            return GetNullablePrimitive(reader.GetBoolean);
        }

        /// <summary>
        ///     Primitive Reading method.
        /// </summary>
        /// <returns></returns>
        public int GetInt32()
        {
            return Get(reader.GetInt32);
        }

        /// <summary>
        ///     Primitive Reading method.
        /// </summary>
        /// <returns></returns>
        public long GetInt64()
        {
            return Get(reader.GetInt64);
        }

        /// <summary>
        ///     Primitive Reading method.
        /// </summary>
        /// <returns></returns>
        public int? GetNullableInt32()
        {
            return GetNullablePrimitive(reader.GetInt32);
        }

        /// <summary>
        ///     Primitive Reading method.
        /// </summary>
        /// <returns></returns>
        public long? GetNullableInt64()
        {
            return GetNullablePrimitive(reader.GetInt64);
        }

        /// <summary>
        ///     Primitive Reading method.
        /// </summary>
        /// <returns></returns>
        public decimal GetDecimal()
        {
            return Get(reader.GetDecimal);
        }

        /// <summary>
        ///     Primitive Reading method.
        /// </summary>
        /// <returns></returns>
        public decimal? GetNullableDecimal()
        {
            return GetNullablePrimitive(reader.GetDecimal);
        }

        /// <summary>
        ///     Primitive Reading method.
        /// </summary>
        /// <returns></returns>
        public DateTime GetDateTime()
        {
            return Get(reader.GetDateTime);
        }

        /// <summary>
        ///     Primitive Reading method.
        /// </summary>
        /// <returns></returns>
        public DateTime? GetNullableDateTime()
        {
            return GetNullablePrimitive(reader.GetDateTime);
        }

        /// <summary>
        ///     Nullable primitive is a little bit different specified: read it, check if it's DbNull
        ///     and increment column counter at the end.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="get"></param>
        /// <returns></returns>
        private T? GetNullablePrimitive<T>(Func<int, T> get)
            where T : struct
        {
            // Null is checked before reading, so a database null yields null and the column still
            // advances by exactly one.
            var result = reader.IsDBNull(currentColumn) ? (T?)null : get(currentColumn);
            currentColumn++;
            return result;
        }

        /// <summary>
        ///     Nullable class is a little bit different specified: read it, check if it's DbNull
        ///     and increment column counter at the end.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="get"></param>
        /// <returns></returns>
        private T GetNullableClass<T>(Func<int, T> get)
            where T : class
        {
            var result = reader.IsDBNull(currentColumn) ? null : get(currentColumn);
            currentColumn++;
            return result;
        }
    }
}
