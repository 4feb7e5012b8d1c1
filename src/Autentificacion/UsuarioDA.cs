/*
 * Reads and saves user records through the usp_Autentificacion_Usuario_* stored procedures with
 * Dapper, using one UnitOfWork per call. Unlike the other data-access classes here, its search
 * parameters carry only the entity's filter fields, with no Sist_Id.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using Dapper;

using Core.Data.Connection;

using Core.Entities.Enums;

using Core.Extensions;
using Core.Entities.Model.Configuracion;
using Core.Entities.Model.Autentificacion;

namespace Core.Data.Context.Autentificacion {
    public class UsuarioDA<T> where T : Core.Entities.Model.Autentificacion.UsuarioBE {

        Dictionary<string, string> Procedimientos { get; set; }

        public UsuarioDA() {
            Procedimientos = new Dictionary<string, string> {
                ["Seleccionar"] = "usp_Autentificacion_Usuario_Seleccionar",
                ["Guardar"] = "usp_Autentificacion_Usuario_Guardar"
            };
        }

        #region Metodos Privados

        /// <summary>
        /// Builds one parameter per filter field name, with the value read through the entity's
        /// indexer. If the entity reports no filter fields, the procedure is called with no
        /// parameters.
        /// </summary>
        private DynamicParameters ParametrosBusqueda(T Entidad) {

            var Parametros = new DynamicParameters();

            var FiterFields = Entidad.GetFiterFields();
            FiterFields.ForEach(e => Parametros.Add(e, Entidad[e]));

            return Parametros;
        }

        #endregion Metodos Privados


        #region Db

        public T ObtenerRegistroBD(T Entidad) {
            using (var U = new UnitOfWork(ConnectionType.MSSQL)) {
                // Yields null rather than throwing when nothing matches.
                return U.Connection.QueryFirstOrDefault<T>(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandType: CommandType.StoredProcedure, commandTimeout: 7200);
            }
        }
        
        public List<T> SeleccionarBD(T Entidad) {

            var ListaRespuesta = new List<T>();

            using (var U = new UnitOfWork(ConnectionType.MSSQL)) {
                // Dapper's Query buffers all rows by default before the UnitOfWork is disposed, so
                // the list is complete once the block ends.
                ListaRespuesta.AddRange(U.Connection.Query<T>(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandType: CommandType.StoredProcedure, commandTimeout: 7200));
            }

            return ListaRespuesta;
        }


        public T Guardar(T Entidad) {

            var Parametros = new DynamicParameters();

            using (var U = new UnitOfWork(ConnectionType.MSSQL)) {
                var SaveFields = Entidad.GetSaveFields();
                var InputOutputFields = Entidad.GetInputOutputFields();
                // The direction of each parameter comes from the save field's value. Fields listed
                // as input-output are read back after Execute and written onto the same entity,
                // which is then returned.
                SaveFields.ForEach(e => Parametros.Add(e.Key, Entidad[e.Key], direction: (ParameterDirection)e.Value));
                U.Connection.Execute(Procedimientos["Guardar"], Parametros, commandType: CommandType.StoredProcedure, commandTimeout: 7200);
                InputOutputFields.ForEach(e => Entidad[e] = Parametros.Get<object>(e));
            }

            return Entidad;
        }

        #endregion Db

    }
}
