/*
 * Saves documents with their content through DocumentoDA and checks the content rows through
 * DocumentoContenidoDA, both held as instance fields. A document save is expected to also save its
 * content, passing it the new Docu_Id. When the content cannot be saved, the save is expected to
 * undo both.
 */
namespace Core.Tests
{
    using System;
    using System.Data.Common;
    using Core.Data.Context.Documentos;
    using Core.Entities.Model.Documentos;
    using Xunit;

    [Collection("BaseDatos")]
    public class DocumentosTests
    {
        private readonly DocumentoDA<DocumentoBE> documentos = new DocumentoDA<DocumentoBE>();
        private readonly DocumentoContenidoDA<DocumentoContenidoBE> contenidos = new DocumentoContenidoDA<DocumentoContenidoBE>();

        /// <summary>
        /// Builds an unsaved document whose content has no Docu_Id yet; the save is expected to
        /// fill it in.
        /// </summary>
        private DocumentoBE NuevoDocumento(string etiqueta, byte[] contenido)
        {
            return new DocumentoBE
            {
                Docu_Etiqueta = etiqueta,
                Docu_Nombre = etiqueta + ".pdf",
                ObjDocumentoContenidoBE = new DocumentoContenidoBE { DocuCont_Contenido = contenido },
            };
        }

        [Fact]
        public void DocumentoSeGuardaConSuContenidoYSeElimina()
        {
            string etiqueta = "Factura" + Random.Shared.Next();
            var documento = documentos.Guardar(NuevoDocumento(etiqueta, new byte[] { 1, 2, 3 }));
            var filtro = new DocumentoBE { Docu_Id = documento.Docu_Id };

            Assert.NotNull(documento.Docu_Id);
            // The document save is expected to set Docu_Id on this same content object.
            Assert.Equal(documento.Docu_Id, documento.ObjDocumentoContenidoBE.Docu_Id);
            Assert.Equal(new byte[] { 1, 2, 3 }, Assert.Single(contenidos.SeleccionarBD(new DocumentoContenidoBE { Docu_Id = documento.Docu_Id })).DocuCont_Contenido);
            Assert.Equal(etiqueta + ".pdf", documentos.ObtenerRegistroBD(filtro).Docu_Nombre);
            Assert.Single(documentos.SeleccionarBD(filtro));
            Assert.Contains(etiqueta, documentos.SeleccionarEtiquetasBD(new DocumentoBE()));

            // Deleting the document is expected to remove its content rows as well.
            documentos.Eliminar(filtro);
            Assert.Null(documentos.ObtenerRegistroBD(filtro));
            Assert.Empty(contenidos.SeleccionarBD(new DocumentoContenidoBE { Docu_Id = documento.Docu_Id }));
        }

        [Fact]
        public void DocumentoSinContenidoGuardableSeDeshace()
        {
            // Null content makes the content save fail after the document has already received an
            // id.
            var documento = NuevoDocumento("Sin contenido", null);

            Assert.ThrowsAny<DbException>(() => documentos.Guardar(documento));
            // The id written back stays on the object even though the save is undone. It is then
            // looked up to prove that the row is gone.
            Assert.NotNull(documento.Docu_Id);
            Assert.Null(documentos.ObtenerRegistroBD(new DocumentoBE { Docu_Id = documento.Docu_Id }));
        }

        [Fact]
        public void ContenidoSeGuardaYSeLeePorDocumento()
        {
            var documento = documentos.Guardar(NuevoDocumento("Contrato", new byte[] { 9 }));
            var contenido = contenidos.Guardar(new DocumentoContenidoBE { Docu_Id = documento.Docu_Id, DocuCont_Contenido = new byte[] { 7, 8 } });

            // Two contents: the one saved with the document and the one saved directly.
            Assert.Equal(2, contenidos.SeleccionarBD(new DocumentoContenidoBE { Docu_Id = documento.Docu_Id }).Count);
            Assert.Equal(new byte[] { 7, 8 }, contenidos.ObtenerRegistroBD(new DocumentoContenidoBE { DocuCont_Id = contenido.DocuCont_Id }).DocuCont_Contenido);
        }
    }
}
