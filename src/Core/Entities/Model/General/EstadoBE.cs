namespace Core.Entities.Model.General
{
    /// <summary>
    /// A state of a country.
    /// </summary>
    public class EstadoBE : BaseBE
    {
        [Filtro]
        public int? Esta_Id { get; set; }

        [Filtro]
        public int? Pais_Id { get; set; }

        public string Esta_Nombre { get; set; }
    }
}
