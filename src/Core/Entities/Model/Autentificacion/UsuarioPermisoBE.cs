/*
 * Links a user to a permission. Reads filter by link id or user, and Perm_Id is saved but never
 * filtered.
 */
namespace Core.Entities.Model.Autentificacion
{
    using System.Data;

    /// <summary>
    /// A permission granted to a user.
    /// </summary>
    public class UsuarioPermisoBE : BaseBE
    {
        [Filtro, Guardar(ParameterDirection.InputOutput)]
        public int? UsuaPerm_Id { get; set; }

        [Filtro, Guardar]
        public int? Usua_Id { get; set; }

        [Guardar]
        public int? Perm_Id { get; set; }

        /// <summary>
        /// Reads fill it down to the program, as the tests expect.
        /// </summary>
        public PermisoBE ObjPermisoBE { get; set; }
    }
}
