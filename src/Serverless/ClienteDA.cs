using Core.Data.Connection;
using Core.Entities.Enums;
using Core.Entities.Model.Serverless;
using Dapper;
using System.Data;

namespace Core.Data.Context.Serverless
{
    /// <summary>
    /// Data access for a single customer row, read through the Reader connection and not through a
    /// stored procedure.
    /// </summary>
    public class ClienteDA<T> where T : ClienteBE
    {
        #region Métodos de Conexión
        /// <summary>
        /// Parámetros de búsqueda.
        /// </summary>
        /// <returns>Parámetros para búsqueda.</returns>
        private DynamicParameters ParametrosBusqueda(T Entidad)
        {
            DynamicParameters Parametros = new DynamicParameters();
            Parametros.Add("@Clie_Id", Entidad.Clie_Id);
            return Parametros;
        }

        /// <summary>
        /// Obtiene un registro de la base de datos según la llave primaria.
        /// </summary>
        /// <returns>Registro del tipo de dat seleccionado.</returns>
        public T ObtenerRegistroBD(T Entidad)
        {
            using (UnitOfWork oUnitOfWork = new UnitOfWork(ConnectionType.Reader))
            {
                // The server clock comes back in Clie_FechaServidor on every row, so callers
                // compare times against the database server instead of the local machine. Returns
                // null when no row matches the id.
                return oUnitOfWork.Connection.QueryFirstOrDefault<T>(
                   "SELECT *, CURRENT_TIMESTAMP AS Clie_FechaServidor FROM Cliente WHERE Clie_Id = @Clie_Id", ParametrosBusqueda(Entidad), commandTimeout: 7200, commandType: CommandType.Text);
            }
        }
        #endregion Métodos de Conexión
    }
}
