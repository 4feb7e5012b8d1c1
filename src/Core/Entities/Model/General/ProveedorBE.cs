/*
 * A supplier row. Prov_Id filters reads and, being InputOutput, receives the id a save assigns.
 */
namespace Core.Entities.Model.General
{
    using System.Data;

    /// <summary>
    /// A supplier.
    /// </summary>
    public class ProveedorBE : BaseBE
    {
        [Filtro, Guardar(ParameterDirection.InputOutput)]
        public int? Prov_Id { get; set; }

        [Guardar]
        public string Prov_Nombre { get; set; }
    }
}
