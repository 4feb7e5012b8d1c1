/*
 * A user row whose login, Usua_Usuario, is a filter alongside its id, so a user can be read by
 * login alone.
 */
namespace Core.Entities.Model.Autentificacion
{
    using System.Data;

    /// <summary>
    /// A user.
    /// </summary>
    public class UsuarioBE : BaseBE
    {
        [Filtro, Guardar(ParameterDirection.InputOutput)]
        public int? Usua_Id { get; set; }

        [Filtro, Guardar]
        public string Usua_Usuario { get; set; }

        [Guardar]
        public string Usua_Nombre { get; set; }
    }
}
