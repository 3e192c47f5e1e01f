using Microsoft.AnalysisServices;
using System;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    /// <summary>
    /// Just a wrapper around obtaining a <seealso cref="Server" />
    /// </summary>
    internal interface IAmoServerConnectionProvider
    {
        Server CreateAmoServerConnection();
        /// <summary>
        /// The caller disposes the returned context to end the impersonation.
        /// </summary>
        IDisposable CreateImpersonationContext();
    }
}
