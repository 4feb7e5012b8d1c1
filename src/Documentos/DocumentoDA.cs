/*
 * Reads, deletes and saves documents through four stored procedures, named by key in a dictionary
 * built by the constructor. Reads send the entity's filter fields and return the first row, all
 * rows, or only each row's tag. Saving writes the document and then its content inside one
 * transaction on a single UnitOfWork. It copies the document's output fields back first, so the
 * content can take the document's Docu_Id. The other methods each open a UnitOfWork in a using
 * block and run without an explicit transaction.
 */
using Core.Data.Connection;
using Core.Entities.Model.Configuracion;
using Core.Entities.Model.Documentos;
using Dapper;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Core.Data.Context.Documentos
{
    /// <summary>
    /// DocumentoDA
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DocumentoDA<T> where T : DocumentoBE
    {
        #region Propiedades

        /// <summary>
        /// Procedimientos
        /// </summary>
        private Dictionary<string, string> Procedimientos { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// DocumentoDA
        /// </summary>
        public DocumentoDA()
        {
            Procedimientos = new Dictionary<string, string>()
            {
                 { "Seleccionar", "usp_Documentos_Documento_Seleccionar" },
                 { "Guardar", "usp_Documentos_Documento_Guardar"},
                 { "Eliminar", "usp_Documentos_Documento_Eliminar"},
                 { "GuardarContenido", "usp_Documentos_DocumentoContenido_Guardar"},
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
            // Only the entity's declared filter fields are sent, each valued through the entity's
            // indexer.
            Entidad.GetFiterFields().ForEach(e => Parametros.Add(e, Entidad[e]));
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
                // Returns null when the procedure yields no rows.
                return uow.Connection.QueryFirstOrDefault<T>(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandTimeout: 7200, commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Tabla de la base de datos
        /// </summary>
        public List<T> SeleccionarBD(T Entidad)
        {
            List<T> Lista = new List<T>();

            using (var uow = new UnitOfWork())
            {
                Lista.AddRange(uow.Connection.Query<T>(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandTimeout: 7200, commandType: CommandType.StoredProcedure));
            }

            return Lista;
        }

        /// <summary>
        /// Se selecciona la lista de etiquetas de un documento específico
        /// </summary>
        /// <param name="Entidad">Entidad</param>
        /// <returns></returns>
        public List<string> SeleccionarEtiquetasBD(T Entidad)
        {
            // Rows whose Docu_Etiqueta is null add null entries, and duplicate tags are kept.
            List<string> Lista = new List<string>();

            using (var uow = new UnitOfWork())
            {
                // This calls the same procedure as SeleccionarBD and keeps the tag of each row.
                Lista.AddRange(uow.Connection.Query<T>(Procedimientos["Seleccionar"], ParametrosBusqueda(Entidad), commandTimeout: 7200, commandType: CommandType.StoredProcedure).Select(e => e.Docu_Etiqueta));
            }

            return Lista;
        }


        /// <summary>
        /// Elimina un registro de la base de datos
        /// </summary>
        /// <param name="Entidad">Entidad</param>
        /// <returns></returns>
        public T Eliminar(T Entidad)
        {
            DynamicParameters Parametros = new DynamicParameters();

            using (var uow = new UnitOfWork())
            {
                // Only the id is sent. The returned entity is the input, unchanged by the delete.
                Parametros.Add("@Docu_Id", Entidad.Docu_Id);
                uow.Connection.Execute(Procedimientos["Eliminar"], Parametros, commandTimeout: 7200, commandType: CommandType.StoredProcedure);
            }

            return Entidad;
        }

        /// <summary>
        /// Guardar
        /// </summary>
        /// <returns></returns>
        public T Guardar(T Entidad)
        {
            // This is declared outside the try so the catch can reach it. It stays null if
            // anything before its construction throws, which is why the catch uses
            // null-conditional calls.
            UnitOfWork uow = null;
            try
            {
                DynamicParameters ParametrosDoc = new DynamicParameters();
                Dictionary<string, int> CamposBD = Entidad.GetSaveFields();
                List<string> CamposSalida = Entidad.GetInputOutputFields();

                uow = new UnitOfWork();

                // Both Execute calls below pass uow.Transaction, so the document and its content
                // commit or roll back together.
                uow.Begin();

                CamposBD.ForEach(e => ParametrosDoc.Add(e.Key, Entidad[e.Key], direction: (ParameterDirection)e.Value));
                uow.Connection.Execute(Procedimientos["Guardar"], ParametrosDoc, uow.Transaction, commandTimeout: 7200, commandType: CommandType.StoredProcedure);
                // This must run after the first Execute, because output values are read from the
                // executed parameters. If Docu_Id is an output field, the id it receives here is
                // the one the content gets next.
                CamposSalida.ForEach(e => Entidad[e] = ParametrosDoc.Get<dynamic>(e));

                //Contenido
                Entidad.ObjDocumentoContenidoBE.Docu_Id = Entidad.Docu_Id;
                // The content's Docu_Id has just been set from the document. Its own save fields
                // and directions build a separate parameter set, and its output values are not
                // read back.
                DynamicParameters Parametros = new DynamicParameters();
                Dictionary<string, int> CCamposBD = Entidad.ObjDocumentoContenidoBE.GetSaveFields();
                CCamposBD.ForEach(e => Parametros.Add(e.Key, Entidad.ObjDocumentoContenidoBE[e.Key], direction: (ParameterDirection)e.Value));
                uow.Connection.Execute(Procedimientos["GuardarContenido"], Parametros, uow.Transaction, commandTimeout: 7200, commandType: CommandType.StoredProcedure);

                // Commit comes before Dispose. An exception from Commit still reaches the catch,
                // which rolls back.
                uow.Commit();
                uow.Dispose();

                return Entidad;
            }
            catch
            {
                uow?.Rollback();
                uow?.Dispose();
                // The bare throw rethrows the original exception, with its stack trace, after
                // cleanup.
                throw;
            }
        }

        #endregion
    }
}
