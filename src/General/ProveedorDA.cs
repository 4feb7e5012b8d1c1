/*
 * Reads and saves supplier records through two stored procedures on the general SQL Server
 * connection, using Dapper. Queries bind the entity's filter fields as parameters. Guardar binds
 * its save fields with per-field directions, runs the save procedure and writes output values back
 * into the entity it returns. Every method opens and disposes its own UnitOfWork, so no
 * transaction spans calls.
 */
using Core.Data.Connection;
using Core.Entities.Enums;
using Core.Entities.Model.General;
using Dapper;
using System.Collections.Generic;
using System.Data;

namespace Core.Data.Context.General
{
    public class ProveedorDA<T> where T : ProveedorBE
    {
        #region Procedimientos Almacenados Catálogo
        /// <summary>
        /// Links the Seleccionar and Guardar keys to their procedures. An unlisted key throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, string> Procedimientos { get; set; }
        public ProveedorDA()
        {
            Procedimientos = new Dictionary<string, string>()
            {
                { "Seleccionar", "usp_Finanzas_Proveedor_Seleccionar" },
                { "Guardar", "usp_Finanzas_Proveedor_Guardar" }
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
            // Names come from the filter-field list and values from the entity's indexer. An empty
            // list sends no parameters.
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
                // First row or null, with a 7200-second timeout.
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
                // Buffering reads every row before the using block disposes the connection.
                Lista.AddRange(oUnitOfWork.Connection.Query<T>(Procedimientos["Seleccionar"],
                    ParametrosBusqueda(Entidad), transaction: null, buffered: true, commandTimeout: 7200, commandType: CommandType.StoredProcedure));
            }
            return Lista;
        }

        /// <summary>
        /// Guardar los datos del registro.
        /// </summary>
        /// <returns>Entidad base.</returns>
        public T Guardar(T Entidad)
        {
            DynamicParameters Parametros = new DynamicParameters();
            using (UnitOfWork oUnitOfWork = new UnitOfWork(ConnectionType.SQLServerGeneral))
            {
                Dictionary<string, int> diccionario = Entidad.GetSaveFields();
                List<string> lstOutput = Entidad.GetInputOutputFields();

                // The integer value is cast to ParameterDirection, for example 1 Input, 2 Output
                // and 3 InputOutput.
                diccionario.ForEach(e => Parametros.Add(e.Key, Entidad[e.Key], null, (ParameterDirection)e.Value));

                oUnitOfWork.Connection.Execute(Procedimientos["Guardar"], Parametros, commandTimeout: 7200, commandType: CommandType.StoredProcedure);
                // Must run after Execute, since output values are only set then. Each listed name
                // must also be a save field, as it is read from the same parameters, and the same
                // entity instance is updated and returned.
                lstOutput.ForEach(e => Entidad[e] = Parametros.Get<dynamic>(e));
            }
            return Entidad;
        }
        #endregion
    }
}
