namespace Core.Entities.Enums
{
    /// <summary>
    /// The connection a UnitOfWork opens. MSSQL and SQLServerGeneral are other names of SQLServer, and Reader
    /// of MySQL.
    /// </summary>
    public enum ConnectionType
    {
        SQLServer,
        MySQL,
        ExternalDatabase,
        MSSQL = SQLServer,
        SQLServerGeneral = SQLServer,
        Reader = MySQL
    }
}
