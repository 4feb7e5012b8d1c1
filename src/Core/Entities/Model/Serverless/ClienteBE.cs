namespace Core.Entities.Model.Serverless
{
    using System;

    /// <summary>
    /// A client, with the database server's clock.
    /// </summary>
    public class ClienteBE : BaseBE
    {
        public int? Clie_Id { get; set; }

        public string Clie_Nombre { get; set; }

        public DateTime Clie_FechaServidor { get; set; }
    }
}
