/*
 * A category row. Cate_Id and Prog_Id filter selections, and Cate_Id receives the id its save
 * assigns.
 */
namespace Core.Entities.Model.Autentificacion
{
    using System.Data;

    /// <summary>
    /// A category of a program's permissions.
    /// </summary>
    public class CategoriaBE : BaseBE
    {
        [Filtro, Guardar(ParameterDirection.InputOutput)]
        public int? Cate_Id { get; set; }

        [Filtro, Guardar]
        public int? Prog_Id { get; set; }

        [Guardar]
        public string Cate_Nombre { get; set; }

        /// <summary>
        /// Not marked for filter or save. It is filled when the permissions are read with their
        /// relation.
        /// </summary>
        public ProgramaBE ObjProgramaBE { get; set; }
    }
}
