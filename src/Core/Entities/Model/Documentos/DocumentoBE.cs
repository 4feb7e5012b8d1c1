namespace Core.Entities.Model.Documentos
{
    using System.Data;

    /// <summary>
    /// A document; its content is saved with it.
    /// </summary>
    public class DocumentoBE : BaseBE
    {
        [Filtro, Guardar(ParameterDirection.InputOutput)]
        public int? Docu_Id { get; set; }

        [Guardar]
        public string Docu_Etiqueta { get; set; }

        [Guardar]
        public string Docu_Nombre { get; set; }

        public DocumentoContenidoBE ObjDocumentoContenidoBE { get; set; }
    }
}
