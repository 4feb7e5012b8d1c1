/*
 * A read-only country row: nothing is marked for saving, and Pais_Id alone filters.
 */
namespace Core.Entities.Model.General
{
    /// <summary>
    /// A country.
    /// </summary>
    public class PaisBE : BaseBE
    {
        [Filtro]
        public int? Pais_Id { get; set; }

        public string Pais_Nombre { get; set; }
    }
}
