using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using Pelvazo.Security;

namespace ObmeDor.Ssas.Common
{
    /// <summary>
    /// A connection that signs in as an alternate account runs as that Windows account (its impersonation
    /// credentials) until the context is disposed; any other kind of sign-in, or an alternate account without
    /// credentials, runs as the account the portal already runs as.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAmoServerImpersonator) })]
    public class AmoServerImpersonator : IAmoServerImpersonator
    {
        public IDisposable Impersonate(IAnalysisServicesServerConnectionInfo connectionInfo)
        {
            var credentials = connectionInfo.ImpersonationCredentials;
            return connectionInfo.ConnectAsAccount == AnalysisServicesLoginType.AlternateAccount && credentials != null && !credentials.IsEmpty()
                ? new SpecificUserImpersonationContext(credentials)
                : new NoImpersonationContext();
        }
    }
}
