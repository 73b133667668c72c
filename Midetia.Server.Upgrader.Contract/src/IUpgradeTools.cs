using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NHibernate.Mapping;
using NHibernate.Dialect; 

namespace Midetia.Server.Upgrader.Contract
{
    /// <summary>
    /// Narzędzia służące do aktualizacji bazy danych, dostarczone jako interfejs aby testy były bardziej prostymi oraz nie zależeć od konkretnego db providera.
    /// </summary>
    public interface IUpgradeTools
    {
        /// <summary>
        /// Dodaje komentarz do istniejącej tabeli.
        /// </summary>
        /// <param name="table">Nazwa tabeli.</param>
        /// <param name="comment">Kometarz.</param>
        void AddComment(string table, string comment);
        
        /// <summary>
        /// Dodaje komentarz do kolumny istniejącej tabeli.
        /// </summary>
        /// <param name="table">Nazwa tabeli.</param>
        /// <param name="column">Nazwa kolumny.</param>
        /// <param name="comment">Kometarz.</param>
        void AddComment(string table, string column, string comment);

        /// <summary>
        /// Dodaje kolumnę do istniejącej tabeli.
        /// </summary>
        /// <param name="table">Nazwa tabeli.</param>
        /// <param name="column">Definicja kolumny.</param>
        void AddColumnToExistingTable(string table, ColumnDefinition column);

        /// <summary>
        /// Dodaje kolumnę na podstawie nazwy kolumny, typu w przypadku istniejącej tabeli.
        /// </summary>
        /// <param name="table">Nazwa tabeli.</param>
        /// <param name="columnName">Nazwa kolumny.</param>
        /// <param name="columnType">Typ określony w <see cref="T:System.Data.DbType" /></param>
        /// <param name="comment">Komentarz kolumny.</param>
        void AddColumnToExistingTable(string table, string columnName, DbType columnType, string comment);

        /// <summary>
        /// Dodaje kolumnę na podstawie nazwy kolumny, typu w przypadku istniejącej tabeli- wraz z opcjonalnymi właściwościami
        /// </summary>
        /// <typeparam name="T">Typ properties</typeparam>
        /// <param name="table">Nazwa tabeli.</param>
        /// <param name="columnName">Nazwa kolumny.</param>
        /// <param name="columnType">Typ określony w <see cref="T:System.Data.DbType" /></param>
        /// <param name="comment">Komentarz kolumny.</param>
        /// <param name="properties">Obiekt o dynamicznie utworzonych właściwościach o nazwach użytych w ColumnsDefinition i wartościach w nich zawartych. Niektóre z nich używane mogą być do utworzenia ograniczeń jak: <i>unique</i> lub <i>notNull</i>.</param>
        void AddColumnToExistingTable<T>(string table, string columnName, DbType columnType, string comment, T properties) where T : class;
 
        /// <summary>
        /// Tworzy używany objekt bazodanowy. Przeważnie jest to procedura lub funkcja.
        /// </summary>
        /// <param name="name">Nazwa procedury lub funkcji.</param>
        /// <param name="version">Dla którha wersji opisany jest plik SQL obiektu.</param>
        void CreateDbObject(string name, string version);

        /// <summary>
        /// Tworzy tabelę wraz z jej definicją.
        /// </summary>
        /// <param name="table">Definicja tabeli.</param>
        void CreateTable(TableDefinition table);

        /// <summary>
        /// Usuwa kolumnę w istniejącej tabeli. Ogólnie nie jest wskazane używanie tej metody - lepszym podejściem będzie przywrócenie plików konfiguracyjnych dla zmapownaj klasy aby nie zawierały informacji o kolumnie która ma być usunięta. Aby ukryć ją z raportów można stworzyć widok dla raportów i jego prosto zmodyfikować kiedy bedzie wymagane. 
        /// </summary>
        /// <param name="tableName">Nazwa tabeli.</param>
        /// <param name="dropColumnName">Nazwa kolumny.</param>
        void DropColumn(string tableName, string dropColumnName);

        /// <summary>
        /// Usuwa index tabeli. Jeżeli taki index nie istnieje to zostanie zwrócony wyjątek. W celu uniknięcia takiego wyjątku sprawdź czy index istnieje metodą <see cref="M:Midetia.Server.Upgrader.Contract.IUpgradeTools.IndexExists(string, string)" /> lub użyj metody <see cref="Midetia.Server.Upgrader.Contract.IUpgradeTools.DropIndexIfExists(string, string)" />.
        /// <example>
        /// <para>Użycie:</para>
        /// <code>
        /// <![CDATA[
        /// upgradeTools.DropIndex("TransferAgentClassification", "ProductClassificationEntryId");
        /// ]]>
        /// </code>
        /// </example>
        /// </summary>
        /// <param name="tableName">Nazwa tebeli.</param>
        /// <param name="columnName">Nazwa kolumny indexu.</param>
        /// <seealso cref="M:Midetia.Server.Upgrader.Contract.IUpgradeTools.DropIndexIfExists(string, string)" />
        void DropIndex(string tableName, string columnName);

        /// <summary>
        /// Usuwa index tabeli jeżeli taki index istnieje.
        /// </summary>
        /// <param name="tableName">Nazwa tebeli.</param>
        /// <param name="columnName">Nazwa kolumny indexu.</param>
        /// <seealso cref="M:Midetia.Server.Upgrader.Contract.IUpgradeTools.DropIndex(string, string)" />
        void DropIndexIfExists(string tableName, string columnName);

        /// <summary>
        /// Zmiena nazwę kolumny istniejącej tabeli.
        /// </summary>
        /// <param name="tableName">Nazwa tabeli.</param>
        /// <param name="oldColumnName">Nazwa istniejącej kolumny.</param>
        /// <param name="newColumnName">Nowa nazwa kolumny.</param>
        void RenameColumn(string tableName, string oldColumnName, string newColumnName);

        /// <summary>
        /// Tworzy klucz obcy w istniejącej tabeli.
        /// </summary>
        /// <param name="table">Nazwa tabeli.</param>
        /// <param name="tableColumn">Nazwa kolumny tabeli.</param>
        /// <param name="referenceTable">Tabela do której odwołuje nowy klucz obcy.</param>
        /// <param name="referencedColumn">Kolumna tabeli do której odwołuje nowy klucz obcy.</param>
        /// <param name="cascadeDeleteEnabled">Czy kasowanie powinno być kaskadowe.</param>
        void AddForeignKey(string table, string tableColumn, string referenceTable, string referencedColumn, bool cascadeDeleteEnabled);

        /// <summary>
        /// Tworzy indexy dla kolumny w istniejącej tabeli. Nazwa indexu zostanie utworzona na wzorcu: "<i>pochodzenie(table)_kolumna(columnName)_idx</i>".
        /// </summary>
        /// <param name="tableName">Nazwa tabeli.</param>
        /// <param name="columnName">Nazwa kolumny.</param>
        void AddIndex(string tableName, string columnName);
        
        /// <summary>
        /// Tworzy indexy dla istniej1cej tabeli.
        /// </summary>
        /// <param name="tableName">Nazwa tabeli.</param>
        /// <param name="index">Obiekt indexu, jego nazwa oraz kolumny indexu.</param>
        void AddIndex(string tableName, Index index);

        /// <summary>
        /// Tworzy index dla kolumny jeżeli taki index jeszcze nie istnieje. Nazwa indexu zostanie utworzona na wzorcu: "<i>pochodzenie(table)_kolumna(columnName)_idx</i>". Przydatne w przypadku gdy tworzymy nowe indexy kolumn będących kluczami głównymi.
        /// </summary>
        /// <param name="tableName">Nazwa tabeli.</param>
        /// <param name="columnName">Nazwa kolumny.</param>
        void AddIndexIfNotExists(string tableName, string columnName);
        
        /// <summary>
        /// Tworzy unikalne ograniczenia na 1 lub wielu kolumnach w istniejącej tabeli.
        /// </summary>
        /// <param name="tableName">Nazwa tabeli.</param>
        /// <param name="columns">Nazwy kolumn używane w ograniczeniu unikalnym.</param>
        void AddUniqueConstraint(string tableName, params string[] columns);
        
        /// <summary>
        /// Tworzy definicję tabeli.
        /// </summary>
        /// <param name="tableName">Nazwa tabeli.</param>
        /// <param name="tableComment">Komentarz tabeli.</param>
        /// <returns>Obiekt <see cref="T:Midetia.Server.Upgrader.Contract.TableDefinition" /></returns>
        TableDefinition CreateTableDefinition(string tableName, string tableComment);

        /// <summary>
        /// Zwraca wynik zapytania jako <see cref="T:System.Int32" />.
        /// <example>
        /// <para>Użycie</para>
        /// <code>
        /// <![CDATA[
        /// int i = tools.ExecuteScalar("select FullCommision from [AccountingFund] where AccountingFundId = 18103");
        /// ]]>
        /// </code>
        /// </example>
        /// </summary>
        /// <param name="query">Zapytanie.</param>
        /// <returns>Wynik zapytania jako <see cref="T:System.Int32" />.</returns>
        int ExecuteScalar(string query);
        
        /// <summary>
        /// Wykonuje 1 lub więcej wyrażeń sql.
        /// </summary>
        /// <param name="sql">Wyrażenia SQL.</param>
        /// <example>
        /// <para>Użycie:</para>
        /// <code>
        /// <![CDATA[
        /// upgradeTools.ExecuteSql("ALTER TABLE [PackageTransferModel] ADD CONSTRAINT [ISIN_PackModelUnique] UNIQUE  NONCLUSTERED ([ISIN], [FundType])", "insert into ExpectedMigrations(ReleasedVersion, Version) values ('1221','1221.0')");
        /// ]]>
        /// </code>
        /// </example>
        void ExecuteSql(params string[] sql);

        /// <summary>
        /// Wykonywuje zapytanie zwracając listę tablic obiektów.
        /// </summary>
        /// <param name="sqlQuery">Zapytanie.</param>
        /// <returns><see cref="T:System.Collections.Generic.IList" /> <array>obiekt[]</array>>.</returns>
        /// <remarks>Gdyż SqlType używany do obiektu <see cref="T:NHibernate.DbType" /> jest tylko wewnętrzną klasą NHibernate nie istnieje żaden inny wrapper nad typami SqlType i DbType.
        /// Tymczasowym rozwiązaniem jest użycie metody w taki sposób żeby zwracany jest list object's arrays i typowane je samodzielnie do typów sql. 
        /// Przykładowe użycie:
        /// 
        /// <example>
        /// <code>
        /// var result = tools.ExecuteQuery("select id, entryDate from dbo.mytable");
        /// foreach (object[] res in result)
        /// {
        ///    int id = Convert.ToInt32(res[0]);
        ///    Console.WriteLine("entryDate: {0}", Convert.ToDateTime(res[1]));
        /// }
        /// </code>
        /// </example>
        /// </remarks>
        IList<object[]> ExecuteQuery(string sqlQuery);

        /// <summary>
        /// Wykonuje procedurę lub funkcję. Procedura lub funkcja powinna zwracać wynik jako skalar.
        /// </summary>
        /// <param name="procedureName">Nazwa procedury.</param>
        /// <param name="parameters">Parametry procedury lub funkcji. Należy je umieszczać w tej samej kolejności jaka istnieje w procedurze.</param>
        /// <returns>Obiekt wprowadzony jako wynik zapytania tzn. gdy wynikiem jest obiekt typu <see cref="T:System.Int32" /> to ten obiekt zostanie zwrócony gdy wynik będzie był typu <see cref="T:System.DateTime" /> to ta instancja zwrócona zostanie itp.</returns>
        object ExecuteFunction(string procedureName, params object[] parameters);

        /// <summary>
        /// Wstawia dane do istniejącej tabeli.
        /// </summary>
        /// <param name="table">Nazwa tabeli.</param>
        /// <param name="data">Obiekt zawierający właściwości odpowiadające kolumnom tabeli do której mają bandź wstawione dane.</param>
        void Insert(string table, object data);

        /// <summary>
        /// Modyfikuje dane w istniejącej tabeli.
        /// </summary>
        /// <param name="table">Nazwa tablei.</param>
        /// <param name="data">Obiekt zawierający właściwości odpowiadające kolumnom tabeli w której mają bandź zmodyfikowane dane.</param>
        /// <param name="whereConition">Warunki używane do modyfikacji danych - tylko dla tych które je spełniają.</param>
        void Update(string table, object data, string whereConition = null);

        /// <summary>
        /// Sprawdza czy tabela istnieje.
        /// </summary>
        /// <param name="tableName">Nazwa tabeli.</param>
        /// <returns>True jeżeli tabela istnieje w przeciwnym razie false.</returns>
        bool TableExists(string tableName);

        /// <summary>
        /// Sprawdza czy inedex istnieje w tabeli.
        /// </summary>
        /// <param name="tableName">Nazwa tabeli.</param>
        /// <param name="columnName">Kolumna indexu.</param>
        /// <returns>True jeżeli index istnieje w przeciwnym razie false.</returns>
        bool IndexExists(string tableName, string columnName);

        /// <summary>
        /// Sprawdza czy index istnieje przez jego nazwę.
        /// </summary>
        /// <param name="indexName">Nazwa indexu.</param>
        /// <returns>True jeżeli index istnieje w przeciwnym razie false.</returns>
        bool IndexExists(string indexName);

        /// <summary>
        /// Sprawdza czy kolumna istnieje w tabeli.
        /// </summary>
        /// <param name="tableName">Nazwa tabeli.</param>
        /// <param name="columnName">Nazwa kolumny.</param>
        /// <returns>True jeżeli kolumna istnieje w tabeli w przeciwnym razie false.</returns>
        bool ColumnExistsInTable(string tableName, string columnName);

        /// <summary>
        /// Sprawdza czy wiersz o określonej wartości projestuje w istniejącej tabeli.
        /// </summary>
        /// <param name="tableName">Nazwa tabeli.</param>
        /// <param name="columnName">Nazwa kolumny.</param>
        /// <param name="columnValue">Wartość kolumny.</param>
        /// <returns>True jeżeli wiersz istnieje w przeciwnym razie false.</returns>
        bool RowExistsInTable(string tableName, string columnName, object columnValue);

        /// <summary>
        /// Sprawdza czy wiersz z określoną wartością projestuje w istniejącej tabeli.
        /// </summary>
        /// <param name="tableName">Nazwa tabeli.</param>
        /// <param name="columnName">Nazwa kolumny.</param>
        /// <param name="columnValue">Wartość kolumny.</param>
        /// <param name="secondColumnName">Nazwa drugiej kolumny.</param>
        /// <param name="secondCoulmnValue">Wartość drugiej kolumny.</param>
        /// <returns>True jeżeli wiersz istnieje w przeciwnym razie false.</returns>
        bool RowExistsInTable(string tableName, string columnName, int columnValue, string secondColumnName, int secondCoulmnValue);
 
        /// <summary>
        /// Klasa <see cref="T:NHibernate.Dialect" /> używana do stworzenia lub zmodyfikowania bazy danych.
        /// </summary>
        Dialect Dialect
        {
            get;
        }
    }
}
