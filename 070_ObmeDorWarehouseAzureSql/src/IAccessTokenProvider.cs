namespace ObmeDor.Warehouse.AzureSql
{
    /// <summary>
    /// Hands the connection factories the access token for a connection, or null when the
    /// credentials go in the connection string (written from its implementations).
    /// </summary>
    public interface IAccessTokenProvider
    {
        string GetAccessToken(AzureSqlServerConnectionInfo connectionInfo);
    }
}
