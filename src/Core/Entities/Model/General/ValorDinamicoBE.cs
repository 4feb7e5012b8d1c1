namespace Core.Entities.Model.General
{
    /// <summary>
    /// A value computed by the database, chosen by its name.
    /// </summary>
    public class ValorDinamicoBE : BaseBE
    {
        public string ValoDina_Nombre { get; set; }

        public string ValoDina_Valor { get; set; }
    }
}
