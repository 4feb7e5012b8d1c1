namespace Core.Data.Connection
{
    /// <summary>
    /// The fields of the settings file. UserID, Password, ClientID and ClientAccess are stored encrypted.
    /// </summary>
    public class ConnectionEnviroment
    {
        public string ApplicationName { get; set; }
        public string DataSource { get; set; }
        public string InitialCatalog { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }
        public string ClientID { get; set; }
        public string ClientAccess { get; set; }
    }
}
