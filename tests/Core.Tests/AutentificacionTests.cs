/*
 * Runs the authentication DA classes against the database, each instance under a random system id
 * so that rows from other runs stay out of its reads. Categories need a Prog_Id and permissions a
 * Cate_Id, so a helper saves a program first. Some tests switch AppCore.Sistema midway to check
 * that programs and categories belong to one system while users do not.
 */
namespace Core.Tests
{
    using System;
    using System.Linq;
    using Core.Data.Context.Autentificacion;
    using Core.Entities.Model.Autentificacion;
    using Core.Entities.Model.Configuracion;
    using Xunit;

    /// <summary>
    /// xUnit runs the BaseDatos collection one test after another, and these classes change static
    /// AppCore settings.
    /// </summary>
    [Collection("BaseDatos")]
    public class AutentificacionTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own random system.
        /// </summary>
        private readonly int sistema = Random.Shared.Next();

        public AutentificacionTests()
        {
            // AppCore.Sistema is static, and tests that switch it later rely on this constructor
            // to restore it for the next test.
            AppCore.Sistema = sistema;
        }

        /// <summary>
        /// The program name is "Programa de " plus the category name, which
        /// PermisoSeLeeConSuCategoriaYSuPrograma checks through the relation.
        /// </summary>
        private CategoriaBE NuevaCategoria(string nombre)
        {
            var programa = new ProgramaDA<ProgramaBE>().Guardar(new ProgramaBE { Prog_Nombre = "Programa de " + nombre });
            return new CategoriaDA<CategoriaBE>().Guardar(new CategoriaBE { Prog_Id = programa.Prog_Id, Cate_Nombre = nombre });
        }

        [Fact]
        public void ProgramaSeGuardaCambiaYLeeSoloEnSuSistema()
        {
            var da = new ProgramaDA<ProgramaBE>();
            var programa = da.Guardar(new ProgramaBE { Prog_Nombre = "Ventas" });
            Assert.NotNull(programa.Prog_Id);
            programa.Prog_Nombre = "Ventas y cobranza";
            // Saving an entity that already has a Prog_Id is expected to keep that id, so this
            // second save updates the row instead of inserting one.
            Assert.Equal(programa.Prog_Id, da.Guardar(programa).Prog_Id);
            // A program saved under another system must not show up in the unfiltered read below.
            AppCore.Sistema = sistema + 1;
            da.Guardar(new ProgramaBE { Prog_Nombre = "De otro sistema" });
            AppCore.Sistema = sistema;

            // An empty ProgramaBE leaves the Prog_Id filter null, which matches every program of
            // the current system; only the renamed one is expected.
            Assert.Equal(new[] { "Ventas y cobranza" }, da.SeleccionarBD(new ProgramaBE()).Select(p => p.Prog_Nombre));
            Assert.Equal("Ventas y cobranza", da.ObtenerRegistroBD(new ProgramaBE { Prog_Id = programa.Prog_Id }).Prog_Nombre);
        }

        [Fact]
        public void CategoriaSeLeePorProgramaSoloEnSuSistema()
        {
            var da = new CategoriaDA<CategoriaBE>();
            var categoria = NuevaCategoria("Catálogos");
            da.Guardar(new CategoriaBE { Prog_Id = categoria.Prog_Id, Cate_Nombre = "Reportes" });
            // A category under a different program, which the Prog_Id filter must leave out.
            NuevaCategoria("De otro programa");

            Assert.Equal(new[] { "Catálogos", "Reportes" }, da.SeleccionarBD(new CategoriaBE { Prog_Id = categoria.Prog_Id }).Select(c => c.Cate_Nombre));
            Assert.Equal("Catálogos", da.ObtenerRegistroBD(new CategoriaBE { Cate_Id = categoria.Cate_Id }).Cate_Nombre);
            AppCore.Sistema = sistema + 1;
            // Same Prog_Id but another system gives no rows, so the system id narrows category
            // reads too.
            Assert.Empty(da.SeleccionarBD(new CategoriaBE { Prog_Id = categoria.Prog_Id }));
        }

        [Fact]
        public void PermisoSeLeeConSuCategoriaYSuPrograma()
        {
            var da = new PermisoDA<PermisoBE>();
            var categoria = NuevaCategoria("Compras");
            var alta = da.Guardar(new PermisoBE { Cate_Id = categoria.Cate_Id, Perm_Nombre = "Alta" });
            da.Guardar(new PermisoBE { Cate_Id = categoria.Cate_Id, Perm_Nombre = "Baja" });

            Assert.Equal(new[] { "Alta", "Baja" }, da.SeleccionarBD(new PermisoBE { Cate_Id = categoria.Cate_Id }).Select(p => p.Perm_Nombre));
            Assert.Equal("Alta", da.ObtenerRegistroBD(new PermisoBE { Perm_Id = alta.Perm_Id }).Perm_Nombre);
            // This read is expected to fill ObjCategoriaBE and its ObjProgramaBE on every row.
            var relacion = da.SeleccionarRelacionBD(new PermisoBE { Cate_Id = categoria.Cate_Id });
            Assert.Equal(2, relacion.Count);
            Assert.All(relacion, p => Assert.Equal("Compras", p.ObjCategoriaBE.Cate_Nombre));
            Assert.All(relacion, p => Assert.Equal("Programa de Compras", p.ObjCategoriaBE.ObjProgramaBE.Prog_Nombre));
        }

        [Fact]
        public void UsuarioSeLeePorNombreDesdeCualquierSistema()
        {
            var da = new UsuarioDA<UsuarioBE>();
            string usuario = "usuario" + sistema;
            var guardado = da.Guardar(new UsuarioBE { Usua_Usuario = usuario, Usua_Nombre = "Ana" });
            // Switching the system before reading checks that users are shared across systems,
            // unlike programs and categories.
            AppCore.Sistema = sistema + 1;

            // Reads by login alone: Usua_Id stays null and so matches any id.
            var leido = da.ObtenerRegistroBD(new UsuarioBE { Usua_Usuario = usuario });
            Assert.Equal(guardado.Usua_Id, leido.Usua_Id);
            Assert.Equal("Ana", leido.Usua_Nombre);
            Assert.Single(da.SeleccionarBD(new UsuarioBE { Usua_Id = guardado.Usua_Id }));
        }

        [Fact]
        public void UsuarioPermisoSeLeeConPermisoCategoriaYPrograma()
        {
            var da = new UsuarioPermisoDA<UsuarioPermisoBE>();
            var categoria = NuevaCategoria("Almacén");
            var permiso = new PermisoDA<PermisoBE>().Guardar(new PermisoBE { Cate_Id = categoria.Cate_Id, Perm_Nombre = "Entradas" });
            var usuario = new UsuarioDA<UsuarioBE>().Guardar(new UsuarioBE { Usua_Usuario = "almacen" + sistema });
            var asignado = da.Guardar(new UsuarioPermisoBE { Usua_Id = usuario.Usua_Id, Perm_Id = permiso.Perm_Id });

            // A plain SeleccionarBD is expected to fill the nested permission, category and
            // program here.
            var lista = da.SeleccionarBD(new UsuarioPermisoBE { Usua_Id = usuario.Usua_Id });
            var fila = Assert.Single(lista);
            Assert.Equal(asignado.UsuaPerm_Id, fila.UsuaPerm_Id);
            Assert.Equal("Entradas", fila.ObjPermisoBE.Perm_Nombre);
            Assert.Equal("Almacén", fila.ObjPermisoBE.ObjCategoriaBE.Cate_Nombre);
            Assert.Equal("Programa de Almacén", fila.ObjPermisoBE.ObjCategoriaBE.ObjProgramaBE.Prog_Nombre);
            Assert.Equal(permiso.Perm_Id, da.ObtenerRegistroBD(new UsuarioPermisoBE { UsuaPerm_Id = asignado.UsuaPerm_Id }).Perm_Id);
        }
    }
}
