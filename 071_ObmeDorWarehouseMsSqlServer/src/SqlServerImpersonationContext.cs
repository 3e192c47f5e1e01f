/*
 * Picks an impersonation scope for a server connection. Service and SQL authentication run without
 * impersonation. Windows authentication impersonates the configured account for as long as the
 * returned IDisposable lives. Any other value throws ArgumentOutOfRangeException.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.Security;

namespace ObmeDor.Warehouse.MsSqlServer
{
	[SingleInstance(As = new[] { typeof(ISqlServerImpersonationContext) })]
	public class SqlServerImpersonationContext : ISqlServerImpersonationContext
	{
		private readonly IDomainUserNameResolver _domainUserNameResolver = new DomainUserNameResolver();

		public IDisposable Impersonate(MsSqlServerServerConnectionInfo connectionInfo)
		{
			switch (connectionInfo.Authentication)
			{
				case DatabaseAuthentication.Service:
					return new NoImpersonationContext();
				case DatabaseAuthentication.Sql:
					return new NoImpersonationContext();
				case DatabaseAuthentication.Windows:
					return WindowsApplicationImpersonationContext(connectionInfo);
				default:
					throw new ArgumentOutOfRangeException("connectionInfo");
			}
		}

		private UserImpersonationContext WindowsApplicationImpersonationContext(MsSqlServerServerConnectionInfo connectionInfo)
		{
			// A UPN such as user@domain is turned into domain-user form when the resolver can;
			// otherwise the configured name is used as given.
			string userName = _domainUserNameResolver.ResolveFromUpnFormat(connectionInfo.UserName) ?? connectionInfo.UserName;
			return new SpecificUserImpersonationContext(
				new TransientImpersonationCredentials(userName, connectionInfo.Password));
		}
	}
}
