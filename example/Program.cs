/*
 * Each save returns its entity with the id filled in, and the next save needs that id. So the
 * order is fixed: Sistema first, then the program, the category and the permissions.
 */
namespace Example
{
    using System;
    using Core.Data.Context.Autentificacion;
    using Core.Data.Context.General;
    using Core.Entities.Model.Autentificacion;
    using Core.Entities.Model.Configuracion;
    using Core.Entities.Model.General;

    /// <summary>
    /// Saves a program, a category of it and two permissions, lists the permissions with their category and
    /// program, and prints a purchase-order folio.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Set before the first DA call. The tests show that programs and categories read back
            // only under the same Sistema value they were saved with.
            AppCore.Sistema = 1;

            var programa = new ProgramaDA<ProgramaBE>().Guardar(new ProgramaBE { Prog_Nombre = "Compras" });
            // Prog_Id is only known here because the program's save writes it back through its
            // InputOutput parameter.
            var categoria = new CategoriaDA<CategoriaBE>().Guardar(new CategoriaBE { Prog_Id = programa.Prog_Id, Cate_Nombre = "Órdenes de compra" });
            var permisos = new PermisoDA<PermisoBE>();
            permisos.Guardar(new PermisoBE { Cate_Id = categoria.Cate_Id, Perm_Nombre = "Crear" });
            permisos.Guardar(new PermisoBE { Cate_Id = categoria.Cate_Id, Perm_Nombre = "Autorizar" });

            // Only Cate_Id is given as a filter, so the null Perm_Id matches both permissions.
            // Each comes back with ObjCategoriaBE and its ObjProgramaBE filled.
            foreach (var permiso in permisos.SeleccionarRelacionBD(new PermisoBE { Cate_Id = categoria.Cate_Id }))
                Console.WriteLine($"{permiso.Perm_Nombre} | {permiso.ObjCategoriaBE.Cate_Nombre} | {permiso.ObjCategoriaBE.ObjProgramaBE.Prog_Nombre}");

            var folio = new ValorDinamicoDA<ValorDinamicoBE>().ObtenerRegistroBD(new ValorDinamicoBE { ValoDina_Nombre = "GeneraFolioOC" });
            Console.WriteLine("Folio: " + folio.ValoDina_Valor);
        }
    }
}
