// Stand-in for System.Data.SqlServerCe, not the real provider: SQL Server Compact runs on Windows alone and is
// not served here, so SqlCeConnection hands every call on to SQLite, on the file that the connection string's
// Data Source names, with \ read as the folder separator. SQLite keeps no password, so none is asked for.
namespace System.Data.SqlServerCe
{
    using System.Data.Common;
    using Microsoft.Data.Sqlite;

    /// <summary>
    /// A SQL Server Compact connection that runs on a SQLite file.
    /// </summary>
    public sealed class SqlCeConnection : DbConnection
    {
        private readonly SqliteConnection conexion = new SqliteConnection();
        private string cadena;

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get => cadena;
            set
            {
                var ce = new DbConnectionStringBuilder { ConnectionString = value };
                string archivo = ((string)ce["Data Source"]).Replace('\\', '/');
                conexion.ConnectionString = new SqliteConnectionStringBuilder { DataSource = archivo }.ConnectionString;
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
