// Stand-in for Devart dotConnect for Oracle (Devart.Data.Oracle, not served by NuGet): OracleConnection
// handing on to Npgsql; a PostgreSQL database plays the Oracle server.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Devart.Data.Oracle
{
    /// <summary>Session settings of a connection (only the language is kept).</summary>
    public class OracleGlobalization
    {
        public string Language { get; set; }
    }

    public class OracleConnection : DbConnection
    {
        private string connectionString = "";
        private OracleGlobalization sessionInfo = new OracleGlobalization { Language = "AMERICAN" };

        internal NpgsqlConnection Inner { get; } = new NpgsqlConnection();

        /// <summary>Oracle client modes; they have no meaning for the PostgreSQL connection.</summary>
        public bool Direct { get; set; }
        public bool Unicode { get; set; }

        /// <summary>Devart keys (Data Source, Port, SID or Service Name, User ID, Password, ...) mapped onto Npgsql's.</summary>
        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? ""; Inner.ConnectionString = ToNpgsql(connectionString); }
        }

        private static string ToNpgsql(string devart)
        {
            var source = new DbConnectionStringBuilder { ConnectionString = devart };
            var target = new NpgsqlConnectionStringBuilder();
            foreach (string key in source.Keys)
            {
                var value = Convert.ToString(source[key]);
                switch (key.Replace(" ", "").ToLowerInvariant())
                {
                    case "datasource": case "server": case "host": target.Host = value; break;
                    case "port": target.Port = int.Parse(value); break;
                    case "sid": case "servicename": case "database": target.Database = value; break;
                    case "userid": case "user": case "username": case "uid": target.Username = value; break;
                    case "password": case "pwd": target.Password = value; break;
                    case "persistsecurityinfo": target.PersistSecurityInfo = bool.Parse(value); break;
                    case "pooling": target.Pooling = bool.Parse(value); break;
                    case "minpoolsize": target.MinPoolSize = int.Parse(value); break;
                    case "maxpoolsize": target.MaxPoolSize = int.Parse(value); break;
                    case "connectiontimeout": target.Timeout = int.Parse(value); break;
                    // Direct, Unicode, Home, ... concern an Oracle client only.
                }
            }
            return target.ConnectionString;
        }

        public override string Database => Inner.Database;
        public override string DataSource => Inner.Host;
        /// <summary>
        /// ServerVersion and DataSource report the PostgreSQL server's version and host, not the
        /// Oracle version string and data source that dotConnect returns.
        /// </summary>
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;

        public override void ChangeDatabase(string databaseName) => OracleException.Wrap(() => Inner.ChangeDatabase(databaseName), true);

        public override void Open()
        {
            OracleException.Wrap(() => Inner.Open(), true);
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        public override void Close()
        {
            if (Inner.State == ConnectionState.Closed) return;
            Inner.Close();
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }

        public OracleGlobalization GetSessionInfo() => new OracleGlobalization { Language = sessionInfo.Language };

        /// <summary>
        /// Session info lives only in this object and starts as AMERICAN. Only the language is
        /// copied and nothing reaches the database session, whereas dotConnect applies these
        /// settings to the open session.
        /// </summary>
        public void SetSessionInfo(OracleGlobalization info) => sessionInfo = new OracleGlobalization { Language = info.Language };

        public static void ClearAllPools() => NpgsqlConnection.ClearAllPools();

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) =>
            new OracleTransaction(this, OracleException.Wrap(() => Inner.BeginTransaction(isolationLevel), false));

        public new OracleCommand CreateCommand() => new OracleCommand { Connection = this };

        protected override DbCommand CreateDbCommand() => CreateCommand();
    }

    public class OracleTransaction : DbTransaction
    {
        private readonly OracleConnection connection;
        private readonly NpgsqlTransaction inner;

        internal OracleTransaction(OracleConnection connection, NpgsqlTransaction inner)
        {
            this.connection = connection;
            this.inner = inner;
        }

        protected override DbConnection DbConnection => connection;
        public override IsolationLevel IsolationLevel => inner.IsolationLevel;
        public override void Commit() => OracleException.Wrap(() => inner.Commit(), false);
        public override void Rollback() => OracleException.Wrap(() => inner.Rollback(), false);

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
