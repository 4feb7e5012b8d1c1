/*
 * Reads and saves permission records through two stored procedures, using Dapper over a connection
 * from a new UnitOfWork on every call. Search parameters come from the entity's filter fields plus
 * the current system id. Save parameters and their directions come from the entity's save fields.
 * SeleccionarRelacionBD also builds a category and a program from each row and nests them under
 * the permission.
 */
using System.Collections.Generic;
using System.Data;
using Dapper;

using Core.Data.Connection;

using Core.Entities.Enums;

using Core.Extensions;
using Core.Entities.Model.Configuracion;
using Core.Entities.Model.Autentificacion;


namespace Core.Data.Context.Autentificacion {
    public class PermisoDA<T> where T : PermisoBE {

        /// <summary>
        /// Maps an operation name to its stored procedure. The methods look up "Seleccionar" or
        /// "Guardar", so a missing key would throw KeyNotFoundException.
        /// </summary>
        Dictionary<string, string> Procedimientos { get; set; }



        public PermisoDA() {
            Procedimientos = new Dictionary<string, string> {
                ["Seleccionar"] = "usp_Autentificacion_Permiso_Seleccionar",
                ["Guardar"] = "usp_Autentificacion_Permiso_Guardar"
            };
        }


        #region Metodos Privados

        /// <summary>
        /// Each filter field name becomes a parameter whose value is read through the entity's
        /// indexer. Sist_Id is always appended, so every search also carries AppCore.Sistema.
        /// </summary>
        private DynamicParameters ParametrosBusqueda(T Entidad) {

            var Parametros = new DynamicParameters();

            var FiterFields = Entidad.GetFiterFields();
            FiterFields.ForEach(e => Parametros.Add(e, Entidad[e]));
            Parametros.Add("Sist_Id", AppCore.Sistema);

            return Parametros;
        }

        #endregion Metodos Privados


        #region Db

        public List<T> SeleccionarRelacionBD(T Entidad) {

            var ListaRespuesta = new List<T>();

            using (var U = new UnitOfWork(ConnectionType.MSSQL)) {
                // The parameters are built from the incoming Entidad before the loop reuses that
                // variable, so overwriting it on each row does not change the query. The timeout
                // of 7200 is in seconds, which is two hours.
                using (var DR = U.Connection.ExecuteReader(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandType: CommandType.StoredProcedure, commandTimeout: 7200)) {
                    var pEntidad = DR.GetRowParser<T>();
                    var pPrograma = DR.GetRowParser<ProgramaBE>();
                    var pCategoria = DR.GetRowParser<CategoriaBE>();
                    while (DR.Read()) {
                        Entidad = pEntidad(DR);
                        // All three parsers map columns of the same current row. The category must
                        // be assigned before the program, because the program is stored on the
                        // category object created here.
                        Entidad.ObjCategoriaBE = pCategoria(DR);
                        Entidad.ObjCategoriaBE.ObjProgramaBE = pPrograma(DR);
                        ListaRespuesta.Add(Entidad);
                    }
                }
            }

            return ListaRespuesta;
        }


        public T ObtenerRegistroBD(T Entidad) {
            using (var U = new UnitOfWork(ConnectionType.MSSQL)) {
                return U.Connection.QueryFirstOrDefault<T>(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandType: CommandType.StoredProcedure, commandTimeout: 7200);
            }
        }

        public List<T> SeleccionarBD(T Entidad) {

            var ListaRespuesta = new List<T>();

            using (var U = new UnitOfWork(ConnectionType.MSSQL)) {
                ListaRespuesta.AddRange(U.Connection.Query<T>(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandType: CommandType.StoredProcedure, commandTimeout: 7200));
            }

            return ListaRespuesta;
        }


        public T Guardar(T Entidad) {

            var Parametros = new DynamicParameters();

            using (var U = new UnitOfWork(ConnectionType.MSSQL)) {
                var SaveFields = Entidad.GetSaveFields();
                var InputOutputFields = Entidad.GetInputOutputFields();
                SaveFields.ForEach(e => Parametros.Add(e.Key, Entidad[e.Key], direction: (ParameterDirection)e.Value));
                U.Connection.Execute(Procedimientos["Guardar"], Parametros, commandType: CommandType.StoredProcedure, commandTimeout: 7200);
                InputOutputFields.ForEach(e => Entidad[e] = Parametros.Get<object>(e));
            }

            return Entidad;
        }

        #endregion Db

    }
}
