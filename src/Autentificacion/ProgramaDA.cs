/*
 * Reads and saves program records through two stored procedures, opening a new UnitOfWork for each
 * call. Both the search and the save add the current system id as Sist_Id beside the entity's own
 * fields.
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
    public class ProgramaDA<T> where T : ProgramaBE {

        Dictionary<string, string> Procedimientos { get; set; }



        public ProgramaDA() {
            Procedimientos = new Dictionary<string, string> {
                ["Seleccionar"] = "usp_Autentificacion_Programa_Seleccionar",
                ["Guardar"] = "usp_Autentificacion_Programa_Guardar"
            };
        }


        #region Metodos Privados

        private DynamicParameters ParametrosBusqueda(T Entidad) {

            var Parametros = new DynamicParameters();

            var FiterFields = Entidad.GetFiterFields();
            FiterFields.ForEach(e => Parametros.Add(e, Entidad[e]));
            Parametros.Add("Sist_Id", AppCore.Sistema);

            return Parametros;
        }

        #endregion Metodos Privados


        #region Db

        /// <summary>
        /// Returns the first row mapped to T, or null when the procedure returns no rows.
        /// </summary>
        public T ObtenerRegistroBD(T Entidad) {
            using (var U = new UnitOfWork(ConnectionType.MSSQL)) {
                return U.Connection.QueryFirstOrDefault<T>(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandType: CommandType.StoredProcedure, commandTimeout: 7200);
            }
        }

        /// <summary>
        /// Returns every row from the same procedure. An empty result yields an empty list, never
        /// null.
        /// </summary>
        public List<T> SeleccionarBD(T Entidad) {

            var ListaRespuesta = new List<T>();

            using (var U = new UnitOfWork(ConnectionType.MSSQL)) {
                ListaRespuesta.AddRange(U.Connection.Query<T>(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandType: CommandType.StoredProcedure, commandTimeout: 7200));
            }

            return ListaRespuesta;
        }


        /// <summary>
        /// Each save field's value is its parameter direction, cast to ParameterDirection. After
        /// Execute, every input-output field is copied back from the parameters into the entity.
        /// The returned object is the same instance that was passed in.
        /// </summary>
        public T Guardar(T Entidad) {

            var Parametros = new DynamicParameters();

            using (var U = new UnitOfWork(ConnectionType.MSSQL)) {
                var SaveFields = Entidad.GetSaveFields();
                var InputOutputFields = Entidad.GetInputOutputFields();
                SaveFields.ForEach(e => Parametros.Add(e.Key, Entidad[e.Key], direction: (ParameterDirection)e.Value));
                Parametros.Add("Sist_Id", AppCore.Sistema);
                // Output values exist only after this call, so the read-back below must follow it.
                U.Connection.Execute(Procedimientos["Guardar"], Parametros, commandType: CommandType.StoredProcedure, commandTimeout: 7200);
                InputOutputFields.ForEach(e => Entidad[e] = Parametros.Get<object>(e));
            }

            return Entidad;
        }

        #endregion Db

    }
}
