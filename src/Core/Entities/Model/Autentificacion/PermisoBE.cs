/*
 * A permission row. Perm_Id and Cate_Id filter selections, and all three value properties are sent
 * on save.
 */
namespace Core.Entities.Model.Autentificacion
{
    using System.Data;

    /// <summary>
    /// A permission of a category.
    /// </summary>
    public class PermisoBE : BaseBE
    {
        [Filtro, Guardar(ParameterDirection.InputOutput)]
        public int? Perm_Id { get; set; }

        [Filtro, Guardar]
        public int? Cate_Id { get; set; }

        [Guardar]
        public string Perm_Nombre { get; set; }

        /// <summary>
        /// Not sent on save. Relation reads fill it with the category and that category's program.
        /// </summary>
        public CategoriaBE ObjCategoriaBE { get; set; }
    }
}
