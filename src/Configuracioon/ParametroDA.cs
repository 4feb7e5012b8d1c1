/*
 * Reads and saves configuration parameters through two stored procedures, named by key in a
 * dictionary built by the constructor. Every read sends only the entity's Accion value. The
 * results are either mapped onto T, as the first row or all rows, or, in CargarParametrosBD, read
 * as untyped rows whose name and value are passed into the given entity one row at a time. Saving
 * sends just the parameter name and value and reads nothing back. Each call uses its own
 * UnitOfWork, which is disposed at the end of its using block.
 */
using Core.Data.Connection;
using Core.Entities.Model.Configuracion;
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;

namespace Core.Data.Context.Configuracioon
{
    /// <summary>
    /// ParametroDA
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ParametroDA<T> where T : ParametroBE
    {
        #region Propiedades

        /// <summary>
        /// Procedimientos
        /// </summary>
        private Dictionary<string, string> Procedimientos { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// ParametroDA
        /// </summary>
        public ParametroDA()
        {
            Procedimientos = new Dictionary<string, string>()
            {
                 { "Seleccionar", "usp_Configuracion_Parametro_Seleccionar" },
                 { "Guardar", "usp_Configuracion_Parametro_Guardar"}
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
            // Accion is the only search input. The entity's other fields do not filter the query.
            Parametros.Add("@Accion", Entidad.Accion);
            return Parametros;
        }


        #region Xtra
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion


        /// <summary>
        /// Obtiene un registro de la base de datos
        /// </summary>
        /// <param name="Entidad">Entidad</param>
        /// <returns></returns>
        public T ObtenerRegistroBD(T Entidad)
        {
            using (var uow = new UnitOfWork())
            {
                // Returns null when no row comes back. Otherwise it returns the first row, mapped
                // onto T by column name.
                return uow.Connection.QueryFirstOrDefault<T>(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandTimeout: 7200, commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Tabla de la base de datos
        /// </summary>
        public List<T> SeleccionarBD(T Entidad)
        {
            // The list is created here, so no rows gives an empty list.
            List<T> Lista = new List<T>();

            using (var uow = new UnitOfWork())
            {
                Lista.AddRange(uow.Connection.Query<T>(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandTimeout: 7200, commandType: CommandType.StoredProcedure));
            }

            return Lista;
        }

        /// <summary>
        /// Obtener Lista parametros
        /// </summary>
        /// <param name="Entidad">Entidad</param>
        public T CargarParametrosBD(T Entidad)
        {
            using (var uow = new UnitOfWork())
            {

                // The untyped Query returns dynamic rows, so Para_Nombre and Para_Valor are
                // resolved on each row at run time.
                IEnumerable<dynamic> lista = uow.Connection.Query(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandTimeout: 7200, commandType: CommandType.StoredProcedure);

                // With zero rows the entity is left untouched and is still returned.
                foreach (var item in lista)
                {
                    // Both arguments are dynamic, so the SetParametro overload is chosen at run
                    // time from the actual value types.
                    Entidad.SetParametro(item.Para_Nombre, item.Para_Valor);
                }
            }

            return Entidad;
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
                //Datos input
                Parametros.Add("@Para_Nombre", Entidad.Para_Nombre);
                Parametros.Add("@Para_Valor", Entidad.Para_Valor);

                // No output parameters are declared, so the entity returned is exactly the one
                // passed in.
                uow.Connection.Execute(Procedimientos["Guardar"], Parametros, commandTimeout: 7200, commandType: CommandType.StoredProcedure);
            }
            return Entidad;
        }

        #endregion
    }
}
