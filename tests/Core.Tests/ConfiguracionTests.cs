/*
 * Saves parameters under random names, one of them twice, and loads them all as a name-to-value
 * dictionary.
 */
namespace Core.Tests
{
    using System;
    using Core.Data.Context.Configuracioon;
    using Core.Entities.Model.Configuracion;
    using Xunit;

    [Collection("BaseDatos")]
    public class ConfiguracionTests
    {
        [Fact]
        public void ParametrosSeGuardanYSeCarganPorNombre()
        {
            var da = new ParametroDA<ParametroBE>();
            string correo = "Correo" + Random.Shared.Next(), puerto = "Puerto" + Random.Shared.Next();
            da.Guardar(new ParametroBE { Para_Nombre = correo, Para_Valor = "a@b.mx" });
            da.Guardar(new ParametroBE { Para_Nombre = puerto, Para_Valor = "25" });
            // A second save under the same name; the loaded value is expected to be the latest
            // one, 587.
            da.Guardar(new ParametroBE { Para_Nombre = puerto, Para_Valor = "587" });

            // An empty filter loads every parameter, so names from other runs come too; only these
            // two are checked.
            var cargados = da.CargarParametrosBD(new ParametroBE()).Parametros;
            Assert.Equal("a@b.mx", cargados[correo]);
            Assert.Equal("587", cargados[puerto]);
            Assert.Contains(da.SeleccionarBD(new ParametroBE()), p => p.Para_Nombre == correo);
            Assert.NotNull(da.ObtenerRegistroBD(new ParametroBE()));
        }
    }
}
