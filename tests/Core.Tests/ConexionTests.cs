/*
 * Opens UnitOfWork sessions directly and runs raw SQL through Dapper's connection extensions, then
 * checks what the DA layer and later sessions see of it. Each session is disposed before the next
 * step, so later reads go through new connections.
 */
namespace Core.Tests
{
    using System;
    using System.Data;
    using System.IO;
    using Core.Data.Connection;
    using Core.Data.Context.Serverless;
    using Core.Entities.Enums;
    using Core.Entities.Model.Configuracion;
    using Core.Entities.Model.Serverless;
    using Dapper;
    using Xunit;

    [Collection("BaseDatos")]
    public class ConexionTests
    {
        [Fact]
        public void ClienteSeLeePorIdConLaHoraDelServidor()
        {
            int ana, beto;
            DateTime hora;
            // LAST_INSERT_ID is per connection, so both inserts and the clock read share this one
            // session.
            using (var uow = new UnitOfWork(ConnectionType.MySQL))
            {
                ana = uow.Connection.ExecuteScalar<int>("INSERT INTO Cliente (Clie_Nombre) VALUES ('Ana'); SELECT LAST_INSERT_ID();");
                beto = uow.Connection.ExecuteScalar<int>("INSERT INTO Cliente (Clie_Nombre) VALUES ('Beto'); SELECT LAST_INSERT_ID();");
                hora = uow.Connection.ExecuteScalar<DateTime>("SELECT CURRENT_TIMESTAMP");
            }
            var da = new ClienteDA<ClienteBE>();

            var cliente = da.ObtenerRegistroBD(new ClienteBE { Clie_Id = ana });
            Assert.Equal("Ana", cliente.Clie_Nombre);
            // The server time is read before the DA call, so the client's Clie_FechaServidor is
            // expected to fall between it and one minute later.
            Assert.InRange(cliente.Clie_FechaServidor, hora, hora.AddMinutes(1));
            Assert.Equal("Beto", da.ObtenerRegistroBD(new ClienteBE { Clie_Id = beto }).Clie_Nombre);
            // A missing id gives null rather than an exception.
            Assert.Null(da.ObtenerRegistroBD(new ClienteBE { Clie_Id = -1 }));
        }

        [Fact]
        public void MySqlSeAbrePorTls()
        {
            using (var uow = new UnitOfWork(ConnectionType.MySQL))
            {
                Assert.NotEmpty(uow.Connection.QuerySingle<string>("SELECT VARIABLE_VALUE FROM information_schema.SESSION_STATUS WHERE VARIABLE_NAME = 'Ssl_cipher'"));
            }
        }

        [Fact]
        public void BaseExternaGuardaEntreSesionesEnSuArchivo()
        {
            // A fresh temporary folder, so the file starts absent and the later File.Exists proves
            // that this test created it.
            AppCore.ExternalDB = Directory.CreateTempSubdirectory().FullName;
            using (var uow = new UnitOfWork(ConnectionType.ExternalDatabase))
            {
                uow.Connection.Execute("CREATE TABLE Lote (Lote_Id int, Lote_Nombre text)");
                uow.Connection.Execute("INSERT INTO Lote VALUES (1, 'Lote 1'), (2, 'Lote 2')");
            }
            using (var uow = new UnitOfWork(ConnectionType.ExternalDatabase))
            {
                Assert.Equal(new[] { "Lote 1", "Lote 2" }, uow.Connection.Query<string>("SELECT Lote_Nombre FROM Lote ORDER BY Lote_Id"));
            }
            // The test expects this fixed file name inside AppCore.ExternalDB.
            Assert.True(File.Exists(Path.Combine(AppCore.ExternalDB, "dbFraccionamiento.sdf")));
        }

        [Fact]
        public void UnitOfWorkCierraSuConexionAlTerminar()
        {
            // No connection type is given. The test only needs the connection to end Closed after
            // Dispose, and it still reads Connection afterwards.
            var uow = new UnitOfWork();
            uow.Dispose();
            Assert.Equal(ConnectionState.Closed, uow.Connection.State);
        }
    }
}
