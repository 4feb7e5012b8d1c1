/*
 * The bytes of a document. Reads filter by the content's own id or by Docu_Id, and one document
 * may hold several contents.
 */
namespace Core.Entities.Model.Documentos
{
    using System.Data;

    /// <summary>
    /// The content of a document.
    /// </summary>
    public class DocumentoContenidoBE : BaseBE
    {
        [Filtro, Guardar(ParameterDirection.InputOutput)]
        public int? DocuCont_Id { get; set; }

        [Filtro, Guardar]
        public int? Docu_Id { get; set; }

        [Guardar]
        public byte[] DocuCont_Contenido { get; set; }
    }
}
