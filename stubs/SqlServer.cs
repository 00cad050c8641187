// Stand-in for SQL Server, which can't run here: runs the given T-SQL on SQLite through Mono.Data.Sqlite.
// The database file is attached again as the schemas inv, cli and dbo; WITH (NOLOCK) hints are dropped.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;

namespace Stubs
{
    public class SqlServerFactory : DbProviderFactory
    {
        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        /// <summary>
        /// Each connection wraps a new connection from the Mono.Data.Sqlite provider, which must be
        /// registered; the real SqlClientFactory returns a SqlConnection.
        /// </summary>
        public override DbConnection CreateConnection() => new SqlServerConnection(DbProviderFactories.GetFactory("Mono.Data.Sqlite").CreateConnection());
    }

    public class SqlServerConnection : DbConnection
    {
        readonly DbConnection sqlite;

        public SqlServerConnection(DbConnection sqlite)
        {
            this.sqlite = sqlite;
        }

        public override string ConnectionString { get => sqlite.ConnectionString; set => sqlite.ConnectionString = value; }
        public override string Database => sqlite.Database;
        public override string DataSource => sqlite.DataSource;
        public override string ServerVersion => sqlite.ServerVersion;
        public override ConnectionState State => sqlite.State;
        public override void ChangeDatabase(string databaseName) => sqlite.ChangeDatabase(databaseName);
        public override void Close() => sqlite.Close();
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => sqlite.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => new SqlServerCommand(sqlite.CreateCommand(), this);

        public override void Open()
        {
            sqlite.Open();
            foreach (string esquema in new[] { "inv", "cli", "dbo" })
            {
                using (DbCommand comando = sqlite.CreateCommand())
                {
                    // Unlike SqlConnection.Open, which only opens, each Open here also runs three
                    // ATTACH commands before returning.
                    comando.CommandText = "ATTACH (SELECT file FROM pragma_database_list WHERE name = 'main') AS " + esquema;
                    comando.ExecuteNonQuery();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                sqlite.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public class SqlServerCommand : DbCommand
    {
        readonly DbCommand sqlite;

        public SqlServerCommand(DbCommand sqlite, DbConnection connection)
        {
            this.sqlite = sqlite;
            DbConnection = connection;
        }

        public override string CommandText
        {
            // Reading CommandText back gives the text with the NOLOCK hints removed, not the text
            // that was set, unlike SqlCommand.
            get => sqlite.CommandText;
            set => sqlite.CommandText = Regex.Replace(value, @"WITH\s*\(\s*NOLOCK\s*\)", "", RegexOptions.IgnoreCase);
        }

        public override int CommandTimeout { get => sqlite.CommandTimeout; set => sqlite.CommandTimeout = value; }
        public override CommandType CommandType { get => sqlite.CommandType; set => sqlite.CommandType = value; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get => sqlite.UpdatedRowSource; set => sqlite.UpdatedRowSource = value; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection => sqlite.Parameters;
        protected override DbTransaction DbTransaction { get => sqlite.Transaction; set => sqlite.Transaction = value; }
        public override void Cancel() => sqlite.Cancel();
        protected override DbParameter CreateDbParameter() => sqlite.CreateParameter();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => sqlite.ExecuteReader(behavior);
        public override int ExecuteNonQuery() => sqlite.ExecuteNonQuery();
        public override object ExecuteScalar() => sqlite.ExecuteScalar();
        public override void Prepare() => sqlite.Prepare();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                sqlite.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
