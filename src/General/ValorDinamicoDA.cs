/*
 * Fetches one generated value by running one of two inline SQL queries on the general SQL Server
 * connection, chosen by the entity's name.
 */
using Core.Data.Connection;
using Core.Entities.Enums;
using Core.Entities.Model.General;
using Dapper;
using System.Collections.Generic;
using System.Data;

namespace Core.Data.Context.General
{
    public class ValorDinamicoDA<T> where T : ValorDinamicoBE
    {
        #region Procedimientos Almacenados Catálogo
        private Dictionary<string, string> Procedimientos { get; set; }
        public ValorDinamicoDA()
        {
            // Both queries alias their column ValoDina_Valor so Dapper maps it onto that property.
            // The second prepends 'OC-' to the same function call.
            Procedimientos = new Dictionary<string, string>()
            {
                { "GeneraCodigo", "SELECT dbo.GeneraCodigoActivo(NEWID(),RAND()) ValoDina_Valor" },
                { "GeneraFolioOC", "SELECT 'OC-' + dbo.GeneraCodigoActivo(NEWID(),RAND()) ValoDina_Valor" }
            };
        }
        #endregion

        #region Métodos de Conexión
        /// <summary>
        /// Obtiene un registro de la base de datos según la llave primaria.
        /// </summary>
        /// <returns>Registro del tipo de dat seleccionado.</returns>
        public T ObtenerRegistroBD(T Entidad)
        {
            using (UnitOfWork oUnitOfWork = new UnitOfWork(ConnectionType.SQLServerGeneral))
            {
                // The entity only picks the query key. An unlisted name throws
                // KeyNotFoundException, and no parameters are sent.
                return oUnitOfWork.Connection.QueryFirstOrDefault<T>(Procedimientos[Entidad.ValoDina_Nombre], null, commandTimeout: 7200, commandType: CommandType.Text);
            }
        }
        #endregion
    }
}
