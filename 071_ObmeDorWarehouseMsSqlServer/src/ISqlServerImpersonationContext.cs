using System;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Allows for impersonating the current thread for the context of the processing thread - the using
    /// statement should surround the call (indirectly) to the IMsSqlServerServerCommandExecutorFactory.
    /// </summary>
    public interface ISqlServerImpersonationContext
    {
        /// <summary>
        /// Disposing the result ends impersonation. Create command executors inside its scope.
        /// </summary>
        IDisposable Impersonate(MsSqlServerServerConnectionInfo connectionInfo);
    }
}
