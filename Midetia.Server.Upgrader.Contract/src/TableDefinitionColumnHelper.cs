using System;
using System.Linq;
using System.Data;
using NHibernate.Mapping;
using NHibernate.SqlTypes;
using System.Reflection;

namespace Midetia.Server.Upgrader.Contract
{
    /// <summary>
    /// Klasa pomocnicza dla klasy TableDefinition i ColumnDefinition.
    /// </summary>
    public static class TableDefinitionColumnHelper
    {
        /// <summary>
        /// Domyślna maksymalna dłogość ograniczeń kluczy i indexów.
        /// </summary>
        public const int DefaultConstraintNameLength = 30;

        /// <summary>
        /// Tworzy obiekt ColumnDefinition na podstawie nazwy i typu.
        /// <example>
        /// <para>Użycie:</para>
        /// <code>
        /// var column = TableDefinitionColumnHelper.Create("columnName", DbType.Int32);
        /// </code>
        /// </example>
        /// </summary>
        /// <param name="name">Nazwa kolumny.</param>
        /// <param name="dbType">Typ określony w <see cref="T:System.Data.DbType" /></param>
        /// <param name="comment">Komentarz kolumny.</param>
        /// <returns>Obiekt <see cref="T:Midetia.Server.Upgrader.Contract.ColumnDefinition" /></returns>
        public static ColumnDefinition Create(string name, DbType dbType, string comment = "")
        {
            // An empty name fails here before any object is built. A null comment is still passed
            // on as it is.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("parameter is null or emtpy", "name");
            }

            ColumnDefinition colDef = new ColumnDefinition(name);
            // The SQL type comes only from the DbType, with no length or precision. Callers who
            // need those set them through the properties overload.
            colDef.SqlTypeCode = new SqlType(dbType);
            colDef.Comment = comment;

            return colDef;
        }

        /// <summary>
        /// Tworzy obiekt ColumnDefinition na podstawie nazwy, typu i obiektu properties posiadającego właściwości nazwane tak, aby odpowiadały właściwościom ColumnDefinition. Metoda ta ma na celu ułatwienie tworzenia opcjonalnych ColumnDefinition przekazując je w taki sposób np.:
        /// <code>
        /// Create("id", DbType.Int32, "comment", new { IsNullable = false }) lub
        /// Create("emailAddress", DbType.String, "comment", new { IsUnique = true })
        /// </code>
        /// </summary>
        /// <typeparam name="T">Typ properties</typeparam>
        /// <param name="name">Nazwa kolumny.</param>
        /// <param name="dbType">Typ określony w <see cref="T:System.Data.DbType" /></param>
        /// <param name="comment">Komentarz kolumny.</param>
        /// <param name="properties">Obiekt o dynamicznie utworzonych właściwościach o nazwach użytych w ColumnsDefinition i wartościach w nich zawartych</param>
        /// <returns>Obiekt <see cref="T:Midetia.Server.Upgrader.Contract.ColumnDefinition" /></returns>
        public static ColumnDefinition Create<T>(string name, DbType dbType, string comment, T properties) where T : class
        {
            if (null == properties)
            {
                throw new ArgumentNullException("properties");
            }

            ColumnDefinition def = Create(name, dbType, comment);
            // Reflection copies each public property of the anonymous object onto the property
            // with the same name on ColumnDefinition, ignoring case, or else with an "Is" prefix
            // (nullable → IsNullable). This includes properties inherited from NHibernate's Column.
            const BindingFlags lookup = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            foreach (PropertyInfo prop in properties.GetType().GetProperties())
            {
                PropertyInfo defProp = def.GetType().GetProperty(prop.Name, lookup) ?? def.GetType().GetProperty("Is" + prop.Name, lookup);
                if (null == defProp)
                {
                    // An unknown property name throws a plain Exception instead of being skipped,
                    // so a misspelled option fails loudly. A property that exists but has no
                    // setter, or has the wrong type, fails inside SetValue instead.
                    throw new Exception(string.Format("Column does not have property named {0} ", prop.Name));
                }
                defProp.SetValue(def, prop.GetValue(properties, null), null);
            }

            return def;
        }

        /// <summary>
        /// Dodaje kolumnę do tabeli na podstawie nazwy, typu.
        /// </summary>
        /// <param name="table">Tabela.</param>
        /// <param name="name">Nazwa kolumny.</param>
        /// <param name="dbType">Typ określony w <see cref="T:System.Data.DbType" /></param>
        /// <param name="comment">Komentarz kolumny.</param>
        public static void AddColumn(this TableDefinition table, string name, DbType dbType, string comment = "")
        {
            table.AddColumn(Create(name, dbType, comment));
        }

        /// <summary>
        /// Dodaje kolumnę do tabeli na podstawie nazwy, typu- wraz z opcjonalnymi właściwościami
        /// </summary>
        /// <typeparam name="T">Typ properties</typeparam>
        /// <param name="table">Tabela.</param>
        /// <param name="name">Nazwa kolumny.</param>
        /// <param name="dbType">Typ określony w <see cref="T:System.Data.DbType" /></param>
        /// <param name="comment">Komentarz kolumny.</param>
        /// <param name="properties">Obiekt o dynamicznie utworzonych właściwościach o nazwach użytych w ColumnsDefinition i wartościach w nich zawartych</param>
        public static void AddColumn<T>(this TableDefinition table, string name, DbType dbType, string comment, T properties) where T : class
        {
            table.AddColumn(Create(name, dbType, comment, properties));
        }

        /// <summary>
        /// Tworzy klucz główny tabeli.
        /// </summary>
        /// <param name="table">Tabela.</param>
        /// <param name="columns">Kolumny tworzące klucz główny (tej tabeli).</param>
        public static void SetPrimaryKey(this TableDefinition table, params string[] columns)
        {
            // Any existing primary key is replaced, not extended. Calling this twice leaves only
            // the second set of columns.
            table.PrimaryKey = new PrimaryKey();
            foreach (string column in columns)
            {
                // New bare Column objects are created here instead of reusing the table's own
                // column definitions, so the key holds only the names.
                table.PrimaryKey.AddColumn(new Column(column));
            }
        }

        /// <summary>
        /// Tworzy automatycznie zwiększający kolejne wartości klucz główny tabeli.
        /// </summary>
        /// <param name="table">Tabela.</param>
        /// <param name="columnName">Kolumna używana do kluczna głównego.</param>
        public static void SetAutoincrementPrimaryKey(this TableDefinition table, string columnName)
        {
            table.PrimaryKey = new PrimaryKey();
            table.PrimaryKey.AddColumn(new Column(columnName));
            SimpleValue simpleValue = new SimpleValue(table);
            // "identity" tells NHibernate to let the database generate the key value. The column
            // still has to be added to the table separately.
            simpleValue.IdentifierGeneratorStrategy = "identity";
            table.SetIdentifierValue(simpleValue);
        }

        /// <summary>
        /// Tworzy klucz obcy. Nazwa klucza obcego zostanie utworzona na wzorcu: "<i>pochodzenie(table)_referencja(referenceTable)_kolumna(tableColumn)_fk</i>".
        /// </summary>
        /// <param name="table">Tabela.</param>
        /// <param name="tableColumn">Kolumna tabeli.</param>
        /// <param name="referenceTable">Tabela do której prowadzi odwołanie</param>
        /// <param name="referencedColumn">Kolumna tabeli do której prowadzi odwołanie.</param>
        public static void AddForeignKey(this TableDefinition table, string tableColumn, string referenceTable, string referencedColumn)
        {
            // Example: table "broker", reference "fundclassification", column "openfondsid" gives
            // broker_fundclassification_openfondsid_fk. At 40 characters this gets trimmed further
            // on.
            string foreignKeyName = string.Format("{0}_{1}_{2}_fk", table.Name, referenceTable, tableColumn);
            AddForeignKey(table, tableColumn, referenceTable, referencedColumn, foreignKeyName);
        }

        /// <summary>
        /// Tworzy klucz obcy.
        /// </summary>
        /// <param name="table">Tabela.</param>
        /// <param name="tableColumn">Kolumna tabeli.</param>
        /// <param name="referenceTable">Tabela do której prowadzi odwołanie</param>
        /// <param name="referencedColumn">Kolumna tabeli do której prowadzi odwołanie.</param>
        /// <param name="foreignKeyName">Nazwa klucza obcego.</param>
        public static void AddForeignKey(this TableDefinition table, string tableColumn, string referenceTable, string referencedColumn, string foreignKeyName)
        {
            // Every foreign key name is trimmed to 30 characters, including names the caller
            // passes in.
            foreignKeyName = TrimConstraintName(foreignKeyName, DefaultConstraintNameLength);
            ForeignKey foreignKey = table.CreateForeignKey(foreignKeyName, new Column[] { new Column(tableColumn) }, referenceTable,
                new Column[] { new Column(referencedColumn) }
                );

            // The key is also tracked in ForeignKeys, in addition to whatever CreateForeignKey
            // records on the table itself.
            table.ForeignKeys.Add(foreignKey);
        }

        /// <summary>
        /// Tworzy index dla kolumny. Nazwa indexu zostanie utworzona na wzorcu: "<i>pochodzenie(table)_kolumna(columnName)_idx</i>".
        /// </summary>
        /// <param name="table">Tabela.</param>
        /// <param name="columnName">Kolumna indexu.</param>
        public static void AddIndexOn(this TableDefinition table, string columnName)
        {
            Index index = new Index() { Name = TrimConstraintName(string.Format("{0}_{1}_idx", table.Name, columnName), DefaultConstraintNameLength) };
            // The column has to be added to the table before the index is added, because GetColumn
            // looks it up in the table.
            index.AddColumn(table.GetColumn(new Column(columnName)));
            table.AddIndex(index);
        }
        
        /// <summary>
        /// Tworzy kolumnę numeru wersji encji.
        /// </summary>
        /// <param name="table">Tabela.</param>
        public static void AddVersionColumn(this TableDefinition table)
        {
            // The version column is always a non-nullable Int32 named "version".
            table.AddColumn("version", DbType.Int32, "Entity version", new { IsNullable = false });
        }
        
        /// <summary>
        /// Tworzy unikalne ograniczenie dla 1 lub wielu kolumn.
        /// </summary>
        /// <param name="table">Tabela.</param>
        /// <param name="uniqueKeyName">Nazwa unikalnego ograniczenia.</param>
        /// <param name="columns">Kolumny używane w unikalnym ograniczeniu.</param>
        public static void AddUniqueKey(this TableDefinition table, string uniqueKeyName, params string[] columns)
        {
            UniqueKey uk = new UniqueKey();
            uk.Table = table;
            // The given uniqueKeyName sits in the middle part of the name, so the result is
            // {table}_{uniqueKeyName}_uq, trimmed to 30.
            uk.Name = UniqueConstraintName(table.Name, uniqueKeyName, DefaultConstraintNameLength);
            foreach (string columnName in columns)
            {
                // First throws InvalidOperationException if a column name has not been added to
                // the table yet. The comparison is case-sensitive.
                uk.AddColumn(table.ColumnIterator.First(column => column.Name == columnName));
            }

            table.AddUniqueKey(uk);
        }

        /// <summary>
        /// Przycina nazwę ograniczenia do określonej długości.
        /// </summary>
        /// <param name="constraintName">Nazwa ograniczenia.</param>
        /// <param name="length">Maksymalna długość nazwy ograniczenia.</param>
        /// <returns>Przycięta nazwa ograniczenia.</returns>
        /// <remarks>Jeżeli nazwa jest dłuższa niż length, to usuwane są z niej cudzysłowy, każdy wyraz (oddzielony znakiem '_') skracany jest do pierwszych 5 znaków, a wynik przycinany jest do length znaków.
        /// Przykładowo:
        /// <example>
        /// broker_fundclassification_openfondsid_fk ->  broke_fundc_openf_fk
        /// </example>
        ///</remarks>
        public static string TrimConstraintName(string constraintName, int length = DefaultConstraintNameLength)
        {
            // A name that already fits is returned unchanged, quotes included. Quotes are removed
            // only from names that are too long.
            if (constraintName.Length <= length)
            {
                return constraintName;
            }

            string[] words = constraintName.Replace("\"", string.Empty).Split('_');
            // Each part between underscores is cut to its first 5 characters, and the parts are
            // joined again. Example: broker_fundclassification_openfondsid_fk gives
            // broke_fundc_openf_fk, which is 20 characters. Two long names can shorten to the same
            // result.
            string res = words.Select(word => word.Substring(0, Math.Min(5, word.Length)))
                    .Aggregate((x, y) => x + '_' + y);
            if (res.Length > length)
            {
                // This final cut covers names with many parts, where even the 5-character parts
                // are still longer than length.
                res = res.Substring(0, length);
            }

            return res;
        }

         /// <summary>
        /// Tworzy domyślną nazwę ograniczenia NOT NULL.
        /// </summary>
        /// <param name="tableName">Nazwa tabeli.</param>
        /// <param name="columnName">Nazwa kolumny.</param>
        /// <param name="length">Maksymalna długość ograniczenia.</param>
        /// <returns>Nazwa ograniczenia.</returns>
        public static string NotNullConstraintName(string tableName, string columnName, int length = DefaultConstraintNameLength)
        {
            return TrimConstraintName(string.Format("{0}_{1}_nn", tableName, columnName), length);
        }

        /// <summary>
        /// Tworzy domyślną nazwę ograniczenia CHECK.
        /// </summary>
        /// <param name="tableName">Nazwa tabeli.</param>
        /// <param name="columnName">Nazwa kolumny.</param>
        /// <param name="length">Maksymalna długość ograniczenia.</param>
        /// <returns>Nazwa ograniczenia.</returns>
        public static string CheckConstraintName(string tableName, string columnName, int length = DefaultConstraintNameLength)
        {
            return TrimConstraintName(string.Format("{0}_{1}_chk", tableName, columnName), length);
        }

        /// <summary>
        /// Tworzy domyślną nazwę ograniczenia UNIQE.
        /// </summary>
        /// <param name="tableName">Nazwa tabeli.</param>
        /// <param name="columnName">Nazwa kolumny.</param>
        /// <param name="length">Maksymalna długość ograniczenia.</param>
        /// <returns>Nazwa ograniczenia.</returns>
        public static string UniqueConstraintName(string tableName, string columnName, int length = DefaultConstraintNameLength)
        {
            return TrimConstraintName(string.Format("{0}_{1}_uq", tableName, columnName), length);
        }

        /// <summary>
        /// Tworzy domyślną nazwę ograniczenia klucza głównego.
        /// </summary>
        /// <param name="tableName">Nazwa tabeli.</param>
        /// <param name="length">Maksymalna długość ograniczenia.</param>
        /// <returns>Nazwa ograniczenia.</returns>
        public static string PrimaryKeyConstraintName(string tableName, int length = DefaultConstraintNameLength)
        {
            return TrimConstraintName(string.Format("{0}_pk", tableName), length);
        }
    }
}
