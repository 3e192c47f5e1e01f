using System;

namespace ObmeDor.Ssas.Common
{
    /// <summary>
    /// Runs what follows as the account the connection info names for the Analysis Services server, until the
    /// returned context is disposed.
    /// </summary>
    public interface IAmoServerImpersonator
    {
        IDisposable Impersonate(IAnalysisServicesServerConnectionInfo connectionInfo);
    }
}
