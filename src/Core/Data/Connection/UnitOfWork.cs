/*
 * Opens one database connection per instance and manages an optional transaction on it. The
 * constructor reads a JSON configuration file into ConnectionEnviroment, builds a SQL Server,
 * MySQL or SQL Server Compact connection string from it, and opens the connection at once. Callers
 * call Begin, work through Connection and Transaction, then call Commit or Rollback, each of which
 * disposes and clears the transaction. Dispose releases any remaining transaction and then the
 * connection.
 */
namespace Core.Data.Connection
{

    using Core.Entities.Interfaces;
    using MySqlConnector;
    using Newtonsoft.Json;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Data.SqlServerCe;
    using System.IO;
    
    using Model = Core.Entities.Model;
    using Enums = Core.Entities.Enums;
    using Core.Extensions;

    public sealed class UnitOfWork : IUnitOfWork, IDisposable
    {
        public IDbConnection ConnPredeterminada { get; set; }
        public Guid Id { get; }

        public IDbConnection Connection { get; } = null;
        public IDbTransaction Transaction { get; private set; } = null;
        public UnitOfWork(Enums.ConnectionType connectionType = Enums.ConnectionType.SQLServer)
        {
            Id = Guid.NewGuid();
            var jsonConfiguracion = File.ReadAllText(Model.Configuracion.AppCore.MyConfigurationFile);
            ConnectionEnviroment connectionEnviroment = JsonConvert.DeserializeObject<ConnectionEnviroment>(jsonConfiguracion);
            // Any connection type other than these three leaves Connection null, so the Open call
            // below throws a NullReferenceException.
            if (connectionType == Enums.ConnectionType.SQLServer)
                Connection = new SqlConnection(CadenaConexionSqlServer(connectionEnviroment));
            else if (connectionType == Enums.ConnectionType.MySQL)
                Connection = new MySqlConnection(CadenaConexionMysql(connectionEnviroment));
            else if (connectionType == Enums.ConnectionType.ExternalDatabase)
                Connection = new SqlCeConnection(CadenaConexionSqlServerCe());

            // Because the connection opens here, constructing the object can already fail on a
            // missing configuration file or an unreachable server.
            Connection.Open();
        }

        private string CadenaConexionSqlServer(ConnectionEnviroment connectionEnviroment)
        {
            var connectionString = new SqlConnectionStringBuilder
            {
                ApplicationName = connectionEnviroment.ApplicationName,
                DataSource = connectionEnviroment.DataSource,
                InitialCatalog = connectionEnviroment.InitialCatalog,
                UserID = connectionEnviroment.UserID.Desencriptar(),
                Password = connectionEnviroment.Password.Desencriptar(),
            };

            return connectionString.ConnectionString;
        }

        private string CadenaConexionMysql(ConnectionEnviroment connectionEnviroment)
        {
            var connectionString = new MySqlConnectionStringBuilder
            {
                Server = "aws.connect.psdb.cloud",
                Database = "residenza",
                UserID = connectionEnviroment.ClientID.Desencriptar(),
                Password = connectionEnviroment.ClientAccess.Desencriptar(),
                SslMode = MySqlSslMode.VerifyFull
            };

            return connectionString.ConnectionString;
        }
        private string CadenaConexionSqlServerCe()
        {
            // The path joins the ExternalDB folder with a fixed database file name.
            return $"Data Source = {Model.Configuracion.AppCore.ExternalDB}\\dbFraccionamiento.sdf; Password=PLACEHOLDER_PASSWORD";
        }

        public void Begin()
        {
            this.Transaction = Connection.BeginTransaction();
        }

        public void Commit()
        {
            // Begin must have been called first; otherwise Transaction is null and this line
            // throws.
            this.Transaction.Commit();
            this.LiberarTransaccion();
        }
        public void Dispose()
        {
            // This ends the session: its transaction, then its connection, which would otherwise stay
            // open and hold one of the server's connections.
            this.LiberarTransaccion();
            this.Connection.Dispose();
        }

        private void LiberarTransaccion()
        {
            // The null check lets Dispose run safely after Commit or Rollback has already cleared
            // the transaction.
            if (this.Transaction != null)
                this.Transaction.Dispose();

            this.Transaction = null;
        }

        public void Rollback()
        {
            this.Transaction.Rollback();
            this.LiberarTransaccion();
        }
    }
}
