namespace Core.Entities.Model.Autentificacion
{
    using System.Data;

    /// <summary>
    /// A program of a system.
    /// </summary>
    public class ProgramaBE : BaseBE
    {
        [Filtro, Guardar(ParameterDirection.InputOutput)]
        public int? Prog_Id { get; set; }

        [Guardar]
        public string Prog_Nombre { get; set; }
    }
}
