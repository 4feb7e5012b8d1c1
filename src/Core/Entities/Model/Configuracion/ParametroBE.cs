namespace Core.Entities.Model.Configuracion
{
    using System.Collections.Generic;

    /// <summary>
    /// A settings parameter, and the parameters of a group (Accion) loaded by name.
    /// </summary>
    public class ParametroBE : BaseBE
    {
        public string Accion { get; set; }

        public string Para_Nombre { get; set; }

        public string Para_Valor { get; set; }

        public Dictionary<string, string> Parametros { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Keeps the value of a parameter under its name.
        /// </summary>
        public void SetParametro(string nombre, string valor)
        {
            Parametros[nombre] = valor;
        }
    }
}
