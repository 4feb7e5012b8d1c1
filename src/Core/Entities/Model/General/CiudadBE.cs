namespace Core.Entities.Model.General
{
    /// <summary>
    /// A city of a state.
    /// </summary>
    public class CiudadBE : BaseBE
    {
        [Filtro]
        public int? Ciud_Id { get; set; }

        [Filtro]
        public int? Esta_Id { get; set; }

        public string Ciud_Nombre { get; set; }
    }
}
