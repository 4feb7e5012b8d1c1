/*
 * Reads and saves category records through two stored procedures, whose names the methods look up
 * by key in a dictionary filled by the constructor. Both read methods build the same parameters
 * from the entity's filter fields plus the current system id. One returns the first row and the
 * other returns all rows. Saving sends the entity's save fields, each with its own direction, and
 * copies the output values back into the same entity, which it then returns. Each call opens its
 * own UnitOfWork and disposes it when the using block ends.
 */
using Core.Data.Connection;
using Core.Entities.Model.Autentificacion;
using Core.Entities.Model.Configuracion;
using Dapper;
using System.Collections.Generic;
using System.Data;

namespace Core.Data.Context.Autentificacion
{
    /// <summary>
    /// CategoriaDA
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CategoriaDA<T> where T : CategoriaBE
    {
        #region Propiedades

        /// <summary>
        /// Procedimientos
        /// </summary>
        private Dictionary<string, string> Procedimientos { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// CategoriaDA
        /// </summary>
        public CategoriaDA()
        {
            // The methods index this dictionary with these keys. A key missing here throws
            // KeyNotFoundException when the method is called, not at construction.
            Procedimientos = new Dictionary<string, string>()
            {
                 { "Seleccionar", "usp_Autentificacion_Categoria_Seleccionar" },
                 { "Guardar", "usp_Autentificacion_Categoria_Guardar"}
            };
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Parámetros de busqueda
        /// </summary>
        /// <returns></returns>
        private DynamicParameters ParametrosBusqueda(T Entidad)
        {
            DynamicParameters Parametros = new DynamicParameters();
            // Each filter field name becomes a parameter, and its value is read through the
            // entity's indexer.
            Entidad.GetFiterFields().ForEach(e => Parametros.Add(e, Entidad[e]));
            // This is added last, so in Dapper's DynamicParameters it replaces any filter field
            // that is also named Sist_Id.
            Parametros.Add("Sist_Id", AppCore.Sistema);
            return Parametros;
        }

        /// <summary>
        /// Obtiene un registro de la base de datos
        /// </summary>
        /// <param name="Entidad">Entidad</param>
        /// <returns></returns>
        public T ObtenerRegistroBD(T Entidad)
        {
            using (var uow = new UnitOfWork())
            {
                // Returns null when the procedure yields no rows. The timeout of 7200 is in
                // seconds, which is two hours.
                return uow.Connection.QueryFirstOrDefault<T>(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandTimeout: 7200, commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Tabla de la base de datos
        /// </summary>
        public List<T> SeleccionarBD(T Entidad)
        {
            // The list is created here, so a query with no rows returns an empty list rather than
            // null.
            List<T> Lista = new List<T>();

            using (var uow = new UnitOfWork())
            {
                Lista.AddRange(uow.Connection.Query<T>(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandTimeout: 7200, commandType: CommandType.StoredProcedure));
            }

            return Lista;
        }

        /// <summary>
        /// Guardar
        /// </summary>
        /// <returns></returns>
        public T Guardar(T Entidad)
        {
            DynamicParameters Parametros = new DynamicParameters();

            using (var uow = new UnitOfWork())
            {
                Dictionary<string, int> CamposBD = Entidad.GetSaveFields();
                List<string> CamposSalida = Entidad.GetInputOutputFields();

                // Each dictionary value is cast to ParameterDirection: 1 is input only, 2 is
                // output, 3 is input and output, and 6 is the return value.
                CamposBD.ForEach(e => Parametros.Add(e.Key, Entidad[e.Key], direction: (ParameterDirection)e.Value));
                uow.Connection.Execute(Procedimientos["Guardar"], Parametros, commandTimeout: 7200, commandType: CommandType.StoredProcedure);
                // Output values can only be read after Execute returns, so this step must follow
                // it. Each listed field on the entity is overwritten in place.
                CamposSalida.ForEach(e => Entidad[e] = Parametros.Get<dynamic>(e));
            }

            return Entidad;
        }

        #endregion
    }
}
