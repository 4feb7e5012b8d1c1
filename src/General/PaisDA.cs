/*
 * Reads country records through one stored procedure on the general SQL Server connection, using
 * Dapper, with no save method. ParametrosBusqueda turns the entity's filter fields into parameters
 * for both the single-row and list queries. Each query opens its own UnitOfWork.
 */
using Core.Data.Connection;
using Core.Entities.Enums;
using Core.Entities.Model.General;
using Dapper;
using System.Collections.Generic;
using System.Data;

namespace Core.Data.Context.General
{
    public class PaisDA<T> where T : PaisBE
    {
        #region Procedimientos Almacenados Catálogo
        /// <summary>
        /// Contains only the Seleccionar procedure, so indexing with any other key throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, string> Procedimientos { get; set; }
        public PaisDA()
        {
            Procedimientos = new Dictionary<string, string>()
            {
                { "Seleccionar", "usp_General_Pais_Seleccionar" }
            };
        }
        #endregion

        #region Métodos de Conexión
        /// <summary>
        /// Parámetros de búsqueda.
        /// </summary>
        /// <returns>Parámetros para búsqueda.</returns>
        private DynamicParameters ParametrosBusqueda(T Entidad)
        {
            DynamicParameters Parametros = new DynamicParameters();
            List<string> lstFiltros = Entidad.GetFiterFields();
            // Every filter name is sent with the value the entity's indexer returns for it. No
            // filters means no parameters.
            lstFiltros.ForEach(e => Parametros.Add(e, Entidad[e]));
            return Parametros;
        }

        /// <summary>
        /// Obtiene un registro de la base de datos según la llave primaria.
        /// </summary>
        /// <returns>Registro del tipo de dat seleccionado.</returns>
        public T ObtenerRegistroBD(T Entidad)
        {
            using (UnitOfWork oUnitOfWork = new UnitOfWork(ConnectionType.SQLServerGeneral))
            {
                // Returns the first row as T, or null when nothing matches, with a 7200-second
                // timeout.
                return oUnitOfWork.Connection.QueryFirstOrDefault<T>(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandTimeout: 7200, commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Selecciona uno o varios registros.
        /// </summary>
        /// <returns>Lista del tipo de registro indicado.</returns>
        public List<T> SeleccionarBD(T Entidad)
        {
            List<T> Lista = new List<T>();
            using (UnitOfWork oUnitOfWork = new UnitOfWork(ConnectionType.SQLServerGeneral))
            {
                // Buffered so every row is materialized before the connection closes. An empty
                // result gives an empty list.
                Lista.AddRange(oUnitOfWork.Connection.Query<T>(Procedimientos["Seleccionar"],
                    ParametrosBusqueda(Entidad), transaction: null, buffered: true, commandTimeout: 7200, commandType: CommandType.StoredProcedure));
            }
            return Lista;
        }
        #endregion
    }
}
