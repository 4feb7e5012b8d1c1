/*
 * Reads the country, state and city catalogs, which the test expects to be preloaded with fixed
 * rows. It also saves suppliers and asks for generated values. Catalog counts are exact, so they
 * depend on that seed data, while supplier checks allow rows left by other runs.
 */
namespace Core.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Core.Data.Context.General;
    using Core.Entities.Model.General;
    using Xunit;

    [Collection("BaseDatos")]
    public class GeneralTests
    {
        [Fact]
        public void PaisesEstadosYCiudadesSeLeenConYSinFiltro()
        {
            // The seed is expected to hold two countries, three states and four cities, and an
            // empty filter object returns them all.
            Assert.Equal(2, new PaisDA<PaisBE>().SeleccionarBD(new PaisBE()).Count);
            Assert.Equal("México", new PaisDA<PaisBE>().ObtenerRegistroBD(new PaisBE { Pais_Id = 1 }).Pais_Nombre);
            Assert.Equal(3, new EstadoDA<EstadoBE>().SeleccionarBD(new EstadoBE()).Count);
            // The states of country 1 are expected in this order.
            Assert.Equal(new[] { "Jalisco", "Nuevo León" }, new EstadoDA<EstadoBE>().SeleccionarBD(new EstadoBE { Pais_Id = 1 }).Select(e => e.Esta_Nombre));
            Assert.Equal("Texas", new EstadoDA<EstadoBE>().ObtenerRegistroBD(new EstadoBE { Esta_Id = 3 }).Esta_Nombre);
            Assert.Equal(4, new CiudadDA<CiudadBE>().SeleccionarBD(new CiudadBE()).Count);
            Assert.Equal(new[] { "Guadalajara", "Zapopan" }, new CiudadDA<CiudadBE>().SeleccionarBD(new CiudadBE { Esta_Id = 1 }).Select(c => c.Ciud_Nombre));
            Assert.Equal("Monterrey", new CiudadDA<CiudadBE>().ObtenerRegistroBD(new CiudadBE { Ciud_Id = 3 }).Ciud_Nombre);
        }

        [Fact]
        public void RegistroInexistenteDaNull()
        {
            // A missing row gives null from ObtenerRegistroBD instead of throwing.
            Assert.Null(new PaisDA<PaisBE>().ObtenerRegistroBD(new PaisBE { Pais_Id = 999 }));
        }

        [Fact]
        public void ProveedorSeGuardaYSeLee()
        {
            var da = new ProveedorDA<ProveedorBE>();
            var proveedor = da.Guardar(new ProveedorBE { Prov_Nombre = "Aceros del Norte" });
            da.Guardar(new ProveedorBE { Prov_Nombre = "Papelería Centro" });

            Assert.Equal("Aceros del Norte", da.ObtenerRegistroBD(new ProveedorBE { Prov_Id = proveedor.Prov_Id }).Prov_Nombre);
            Assert.Single(da.SeleccionarBD(new ProveedorBE { Prov_Id = proveedor.Prov_Id }));
            // At least two, since suppliers saved by earlier runs stay in place.
            Assert.True(da.SeleccionarBD(new ProveedorBE()).Count >= 2);
        }

        [Fact]
        public void ValorDinamicoGeneraCodigosYFolios()
        {
            var da = new ValorDinamicoDA<ValorDinamicoBE>();
            string codigo = da.ObtenerRegistroBD(new ValorDinamicoBE { ValoDina_Nombre = "GeneraCodigo" }).ValoDina_Valor;
            string folio = da.ObtenerRegistroBD(new ValorDinamicoBE { ValoDina_Nombre = "GeneraFolioOC" }).ValoDina_Valor;
            // Two requests for the same name are expected to give different folios.
            string otroFolio = da.ObtenerRegistroBD(new ValorDinamicoBE { ValoDina_Nombre = "GeneraFolioOC" }).ValoDina_Valor;

            // A code is eight uppercase hex digits, and a folio is the same behind "OC-".
            Assert.Matches("^[0-9A-F]{8}$", codigo);
            Assert.Matches("^OC-[0-9A-F]{8}$", folio);
            Assert.NotEqual(folio, otroFolio);
            // An unknown name throws KeyNotFoundException instead of returning null.
            Assert.Throws<KeyNotFoundException>(() => da.ObtenerRegistroBD(new ValorDinamicoBE { ValoDina_Nombre = "GeneraFolio" }));
        }
    }
}
