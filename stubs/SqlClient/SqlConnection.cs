// Stand-in for System.Data.SqlClient, not the real provider: no SQL Server can be had on this machine, so
// SqlConnection hands every call on to PostgreSQL through Npgsql. Stored procedures run there as functions,
// called as SELECT * FROM name(named arguments), so that they return rows as a SQL Server procedure does.
namespace System.Data.SqlClient
{
    using System.Data.Common;
    using Npgsql;

    /// <summary>
    /// Builds a SQL Server connection string from the members UnitOfWork sets.
    /// </summary>
    public sealed class SqlConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string ApplicationName { get => Valor("Application Name"); set => this["Application Name"] = value; }
        public string DataSource { get => Valor("Data Source"); set => this["Data Source"] = value; }
        public string InitialCatalog { get => Valor("Initial Catalog"); set => this["Initial Catalog"] = value; }
        public string UserID { get => Valor("User ID"); set => this["User ID"] = value; }
        public string Password { get => Valor("Password"); set => this["Password"] = value; }

        private string Valor(string clave) => TryGetValue(clave, out object valor) ? (string)valor : null;
    }

    /// <summary>
    /// A SQL Server connection that runs on PostgreSQL: Host = DataSource, Database = InitialCatalog.
    /// </summary>
    public sealed class SqlConnection : DbConnection
    {
        private readonly NpgsqlConnection conexion = new NpgsqlConnection();
        private string cadena;

        static SqlConnection()
        {
            AppContext.SetSwitch("Npgsql.EnableStoredProcedureCompatMode", true);
        }

        public SqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get => cadena;
            set
            {
                var sql = new SqlConnectionStringBuilder { ConnectionString = value };
                conexion.ConnectionString = new NpgsqlConnectionStringBuilder
                {
                    Host = sql.DataSource,
                    Database = sql.InitialCatalog,
                    Username = sql.UserID,
                    Password = sql.Password,
                    ApplicationName = sql.ApplicationName,
                }.ConnectionString;
                cadena = value;
            }
        }

        public override string Database => conexion.Database;
        public override string DataSource => conexion.DataSource;
        public override string ServerVersion => conexion.ServerVersion;
        public override ConnectionState State => conexion.State;

        public override void ChangeDatabase(string databaseName) => conexion.ChangeDatabase(databaseName);
        public override void Open() => conexion.Open();
        public override void Close() => conexion.Close();
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => conexion.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => conexion.CreateCommand();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                conexion.Dispose();
            base.Dispose(disposing);
        }
    }
}
