/*
 * Reads and saves user-permission records through two stored procedures, using one UnitOfWork per
 * call. The list search reads one flat row per record and rebuilds a three-level graph from it:
 * the permission, its category, and that category's program. Searches also pass the current system
 * id as Sist_Id.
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
    public class UsuarioPermisoDA<T> where T : UsuarioPermisoBE {

        Dictionary<string, string> Procedimientos { get; set; }



        public UsuarioPermisoDA() {
            Procedimientos = new Dictionary<string, string> {
                ["Seleccionar"] = "usp_Autentificacion_UsuarioPermiso_Seleccionar",
                ["Guardar"] = "usp_Autentificacion_UsuarioPermiso_Guardar"
            };
        }


        #region Metodos Privados

        /// <summary>
        /// Sist_Id is added after the filter fields, so every search also carries AppCore.Sistema.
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

        public T ObtenerRegistroBD(T Entidad) {
            using (var U = new UnitOfWork(ConnectionType.MSSQL)) {
                return U.Connection.QueryFirstOrDefault<T>(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandType: CommandType.StoredProcedure, commandTimeout: 7200);
            }
        }

        /// <summary>
        /// In this class the list method is the one that fills the nested objects.
        /// ObtenerRegistroBD returns only the flat T.
        /// </summary>
        public List<T> SeleccionarBD(T Entidad) {

            var ListaRespuesta = new List<T>();

            using (var U = new UnitOfWork(ConnectionType.MSSQL)) {
                using (var DR = U.Connection.ExecuteReader(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandType: CommandType.StoredProcedure, commandTimeout: 7200)) {
                    // The four parsers are created once from the reader's schema. Each one maps
                    // the same current row, so Dapper matches columns to properties of the
                    // different objects by column name.
                    var pEntidad = DR.GetRowParser<T>();
                    var pPermiso = DR.GetRowParser<PermisoBE>();
                    var pPrograma = DR.GetRowParser<ProgramaBE>();
                    var pCategoria = DR.GetRowParser<CategoriaBE>();
                    while (DR.Read()) {
                        // Entidad is reassigned on every row, but the parameters were already
                        // built from the original before the reader opened. Each level is attached
                        // before the next is set on it, because the category and program are
                        // written onto objects created just above.
                        Entidad = pEntidad(DR);
                        Entidad.ObjPermisoBE = pPermiso(DR);
                        Entidad.ObjPermisoBE.ObjCategoriaBE = pCategoria(DR);
                        Entidad.ObjPermisoBE.ObjCategoriaBE.ObjProgramaBE = pPrograma(DR);
                        ListaRespuesta.Add(Entidad);
                    }
                }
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
