namespace ObmeDor.Warehouse.AzureSql
{
    /// <summary>
    /// Pairs the Azure SQL server connection details with the database to use on that server
    /// (written from its callers).
    /// </summary>
    public record AzureSqlConnectionInfo(AzureSqlServerConnectionInfo ServerConnectionInfo, string Database);
}
