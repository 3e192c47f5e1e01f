using JetBrains.Annotations;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// This may be executed in the context of an impersonation of the database owner (service account),
    /// depending upon the connection type, so it should not be used for outside of a retrieval /
    /// creation process that integrates with platform features.
    /// </summary>
    public interface IMsSqlServerServerCommandExecutorFactory
    {
        /// <summary>
        /// The caller owns the executor and must dispose it. When impersonation applies, create it
        /// inside ISqlServerImpersonationContext.Impersonate.
        /// </summary>
        [MustDisposeResource]
        IMsSqlServerServerCommandExecutor CreateCommandExecutor(MsSqlServerServerConnectionInfo serverConnectionInfo);
    }
}
