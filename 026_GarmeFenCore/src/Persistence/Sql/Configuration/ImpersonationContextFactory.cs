/*
 * Picks the security context for SQL work from the connection's authentication method: only
 * ImpersonateWindowsUser gets a context built from the stored credentials, and every other method
 * gets one that does no impersonation. The result is typed as IDisposable, so callers can scope it
 * with using.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using Pelvazo.Security;

namespace GarmeFen.Core.Persistence.Sql.Configuration;

[SingleInstance(As =new[]{typeof(IImpersonationContextFactory)})]
public class ImpersonationContextFactory : IImpersonationContextFactory
{
    public IDisposable Create(SqlServerConnectionInfo connectionInfo)
    {
        if (connectionInfo.ConnectionAuthenticationMethod != ConnectionAuthenticationMethod.ImpersonateWindowsUser)
            return new NoImpersonationContext();

        return CreateSpecificUserImpersonationContext(connectionInfo);
    }

    private static SpecificUserImpersonationContext CreateSpecificUserImpersonationContext(SqlServerConnectionInfo connectionInfo)
    {
        // The user name is normalised once and then split into the domain and user parts of the
        // credentials.
        var domainPlusUsername = connectionInfo.UserName.FixDomainUserName();

        return new SpecificUserImpersonationContext(new TransientImpersonationCredentials
        {
            Domain = domainPlusUsername.GetDomain(),
            UserName = domainPlusUsername.GetUserName(),
            Password = connectionInfo.Password
        });
    }
}
