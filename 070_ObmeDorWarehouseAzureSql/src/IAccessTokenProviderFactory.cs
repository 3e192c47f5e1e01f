namespace ObmeDor.Warehouse.AzureSql
{
    /// <summary>
    /// Picks the access token provider that fits a connection's authentication (written from its
    /// implementation).
    /// </summary>
    public interface IAccessTokenProviderFactory
    {
        IAccessTokenProvider CreateAccessTokenProvider(AzureSqlServerConnectionInfo connectionInfo);
    }
}
