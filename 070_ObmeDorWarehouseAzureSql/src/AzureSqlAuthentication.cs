namespace ObmeDor.Warehouse.AzureSql
{
    /// <summary>
    /// How the warehouse signs in to Azure SQL (written from its callers): a SQL login, an Entra user
    /// name and password, or an Entra access token. Same order as the serialization model's
    /// SAzureSqlAuthentication.
    /// </summary>
    public enum AzureSqlAuthentication
    {
        Sql,
        User,
        Entra
    }
}
