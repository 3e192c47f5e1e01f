namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Server, login and authentication mode of a SQL Server, with no database chosen (written from
    /// its callers: constructed as server, user name, password, sign-in method).
    /// </summary>
    public record MsSqlServerServerConnectionInfo(string Server, string UserName, string Password, DatabaseAuthentication Authentication)
        : IMsSqlServerServerConnectionInfo
    {
        /// <summary>
        /// Sql mode with empty strings (a new server before it is set up; as AzureSqlServerConnectionInfo.Default).
        /// </summary>
        public static MsSqlServerServerConnectionInfo Default => new(string.Empty, string.Empty, string.Empty, DatabaseAuthentication.Sql);
    }
}
